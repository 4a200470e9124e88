/*
 * Keeps a population of AI vehicles around the player's vehicle. Every checkFrequency seconds,
 * Update tops the list up toward maxVehicleCount, at most maxSimultaneousSpawn at a time, then
 * destroys vehicles farther than despawnDistance from the main camera. Spawn points are
 * VehicleSpawnPoint colliders in a sphere ahead of the player, within a distance band from it.
 * They are shuffled, skipped while their TriggerArea reports an AI or player inside, and skipped
 * when in view unless something blocks it. The vehicles array is shared by spawning, despawning,
 * RemoveVehicle and RemoveAll.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/Gamelogic/Vehicle Manager")]
public class VehicleManager : MonoBehaviour
{
	public GameObject[] prefabs;

	public UnityScript.Lang.Array vehicles;

	public int maxVehicleCount;

	public int maxSimultaneousSpawn;

	public float minSphereDistance;

	public float maxSphereDistance;

	public float sphereRadius;

	public float minPlayerDistance;

	public float maxPlayerDistance;

	public float despawnDistance;

	public float checkFrequency;

	private float checkTimer;

	public VehicleManager()
	{
		vehicles = new UnityScript.Lang.Array();
		minSphereDistance = 20f;
		maxSphereDistance = 100f;
		sphereRadius = 150f;
		minPlayerDistance = 80f;
		maxPlayerDistance = 200f;
		despawnDistance = 200f;
		checkFrequency = 5f;
	}

	public virtual void Start()
	{
		GlobalVariables.SetVehicleManager((VehicleManager)this.gameObject.GetComponent(typeof(VehicleManager)));
		// Seeds the list with vehicles already tagged AI in the scene.
		vehicles = (UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("AI");
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		// With both limits at zero, Update requests no spawns.
		maxVehicleCount = 0;
		maxSimultaneousSpawn = 0;
	}

	public virtual void Update()
	{
		if (checkTimer > Time.fixedTime)
		{
			return;
		}
		// checkFrequency defaults to 5 s here, and the first frame checks immediately because
		// checkTimer starts at 0.
		checkTimer = Time.fixedTime + checkFrequency;
		if (vehicles.length < maxVehicleCount)
		{
			SpawnVehicles(maxVehicleCount - vehicles.length);
		}
		RemoveFarVehicles();
	}

	public virtual void OnDestroy()
	{
		GlobalVariables.SetVehicleManager(null);
	}

	public virtual void SpawnVehicles(int count)
	{
		if (count > maxSimultaneousSpawn)
		{
			count = maxSimultaneousSpawn;
		}
		UnityScript.Lang.Array spawnPoints = FindSpawnPoints(count);
		if (spawnPoints == null)
		{
			return;
		}
		foreach (GameObject spawnPoint in spawnPoints)
		{
			SpawnVehicle(spawnPoint);
		}
	}

	public virtual void SpawnVehicle(GameObject sp)
	{
		if (!sp || prefabs.Length == 0)
		{
			return;
		}
		int randomRange = UnityEngine.Random.Range(0, prefabs.Length);
		GameObject prefab = prefabs[randomRange];
		// Lowers the vehicle by half the spawn collider's height less 0.25, so a collider 4 units
		// tall puts it 1.75 below the point's position.
		GameObject vehicle = (GameObject)UnityEngine.Object.Instantiate(prefab, sp.transform.position - new Vector3(0f, sp.collider.bounds.size.y / 2 - 0.25f, 0f), sp.transform.rotation);
		vehicles.Push(vehicle);
	}

	public virtual UnityScript.Lang.Array FindSpawnPoints(int count)
	{
		GameObject vehicle = ((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).vehicle;
		// Twice the player's speed, clamped to 20..100 by default: a speed of 5 gives 20, 30 gives
		// 60 and 70 gives 100.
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
			if (collider.tag != "VehicleSpawnPoint")
			{
				continue;
			}
			float playerDistance = Vector3.Distance(vehicle.transform.position, collider.transform.position);
			// Exclusive band of 80 to 200 units from the player vehicle by default, searched
			// within a sphere of radius 150.
			if (playerDistance > minPlayerDistance && playerDistance < maxPlayerDistance)
			{
				candidates.Push(collider.gameObject);
			}
		}
		if (candidates.length == 0)
		{
			return null;
		}
		randomizeArray(candidates);
		int found = 0;
		UnityScript.Lang.Array result = new UnityScript.Lang.Array();
		foreach (GameObject spawnPoint in candidates)
		{
			TriggerArea area = (TriggerArea)spawnPoint.GetComponent(typeof(TriggerArea));
			// Skips spawn points whose TriggerArea counts any AI or player inside, so vehicles are
			// not placed into occupied spots.
			if (area.aiCount != 0 || area.playerCount != 0)
			{
				continue;
			}
			float distance = Vector3.Distance(Camera.main.transform.position, spawnPoint.transform.position);
			Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
			// A point inside the camera frustum is used only when a raycast hits something other
			// than the point itself before reaching it.
			if (GeometryUtility.TestPlanesAABB(planes, spawnPoint.collider.bounds))
			{
				RaycastHit hitInfo;
				Vector3 direction = (spawnPoint.transform.position - Camera.main.transform.position).normalized;
				if (!Physics.Raycast(Camera.main.transform.position, direction, out hitInfo, distance) || hitInfo.collider == spawnPoint.collider)
				{
					continue;
				}
			}
			result.Push(spawnPoint);
			found++;
			// The check follows the push, so a count of 0 still yields one point when any
			// candidate passes.
			if (found >= count)
			{
				break;
			}
		}
		return result;
	}

	public virtual void RemoveFarVehicles()
	{
		for (int i = vehicles.length - 1; i >= 0; i--)
		{
			GameObject vehicle = (GameObject)vehicles[i];
			// Entries already destroyed are skipped and stay in the list, so they still count
			// toward Update's length check.
			if (vehicle)
			{
				float distance = Vector3.Distance(Camera.main.transform.position, vehicle.transform.position);
				if (distance > despawnDistance)
				{
					UnityEngine.Object.Destroy(vehicle);
					vehicles.RemoveAt(i);
				}
			}
		}
	}

	public virtual void RemoveAll()
	{
		foreach (GameObject vehicle in vehicles)
		{
			if (vehicle)
			{
				UnityEngine.Object.Destroy(vehicle);
			}
		}
		vehicles = new UnityScript.Lang.Array();
	}

	public virtual void RemoveVehicle(GameObject v)
	{
		// The backward walk destroys and removes every entry equal to v without skipping the one
		// after a removal.
		for (int i = vehicles.length - 1; i >= 0; i--)
		{
			GameObject vehicle = (GameObject)vehicles[i];
			if (v == vehicle)
			{
				UnityEngine.Object.Destroy(vehicle);
				vehicles.RemoveAt(i);
			}
		}
	}

	public virtual void randomizeArray(UnityScript.Lang.Array arr)
	{
		for (int num = 0; num < arr.length; num++)
		{
			// Swaps each position with a random index from itself to the end, since the integer
			// Range maximum is exclusive, giving a uniform shuffle.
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
