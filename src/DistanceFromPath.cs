/*
 * Tracks a signed sideways distance from a chain of ChaseWaypoint-tagged waypoints. Start snaps to
 * the nearest waypoint. Each frame Update measures the distance and moves on to a random next
 * waypoint once close enough. ChaseAI and ChaseObjectiveFailed read distance, wpForwardDir and
 * wpRightDir.
 */
using UnityEngine;

[System.Serializable]
public class DistanceFromPath : MonoBehaviour {
	public  GameObject  waypoint;
	public  float       distance;
	public  Vector3     wpForwardDir;
	public  Vector3     wpRightDir;
	
	// Use this for initialization
	public void  Start () {
		FindNearestWaypoint();
	}
	
	// Update is called once per frame
	public void  Update () {
		float waypointDist = Vector3.Distance(transform.position, waypoint.transform.position);
		// Since wpForwardDir is unit length, the cross product's magnitude is the perpendicular
		// distance to the line through the waypoint along that direction.
		distance = Vector3.Cross(wpForwardDir, transform.position - waypoint.transform.position).magnitude;
		// The sign turns negative unless the object is nearer the point one unit along wpRightDir
		// than the waypoint itself, which holds only for a lateral offset above 0.5. An object 0.3
		// to the right still reads as negative.
		if(Vector3.Distance(transform.position, waypoint.transform.position) < Vector3.Distance(transform.position, waypoint.transform.position + wpRightDir))
		distance *= -1;
		
		// The switch happens when the object is within |distance| + range of the waypoint. For
		// example, an offset of 3 with range 4 switches within 7 units.
		if(waypointDist < Mathf.Abs(distance) + ((Waypoint)waypoint.GetComponent(typeof(Waypoint))).range)
			FindNextWaypoint();
	}
	
	private bool  FindNextWaypoint (){
		Waypoint script = (Waypoint)waypoint.GetComponent(typeof(Waypoint));
		
		if(script == null) return false;
		
		int length = script.nextWaypoints.Length;
		// The integer Random.Range excludes its upper bound, so the index is 0 to length-1. An
		// empty list runs no iterations and keeps the current waypoint.
		int randomIndex = Random.Range(0, length);
		
		int index = 0;
		
		foreach(GameObject wp in script.nextWaypoints) {
			if(index == randomIndex || index == length) {
				if(wp) {
					// The new forward points from the old waypoint to the new one.
					wpForwardDir = wp.transform.position - waypoint.transform.position;
					wpForwardDir = wpForwardDir.normalized;
					// A 90-degree turn about the Y axis gives the direction to the right of
					// forward on the ground plane.
					wpRightDir = Quaternion.Euler(0, 90, 0) * wpForwardDir;
					waypoint = wp;
				}
			}
			index++;
		}
		
		return false;
	}
	
	public void  FindNearestWaypoint (){
		GameObject[] foundWaypoints = GameObject.FindGameObjectsWithTag("ChaseWaypoint");
		// Waypoints 10000 or more units away are never chosen, and if none are found, waypoint
		// stays as it was.
		float minDist = 10000.0f;
		GameObject nearestWaypoint = null;
		
		foreach(GameObject wp in foundWaypoints) {
			float distance = Vector3.Distance(transform.position, wp.transform.position);
			
			if(distance < minDist) {
				nearestWaypoint = wp;
				minDist = distance;
			}
		}
		
		if(nearestWaypoint) {
			// The first waypoint's forward comes from its own orientation, not from a link to
			// another waypoint.
			wpForwardDir = nearestWaypoint.transform.forward;
			wpRightDir = Quaternion.Euler(0, 90, 0) * wpForwardDir;
			waypoint = nearestWaypoint;
		}
	}

	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
