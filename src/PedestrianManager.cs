/*
 * Keeps a population of spawned pedestrians around the player's vehicle. Every checkFrequency
 * seconds, Update tops the list up toward maxPedestrianCount, at most maxSimultaneousSpawn at a
 * time, then destroys pedestrians farther than despawnDistance from the main camera. Spawn points
 * are CivilianWaypoint colliders found in a sphere placed ahead of the vehicle and kept only
 * within a distance band from it. They are shuffled, and a point in the camera's view is used only
 * when the view of it is blocked. Spawning, despawning, RemovePedestrian and RemoveAll all edit
 * the same pedestrians array.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/Gamelogic/Pedestrian Manager")]
public class PedestrianManager : MonoBehaviour
{
	public GameObject[] prefabs;

	public UnityScript.Lang.Array pedestrians;

	public int maxPedestrianCount;

	public int maxSimultaneousSpawn;

	public float minSphereDistance;

	public float maxSphereDistance;

	public float sphereRadius;

	public float minPlayerDistance;

	public float maxPlayerDistance;

	public float despawnDistance;

	public float checkFrequency;

	private float checkTimer;

	public PedestrianManager()
	{
		pedestrians = new UnityScript.Lang.Array();
		minSphereDistance = 20f;
		maxSphereDistance = 100f;
		sphereRadius = 100f;
		minPlayerDistance = 80f;
		maxPlayerDistance = 200f;
		despawnDistance = 200f;
		checkFrequency = 10f;
	}

	public virtual void Start()
	{
		GlobalVariables.SetPedestrianManager((PedestrianManager)this.gameObject.GetComponent(typeof(PedestrianManager)));
		// Seeds the list with pedestrians already tagged in the scene, so they count toward
		// maxPedestrianCount and can be despawned.
		pedestrians = (UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Pedestrian");
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		// With both limits at zero, Update never spawns, since the list length can never be below
		// 0.
		maxPedestrianCount = 0;
		maxSimultaneousSpawn = 0;
	}

	public virtual void Update()
	{
		if (checkTimer > Time.fixedTime)
		{
			return;
		}
		// With checkFrequency 10, a check at 12 s schedules the next one for 22 s. Because
		// checkTimer starts at 0, the first frame runs a check.
		checkTimer = Time.fixedTime + checkFrequency;
		if (pedestrians.length < maxPedestrianCount)
		{
			// For example, a maximum of 8 with 5 alive requests 3, which SpawnPedestrians then
			// clamps to maxSimultaneousSpawn.
			SpawnPedestrians(maxPedestrianCount - pedestrians.length);
		}
		RemoveFarPedestrians();
	}

	public virtual void OnDestroy()
	{
		GlobalVariables.SetPedestrianManager(null);
	}

	public virtual void SpawnPedestrians(int count)
	{
		if (count > maxSimultaneousSpawn)
		{
			count = maxSimultaneousSpawn;
		}
		UnityScript.Lang.Array spawnPoints = FindSpawnPoints(count);
		// Null means no waypoint in the search sphere fell inside the distance band.
		if (spawnPoints == null)
		{
			return;
		}
		foreach (GameObject spawnPoint in spawnPoints)
		{
			SpawnPedestrian(spawnPoint);
		}
	}

	public virtual void SpawnPedestrian(GameObject sp)
	{
		if (!sp || prefabs.Length == 0)
		{
			return;
		}
		int randomRange = UnityEngine.Random.Range(0, prefabs.Length);
		GameObject prefab = prefabs[randomRange];
		// The pedestrian is raised 0.25 above the waypoint and takes the waypoint's rotation.
		GameObject pedestrian = (GameObject)UnityEngine.Object.Instantiate(prefab, sp.transform.position + new Vector3(0f, 0.25f, 0f), sp.transform.rotation);
		pedestrians.Push(pedestrian);
	}

	public virtual UnityScript.Lang.Array FindSpawnPoints(int count)
	{
		GameObject vehicle = ((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).vehicle;
		// The sphere is pushed ahead by twice the vehicle's speed, clamped to 20..100 by default.
		// A speed of 5 gives 20, 30 gives 60 and 70 gives 100.
		float sphereDistance = ((Vehicle)vehicle.GetComponent(typeof(Vehicle))).currentSpeed * 2;
		if (sphereDistance < minSphereDistance)
		{
			sphereDistance = minSphereDistance;
		}
		if (sphereDistance > maxSphereDistance)
		{
			sphereDistance = maxSphereDistance;
		}
		Vector3 sphereCenter = vehicle.transform.position + vehicle.transform.forward * sphereDistance;
		UnityScript.Lang.Array candidates = new UnityScript.Lang.Array();
		foreach (Collider collider in Physics.OverlapSphere(sphereCenter, sphereRadius))
		{
			if (collider.tag != "CivilianWaypoint")
			{
				continue;
			}
			float playerDistance = Vector3.Distance(vehicle.transform.position, collider.transform.position);
			// Both bounds are exclusive, so with the defaults only waypoints strictly between 80
			// and 200 units from the vehicle qualify.
			if (playerDistance > minPlayerDistance && playerDistance < maxPlayerDistance)
			{
				candidates.Push(collider.gameObject);
			}
		}
		if (candidates.length == 0)
		{
			return null;
		}
		// Shuffling keeps repeated checks from favouring whichever waypoints OverlapSphere happens
		// to list first.
		randomizeArray(candidates);
		int found = 0;
		UnityScript.Lang.Array result = new UnityScript.Lang.Array();
		foreach (GameObject spawnPoint in candidates)
		{
			float distance = Vector3.Distance(Camera.main.transform.position, spawnPoint.transform.position);
			Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
			// A waypoint inside the camera frustum is used only when a ray toward it hits
			// something within its distance minus 1, that is, when something blocks the view short
			// of it. Waypoints outside the frustum are accepted without a raycast.
			if (GeometryUtility.TestPlanesAABB(planes, spawnPoint.collider.bounds))
			{
				RaycastHit hitInfo;
				Vector3 direction = (spawnPoint.transform.position - Camera.main.transform.position).normalized;
				if (!Physics.Raycast(Camera.main.transform.position, direction, out hitInfo, distance - 1f))
				{
					continue;
				}
			}
			result.Push(spawnPoint);
			found++;
			// The check follows the push, so a count of 0 still returns one point whenever any
			// candidate passes.
			if (found >= count)
			{
				break;
			}
		}
		return result;
	}

	public virtual void RemoveFarPedestrians()
	{
		// Iterates backward so RemoveAt does not shift entries that are still to be visited.
		for (int i = pedestrians.length - 1; i >= 0; i--)
		{
			GameObject pedestrian = (GameObject)pedestrians[i];
			float distance = Vector3.Distance(Camera.main.transform.position, pedestrian.transform.position);
			if (distance > despawnDistance)
			{
				UnityEngine.Object.Destroy(pedestrian);
				pedestrians.RemoveAt(i);
			}
		}
	}

	public virtual void RemoveAll()
	{
		foreach (GameObject pedestrian in pedestrians)
		{
			UnityEngine.Object.Destroy(pedestrian);
		}
		pedestrians = new UnityScript.Lang.Array();
	}

	public virtual void RemovePedestrian(GameObject p)
	{
		for (int i = pedestrians.length - 1; i >= 0; i--)
		{
			GameObject pedestrian = (GameObject)pedestrians[i];
			if (p == pedestrian)
			{
				UnityEngine.Object.Destroy(pedestrian);
				pedestrians.RemoveAt(i);
			}
		}
	}

	public virtual void randomizeArray(UnityScript.Lang.Array arr)
	{
		// Each position swaps with a random index from itself to the end, because the integer
		// Range maximum is exclusive. This gives a uniform shuffle.
		for (int num = 0; num < arr.length; num++)
		{
			swap(arr, num, UnityEngine.Random.Range(num, arr.length));
		}
	}

	public virtual void swap(UnityScript.Lang.Array arr, int id1, int id2)
	{
		object obj = arr[id1];
		arr[id1] = arr[id2];
		arr[id2] = obj;
	}

	public virtual void Main()
	{
	}
}
