/*
 * While the mission's active objective is 1, shows an error when the chased vehicle is nearly
 * stopped. It also keeps triggerArea 20 units ahead of that vehicle along its path, facing the
 * path direction, and shows a passed-by error when a ChaseAI vehicle was the last object to enter
 * the area.
 */
using UnityEngine;

[System.Serializable]
public class ChaseObjectiveFailed : MonoBehaviour {
	public  GameObject  vehicle;
	public  GameObject  triggerArea;
	
	// Use this for initialization
	public void  Start () {
	
	}
	
	// Update is called once per frame
	public void  Update () {
		if(((MissionController)transform.GetComponent(typeof(MissionController))).activeObjectiveID == 1) {
			// The message is sent every frame that the speed stays below 3.
			if(vehicle.GetComponent(typeof(Vehicle)) && ((Vehicle)vehicle.GetComponent(typeof(Vehicle))).currentSpeed < 3) {
				((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_CHASE_STOPPED);
			}
		}
		triggerArea.transform.position = vehicle.transform.position + ((DistanceFromPath)vehicle.GetComponent(typeof(DistanceFromPath))).wpForwardDir * 20.0f;
		// The area moves every frame, so a vehicle that overtakes the chased one runs into it.
		triggerArea.transform.forward = ((DistanceFromPath)vehicle.transform.GetComponent(typeof(DistanceFromPath))).wpForwardDir;
		
		// TriggerArea.enter keeps the last object that entered, so this repeats every frame until
		// another object enters.
		if(((MissionController)transform.GetComponent(typeof(MissionController))).activeObjectiveID == 1 && triggerArea.GetComponent(typeof(TriggerArea)) && (
			   ((TriggerArea)triggerArea.GetComponent(typeof(TriggerArea))).enter) &&
		   ((ChaseAI)((TriggerArea)triggerArea.GetComponent(typeof(TriggerArea))).enter.GetComponent(typeof(ChaseAI)))) {
			((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_CHASE_PASSED_BY);
		}
	}

	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
