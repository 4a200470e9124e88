/*
 * Each frame, checks whether any listed vehicle's ChaseAI reports that it is evading. If none is,
 * the vehicle nearest the player is asked to StartEvading, provided it has reached the player.
 */
using UnityEngine;

[System.Serializable]
public class ChaseController : MonoBehaviour {
	public  GameObject  player;
	public  GameObject[] vehicles;

	public  bool        evadeInProgress  = false;
	
	// Use this for initialization
	public void  Start () {
	
	}
	
	// Update is called once per frame
	public void  Update () {
		// An empty list leaves evadeInProgress at its last value.
		if(vehicles.Length == 0) return;

		evadeInProgress = false;
		ChaseAI script;
		
		foreach(GameObject vehicle in vehicles) {
			script = (ChaseAI)vehicle.GetComponent(typeof(ChaseAI));
			// Vehicles without a ChaseAI are skipped.
			if(!script) {
				continue;
			}
			if(script.IsEvading()) {
				evadeInProgress = true;
				break;
			}
		}
		
		if(!evadeInProgress) {
			GameObject vehicle = FindNearestVehicle();
			
			if(vehicle && ((ChaseAI)vehicle.GetComponent(typeof(ChaseAI))).HasReachedTruck())
				((ChaseAI)vehicle.GetComponent(typeof(ChaseAI))).StartEvading();
		}
	}
	
	public virtual GameObject  FindNearestVehicle (){
		// A vehicle 10000 or more units from the player is never chosen.
		float minDist = 10000.0f;
		GameObject nearestVehicle = null;
		
		foreach(GameObject vehicle in vehicles) {
			float distance = Vector3.Distance(player.transform.position, vehicle.transform.position);

			if(distance < minDist) {
				nearestVehicle = vehicle.gameObject;
				minDist = distance;
			}
		}
		
		// Returns null unless the nearest vehicle has reached the player.
		if(nearestVehicle && ((ChaseAI)nearestVehicle.GetComponent(typeof(ChaseAI))).HasReachedTruck()) 
			return nearestVehicle;
		else
			return null;
	}
	
	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
