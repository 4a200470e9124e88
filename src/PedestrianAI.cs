/*
 * Walks a pedestrian around a graph of objects tagged CivilianWaypoint, choosing the next waypoint
 * at random each time it arrives. Start picks a random walking direction, attaches to the nearest
 * waypoint if none was assigned, and after a short random pause loops the walk animation. Each
 * frame, Update checks whether the current waypoint is within its range, moves on to a linked
 * waypoint if so, then turns gradually toward the target and moves forward through the
 * CharacterController. Once no linked waypoint is left in either direction, the waypoint is
 * cleared and the pedestrian stops moving.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/AI/Pedestrian AI")]
public class PedestrianAI : MonoBehaviour
{

	public GameObject waypoint;

	public float speed;

	public bool reverse;

	private bool pathFinished;

	private PedestrianManager pedestrianManager;

	private CharacterController controller;

	public PedestrianAI()
	{
		this.speed = 1.1f;
	}

	public virtual IEnumerator Start()
	{
		this.pedestrianManager = GlobalVariables.pedestrianManager;
		this.controller = (CharacterController)this.transform.GetComponent(typeof(CharacterController));
		// About half of all pedestrians start out walking the graph backwards, through
		// prevWaypoints instead of nextWaypoints.
		float randomNumber = UnityEngine.Random.Range(0f, 1f);
		{
			if (randomNumber > 0.5f)
			{
				this.reverse = true;
			}
		}
		if (!this.waypoint)
		{
			this.FindNearestWaypoint();
		}
		// The random 0.1 to 0.5 second wait staggers the start of the looping animation across
		// pedestrians.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.5f));
		this.animation.Play("Take 001");
		this.animation["Take 001"].wrapMode = WrapMode.Loop;
	}

	public virtual void Update()
	{
		if (!this.waypoint || !this.waypoint.GetComponent(typeof(Waypoint)))
		{
			return;
		}
		Waypoint thisWaypoint = (Waypoint)this.waypoint.GetComponent(typeof(Waypoint));
		var distanceToWaypoint = Vector3.Distance(this.transform.position, this.waypoint.transform.position);
		{
			if (distanceToWaypoint < thisWaypoint.range)
			{
				// FindWaypoint may set waypoint to null, which is why it is checked again below.
				this.FindWaypoint();
			}
		}
		if (!this.waypoint)
		{
			return;
		}
		this.LookAtWaypoint();
		// SimpleMove takes a velocity in units per second and applies gravity itself, so speed is
		// not scaled by deltaTime here.
		controller.SimpleMove(this.transform.forward * this.speed);
	}

	private void LookAtWaypoint()
	{
		var waypointPosition = this.waypoint.transform.position;
		Vector3 targetDir;
		Vector3 newDir;
		float ownHeight = this.transform.position.y;
		var levelledPosition = this.waypoint.transform.position;
		levelledPosition.y = ownHeight;
		this.waypoint.transform.position = levelledPosition;
		targetDir = waypointPosition - this.transform.position;
		// Blending by deltaTime * 10 turns the pedestrian smoothly over several frames rather than
		// snapping to face the target.
		newDir = Vector3.Lerp(this.transform.forward, targetDir.normalized, UnityEngine.Time.deltaTime * 10);
		{
			// When forward and the target direction are nearly opposite, the blend can come close
			// to a zero vector, so the target direction is used directly.
			if (newDir.magnitude < 0.05f)
			{
				newDir = targetDir.normalized;
			}
		}
		this.transform.LookAt(this.transform.position + newDir);
	}

	private bool FindWaypoint()
	{
		Waypoint currentWaypoint = (Waypoint)this.waypoint.GetComponent(typeof(Waypoint));
		GameObject[] candidates = null;
		{
			// At a dead end the walking direction flips, so the pedestrian turns around instead of
			// stopping.
			if (this.reverse)
			{
				candidates = currentWaypoint.prevWaypoints;
				if (candidates.Length == 0)
				{
					this.reverse = false;
					candidates = currentWaypoint.nextWaypoints;
				}
			}
			else
			{
				candidates = currentWaypoint.nextWaypoints;
				if (candidates.Length == 0)
				{
					this.reverse = true;
					candidates = currentWaypoint.prevWaypoints;
				}
			}
		}
		{
			if (candidates.Length == 0)
			{
				// Both lists are empty, so the pedestrian has nowhere to go and Update stops
				// moving it.
				this.waypoint = null;
			}
			else
			{
				int randomIndex = UnityEngine.Random.Range(0, candidates.Length);
				int index = 0;
				foreach (GameObject waypointObj in candidates)
				{
					{
						if (index == randomIndex || index == candidates.Length)
						{
							// If the randomly chosen entry is null, the current waypoint is kept
							// and false is returned, so the same arrival check runs again next
							// frame.
							if (waypointObj != null)
							{
								this.waypoint = waypointObj;
								return this.waypoint != null;
							}
						}
					}
					index += 1;
				}
			}
		}
		return false;
	}

	public virtual void FindNearestWaypoint()
	{
		GameObject[] foundWaypoints = GameObject.FindGameObjectsWithTag("CivilianWaypoint");
		// Only waypoints closer than 10000 units are considered; if none are found, waypoint stays
		// unset and Update does nothing.
		float nearestDistance = 10000;
		GameObject nearestWaypoint = null;
		foreach (GameObject foundWaypoint in foundWaypoints)
		{
			float distanceBetween = Vector3.Distance(this.transform.position, foundWaypoint.transform.position);
			{
				if (distanceBetween < nearestDistance)
				{
					nearestWaypoint = foundWaypoint;
					nearestDistance = distanceBetween;
				}
			}
		}
		{
			if (nearestWaypoint)
			{
				this.waypoint = nearestWaypoint;
			}
		}
	}

	public virtual void Main()
	{
	}
}
