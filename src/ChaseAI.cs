/*
 * Drives an AI vehicle that catches up with the player's vehicle and then keeps level with it
 * along a shared path. Every frame Update moves a steering target 30 units ahead along the path
 * that DistanceFromPath reports. That target is shifted sideways by the difference between the
 * player's and this vehicle's signed path offsets, plus followOffset or, once the player is
 * reached, an evade offset. Every checkPathFrequency seconds of fixed time,
 * NavigateTowardsWaypoint plans steering, throttle and braking toward that target, and CheckPath
 * raycasts ahead for obstacles. The planned inputs go to the Vehicle each frame unless the path is
 * blocked, in which case the vehicle brakes.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Truck License/AI/Chase AI")]
public class ChaseAI : MonoBehaviour {
	private   Vehicle   vehicleScript;
	private   GameObject playerVehicle;
	public    GameObject frontRaycastPoint;
	public    GameObject rearRaycastPoint;
	public    float       minRaycastDistance       = 20.0f;
	public    float       maxRaycastDistance       = 50.0f;
	/// <summary>
	/// -1 sets every bit, so the raycasts test all layers.
	/// </summary>
	public    LayerMask   raycastLayers            = -1;
	public    bool        pathBlocked              = false;
	private   bool        pathFinished             = false;
	public    float       checkPathFrequency       = 0.3f;
	public    float       checkPathTimer           = 0.0f;

	public    GameObject  waypoint;
	public    float       waypointSpeed;
	public    bool        moveOnStart              = true;
	public    bool        truckReached             = false;
	public    float       truckReachedRange        = 30.0f;
	public    float       truckFarRange            = 45.0f;
	public    float       followOffset             = 0.0f;
	public    int         evadingDirection         = 0;
	public    float       evadeDistance            = 5.0f;
	public    Vector3     wpForwardDir;
	public    Vector3     wpRightDir;
	public    float       aiPathDistance           = 0.0f;
	public    float       pathDistance             = 0.0f;
	/// <summary>
	/// This is the band of this vehicle's own path offset. Outside it, the AI drops back out of the
	/// reached state.
	/// </summary>
	public    float       pathMinDistance          = -13.5f;
	public    float       pathMaxDistance          = 13.5f;

	public    float       plannedThrottle          = 0.0f;
	public    bool        plannedBraking           = false;
	private   float       plannedSteering          = 0.0f;
	/// <summary>
	/// Holds the fixed time before which NavigateTowardsWaypoint keeps its previous plan.
	/// </summary>
	private   float       planningDelay            = 0.0f;
	
	// Use this for initialization
	public void  Start () {
		vehicleScript = (Vehicle)transform.GetComponent(typeof(Vehicle));
				
		if(!playerVehicle) playerVehicle = GameObject.FindGameObjectWithTag("Player");
		
		// minimap icon
		if(GameObject.Find("Camera_Minimap")) {
			((Minimap)GameObject.Find("Camera_Minimap").GetComponent(typeof(Minimap))).AddGameObject(gameObject, GlobalVariables.MINIMAP_ICON_RED);
		}
	}
	
	// Update is called once per frame
	public void  Update () {
		if(vehicleScript == null) return;
		
		if(waypoint != null && !pathFinished)
		{
			if(Time.fixedTime > checkPathTimer) {
				NavigateTowardsWaypoint();
				CheckPath();

				checkPathTimer = Time.fixedTime + checkPathFrequency;
			}
			
			// A blocked path overrides the plan with a full stop until a later CheckPath clears
			// it.
			if(!pathBlocked) 
			{
				vehicleScript.SetSteer(plannedSteering);
				vehicleScript.SetThrottle(plannedThrottle);
				vehicleScript.SetBrake(plannedBraking);
			}
			else 
			{
				vehicleScript.SetThrottle(0.0f);
				vehicleScript.SetBrake(true);
			}
		}
		else
		{
			// Without a waypoint the vehicle holds still with the brake on.
			vehicleScript.SetSteer(0.0f);
			vehicleScript.SetThrottle(0.0f);
			vehicleScript.SetBrake(true);
		}
		
		pathDistance = ((DistanceFromPath)playerVehicle.GetComponent(typeof(DistanceFromPath))).distance;
		aiPathDistance = ((DistanceFromPath)transform.GetComponent(typeof(DistanceFromPath))).distance;

		if(!waypoint) return;
		// The sideways shift is the player's offset minus this vehicle's offset, plus the extra
		// offset. For example, offsets 3 and -2 with evadingDirection -1 and evadeDistance 5 give
		// 3 + 2 - 5 = 0.
		if(truckReached) waypoint.transform.position = transform.position + ((DistanceFromPath)transform.GetComponent(typeof(DistanceFromPath))).wpForwardDir * 30.0f + ((DistanceFromPath)transform.GetComponent(typeof(DistanceFromPath))).wpRightDir * (pathDistance - aiPathDistance + evadingDirection * evadeDistance);
		else waypoint.transform.position = transform.position + ((DistanceFromPath)transform.GetComponent(typeof(DistanceFromPath))).wpForwardDir * 30.0f + ((DistanceFromPath)transform.GetComponent(typeof(DistanceFromPath))).wpRightDir * (pathDistance - aiPathDistance + followOffset);

		
		
	}
	
	private void  NavigateTowardsWaypoint ()
	{
		if(Time.fixedTime < planningDelay) return;

		if(!truckReached) {
			// While catching up, the target speed is 75 above the player's speed. After the player
			// is reached it is only 20 above.
			waypointSpeed = ((Vehicle)playerVehicle.GetComponent(typeof(Vehicle))).currentSpeed + 75.0f;
			
			// Reaching the player picks an evade side opposite in sign to the player's path
			// offset.
			if(truckReachedRange > Vector3.Distance(transform.position, playerVehicle.transform.position)) {
				truckReached = true;
			
				if(pathDistance >= 0) evadingDirection = -1;
				else evadingDirection = 1;
			}
		}
		else {
			waypointSpeed = ((Vehicle)playerVehicle.GetComponent(typeof(Vehicle))).currentSpeed + 20.0f;
			
			// Reached turns on within 30 and off beyond 45, so the gap between them keeps the
			// state from flipping every check.
			if(truckFarRange < Vector3.Distance(transform.position, playerVehicle.transform.position)) {
				truckReached = false;
				evadingDirection = 0;
				return;
			}
			else if(aiPathDistance < pathMinDistance || aiPathDistance > pathMaxDistance) {
				plannedBraking = true;
				plannedSteering = 0;
				
				truckReached = false;
				evadingDirection = 0;
				planningDelay = Time.fixedTime + 1.0f;
				return;
			}
		}
		
		// The target's direction in local space, flattened to the ground, so that x can serve as
		// the steering amount.
		Vector3 relativeWaypointPos = (transform.InverseTransformPoint(waypoint.transform.position)).normalized;
		
		relativeWaypointPos.y = 0;
		
		float angleToWaypoint = Vector3.Angle(Vector3.forward, relativeWaypointPos);
		
		// If the target lies within the steer ratio of straight ahead, the AI drives forward
		// toward it. Otherwise it reverses with mirrored steering and holds that plan for 0.5
		// seconds.
		if(angleToWaypoint < vehicleScript.currentSteerRatio)
		{
			plannedSteering = relativeWaypointPos.x;
			plannedThrottle = 1.0f;
		}
		else
		{
			plannedSteering = -relativeWaypointPos.x;
			plannedThrottle = -1.0f;
			planningDelay = Time.fixedTime + 0.5f;
		}
		
		// Above speed 10, if the vehicle is moving against the planned direction it brakes first.
		// The delay is cleared so the next check plans again at once.
		if(vehicleScript.currentSpeed > 10.0f && ((vehicleScript.currentVelocity < -0.1f && plannedThrottle > 0.0f) || (vehicleScript.currentVelocity > 0.1f && plannedThrottle < 0.0f)))
		{
			plannedBraking = true;
			planningDelay = 0.0f;
		}
		else plannedBraking = false;
		
		// With waypointSpeed 80 the AI coasts above 80 and also brakes above 100.
		if(!plannedBraking && vehicleScript.currentSpeed > waypointSpeed) {
			plannedThrottle = 0.0f;
			
			if(vehicleScript.currentSpeed > waypointSpeed * 1.25f) plannedBraking = true;
		}
	}
	
	private void  CheckPath ()
	{
		// Reach for the next point and see if we are about to drive into a wall
		Vector3 outerRayPos01;
		Vector3 outerRayPos02;
		Vector3 rayDirForward;
		Vector3 rayDirSteer;
		RaycastHit rayHit;
		
		// The ray length is twice the speed, clamped to the range from min to max. A speed of 5
		// gives 20, and a speed of 30 gives 50.
		float rayLength = rigidbody.velocity.magnitude * 2;

		// When reversing, the rays start at the rear point and look backward.
		if(vehicleScript.currentVelocity < -0.1f) {
			// Two origins, 2 units either side of the raycast point, cover the vehicle's width.
			outerRayPos01 = rearRaycastPoint.transform.position - transform.right * 2;
			outerRayPos02 = rearRaycastPoint.transform.position + transform.right * 2;
			rayDirForward = Vector3.Normalize(-transform.forward);
			// The second direction bends toward the current steering, so the rays follow the curve
			// the vehicle is about to drive.
			rayDirSteer = Vector3.Normalize(-transform.forward + transform.right * vehicleScript.steer);
		}
		else {
			outerRayPos01 = frontRaycastPoint.transform.position - transform.right * 2;
			outerRayPos02 = frontRaycastPoint.transform.position + transform.right * 2;
			rayDirForward = Vector3.Normalize(transform.forward);
			rayDirSteer = Vector3.Normalize(transform.forward + transform.right * vehicleScript.steer);
		}

		if(rayLength > maxRaycastDistance) rayLength = maxRaycastDistance;
		else if(rayLength < minRaycastDistance) rayLength = minRaycastDistance;
		
		
		// collider check
		if (Physics.Raycast(outerRayPos01, rayDirForward, out rayHit, rayLength, raycastLayers))
		{
			pathBlocked = true;
		}
		else if (Physics.Raycast(outerRayPos02, rayDirForward, out rayHit, rayLength, raycastLayers))
		{
			pathBlocked = true;
		}
		// driving path check
		else if (Physics.Raycast(outerRayPos01, rayDirSteer, out rayHit, rayLength, raycastLayers))
		{
			pathBlocked = true;
		}
		else if (Physics.Raycast(outerRayPos02, rayDirSteer, out rayHit, rayLength, raycastLayers))
		{
			pathBlocked = true;
		}
		else
		{
			pathBlocked = false;
		}
	}
	
	public virtual bool  IsEvading ()
	{
		// Always false here, so ChaseController never finds an evade in progress unless a subclass
		// overrides this.
		return false;
	}

	public virtual void  StartEvading ()
	{
	}

	public virtual bool  HasReachedTruck ()
	{
		return truckReached;
	}	

	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
