/*
 * Couples this vehicle to a trailer through a ConfigurableJoint on the vehicle. Start finds the
 * Vehicle component, and SetupConnection creates a joint that is free on every axis.
 * ConnectTrailer then moves the trailer so its anchor meets this anchor, locks linear motion and
 * limits rotation around the current hitch angle. While connected, FixedUpdate retunes the joint's
 * Y and Z angular limits every physics step from the angle between the two bodies.
 * DisconnectTrailer frees the joint again, OnJointBreak records a lost trailer, and Update passes
 * a trailer crash on to the vehicle.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Truck License/Vehicle/Carriage")]
public class Carriage : MonoBehaviour {
	private   Vehicle vehicleScript;
	
	public  GameObject  trailer;
	private   Trailer   trailerComponent;
	public  Transform   anchor;

	public  bool        connected        = false;
	public  bool        lostTrailer      = false;

	/// <summary>
	/// x is the half-width of the hitch turning range around the coupling angle. y and z are
	/// blended and swapped between the joint's Y and Z limits by FixedUpdate.
	/// </summary>
	public  Vector3     angleLimit       = new Vector3(120.0f, 5.0f, 10.0f);      // max angle
	
	private   ConfigurableJoint cj;
	
	// Use this for initialization
	public void  Start () {
		if(trailer) trailerComponent = (Trailer)trailer.GetComponent(typeof(Trailer));
		
		if(transform.GetComponent(typeof(Vehicle))) vehicleScript = (Vehicle)transform.GetComponent(typeof(Vehicle));
		if(!vehicleScript) {
			print("ERROR: Carriage script can't find vehicle script on '"+transform.name+"'");
			((Carriage)transform.GetComponent(typeof(Carriage))).enabled = false;
		}
		else {
			// SetupConnection must run before ConnectTrailer, which returns without a joint.
			SetupConnection();
		
			if(trailer && !connected) this.ConnectTrailer(trailer);
		}
	}
	
	// Update is called once per frame
	public void  Update () {
		
		// A crashed trailer marks the pulling vehicle as crashed too.
		if(trailer && trailerComponent && trailerComponent.crashed) vehicleScript.crashed = true;
	}
	
	public virtual void  OnJointBreak ( float  breakForce  ){
	    // Clearing connected makes a second break event do nothing.
	    if(connected) { 
	    	lostTrailer = true;
	    	connected = false;
	    	
	    	// The lost-trailer message is shown only on the vehicle that carries PlayerControls.
	    	if(transform.GetComponent(typeof(PlayerControls)) as PlayerControls) 
	    		((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_TRAILER_LOST);
	    }
	}

	public virtual void  SetupConnection (){
		if(!anchor) {
			print("ERROR: Carriage script has no anchor");
			((Carriage)transform.GetComponent(typeof(Carriage))).enabled = false;
		}
		else {
			cj = (ConfigurableJoint)gameObject.GetComponent(typeof(ConfigurableJoint));
			// Make a connection if there is none
			if (!cj){
				// With every motion Free, the new joint holds nothing until ConnectTrailer sets
				// the connectedBody and the locks.
				cj = (ConfigurableJoint)gameObject.AddComponent(typeof(ConfigurableJoint));
				cj.anchor = anchor.localPosition;
				// A vertical axis makes the joint's angular X turn about up, so the X limits bound
				// the hitch yaw.
				cj.axis = new Vector3(0,1,0);
				cj.secondaryAxis = Vector3.zero;
				
				cj.xMotion = ConfigurableJointMotion.Free;
				cj.yMotion = ConfigurableJointMotion.Free;
				cj.zMotion = ConfigurableJointMotion.Free;
				
				cj.angularXMotion = ConfigurableJointMotion.Free;
				cj.angularYMotion = ConfigurableJointMotion.Free;
				cj.angularZMotion = ConfigurableJointMotion.Free;
			}
		}
	}
	
	public virtual void  ConnectTrailer ( GameObject t  ){
		if(connected || !cj) return;
		
		float vangle = Vector3.Angle(transform.forward, t.transform.forward);

		// With angleLimit.x = 120, coupling is refused when the two forward directions differ by
		// more than 60 degrees.
		if(vangle > 180 - angleLimit.x) return;
		
		// Vector3.Angle is unsigned, so the sign of the cross product's y gives the side the
		// trailer is turned to.
		if(Vector3.Cross(transform.forward, t.transform.forward).y > 0) vangle *= -1;
		
		if(trailer != t) trailer = t;
		trailerComponent = (Trailer)trailer.GetComponent(typeof(Trailer));
		
		// Shifts the trailer by the gap between the two anchors, so the joint starts with no
		// separation.
		trailer.transform.position = anchor.position + (trailer.transform.position - ((Trailer)trailer.GetComponent(typeof(Trailer))).anchor.position);
		
		trailer.rigidbody.isKinematic = false;
		
		cj.xMotion = ConfigurableJointMotion.Locked;
		cj.yMotion = ConfigurableJointMotion.Locked;
		cj.zMotion = ConfigurableJointMotion.Locked;
		
		cj.angularXMotion = ConfigurableJointMotion.Limited;
		cj.angularYMotion = ConfigurableJointMotion.Limited;
		cj.angularZMotion = ConfigurableJointMotion.Limited;
		
		// The limits are centred on the coupling angle. For example, vangle -20 with x = 120 gives
		// a range of -140 to 100.
		float lowAngX = -angleLimit.x + vangle;
		SoftJointLimit linx = cj.lowAngularXLimit;
		linx.limit = lowAngX;
		cj.lowAngularXLimit = linx;
		
		float highAngX = angleLimit.x + vangle;
		SoftJointLimit hinx = cj.highAngularXLimit;
		hinx.limit = highAngX;
		cj.highAngularXLimit = hinx;
		
		cj.connectedBody = trailer.rigidbody;
		
		((Trailer)trailer.GetComponent(typeof(Trailer))).owner = gameObject;

		connected = true;
	}

	public virtual void  DisconnectTrailer (){
		if(!connected || !trailer) return;
		
		if(!cj) return;
		
		((Trailer)trailer.GetComponent(typeof(Trailer))).owner = null;
		trailer.transform.parent = null;
		// A detached trailer is made kinematic, so physics no longer moves it.
		trailer.rigidbody.isKinematic = true;

		cj.connectedBody = null;
		
		cj.xMotion = ConfigurableJointMotion.Free;
		cj.yMotion = ConfigurableJointMotion.Free;
		cj.zMotion = ConfigurableJointMotion.Free;
		
		cj.angularXMotion = ConfigurableJointMotion.Free;
		cj.angularYMotion = ConfigurableJointMotion.Free;
		cj.angularZMotion = ConfigurableJointMotion.Free;

		connected = false;
	}

	public virtual void  FixedUpdate (){
		if(trailer && connected) {
			float angle = Vector3.Angle(transform.forward, trailer.transform.forward);
			// This value runs from 0 when the bodies are at right angles to 90 when they are
			// aligned or opposed.
			float percentage = Mathf.Abs(90 - angle);

			// With the defaults, aligned bodies get a Y limit of 10 and a Z limit of 5. At 90
			// degrees they get Y 5 and Z 10, and at 45 degrees both are 7.5.
			float y = Mathf.Lerp(angleLimit.y, angleLimit.z, percentage / 90);
			SoftJointLimit tsy = cj.angularYLimit;
			tsy.limit = y;
			cj.angularYLimit = tsy;

			float z = Mathf.Lerp(angleLimit.z, angleLimit.y, percentage / 90);
			SoftJointLimit tsz = cj.angularZLimit;
			tsz.limit = z;
			cj.angularZLimit = tsz;
		}
	}
	
	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
