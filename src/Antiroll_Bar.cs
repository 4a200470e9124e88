/*
 * Pushes the two wheels of one axle toward equal suspension travel, so the body leans less in
 * turns. Each physics step measures how far each grounded wheel's suspension is extended, then
 * applies equal and opposite forces at the two wheels, scaled by the difference times AntiRoll.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Truck License/Vehicle/Antiroll Bar")]
public class Antiroll_Bar : MonoBehaviour {
	public  WheelCollider WheelL;
	public  WheelCollider WheelR;
	public  float        AntiRoll         = 5000.00f;
	
	public void  Update () {
	
	}
	
	public void  FixedUpdate () {
		WheelHit hit;
		// An airborne wheel counts as fully extended (1.0). Only grounded wheels get a force.
		float travelL = 1.0f;
		float travelR = 1.0f;
		
		bool groundedL = WheelL.GetGroundHit(out hit);
		if (groundedL)
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
			
		bool groundedR = WheelR.GetGroundHit(out hit);
		if (groundedR)
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
			
			
		// With travelL 0.5 and travelR 0.3 the force is 0.2 * 5000 = 1000. The more extended left
		// wheel is pushed down and the right one up.
		float antiRollForce = (travelL - travelR) * AntiRoll;
			
		if (groundedL)
			rigidbody.AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position);
		if (groundedR)
			rigidbody.AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position);
	}
	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
