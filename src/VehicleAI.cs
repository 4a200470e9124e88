/*
 * Drives a Vehicle component along a graph of objects tagged VehicleWaypoint. Each frame, Update
 * calls NavigateTowardsWaypoint to plan steering, throttle and braking toward the current
 * waypoint. At most every checkPathFrequency seconds it also calls CheckPath, which sets
 * pathBlocked from an assigned traffic light or from obstacle raycasts. Update then applies the
 * plan, or a full stop while the path is blocked. When a reached waypoint has no usable successor,
 * the vehicle is handed to the VehicleManager for removal, or destroyed if there is no manager.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/AI/Vehicle AI")]
public class VehicleAI : MonoBehaviour
{

	private Vehicle vehicleScript;

	public GameObject frontRaycastPoint;

	public GameObject rearRaycastPoint;

	public float minRaycastDistance;

	public float maxRaycastDistance;

	public LayerMask raycastLayers;

	public bool pathBlocked;

	private bool pathFinished;

	public float checkPathFrequency;

	public float checkPathTimer;

	public GameObject waypoint;

	public float waypointSpeed;

	public bool moveOnStart;

	private float plannedThrottle;

	private bool plannedBraking;

	private float plannedSteering;

	/// <summary>
	/// Time before which NavigateTowardsWaypoint keeps the current plan unchanged; set while
	/// reversing out of a sharp turn.
	/// </summary>
	private float planningDelay;

	public GameObject checkTrafficLight;

	/// <summary>
	/// Last read status of checkTrafficLight, or -1 when no working light is being checked.
	/// </summary>
	public int tlStatus;

	private VehicleManager vehicleManager;

	public VehicleAI()
	{
		this.minRaycastDistance = 1;
		this.maxRaycastDistance = 10;
		// A mask of -1 has every bit set, so raycasts hit all layers by default.
		this.raycastLayers = -1;
		this.checkPathFrequency = 0.3f;
		this.moveOnStart = true;
		this.tlStatus = -1;
	}

	public virtual void Start()
	{
		this.vehicleScript = (Vehicle)this.transform.GetComponent(typeof(Vehicle));
		this.vehicleManager = GlobalVariables.vehicleManager;
		{
			if (!this.waypoint)
			{
				this.FindNearestWaypoint();
			}
		}
	}

	public virtual void Update()
	{
		if (this.vehicleScript == null)
		{
			return;
		}
		{
			if (this.waypoint != null && !this.pathFinished)
			{
				this.NavigateTowardsWaypoint();
				{
					// Time.fixedTime is compared against the stored deadline, so with the default
					// 0.3 the obstacle check runs about three times per second rather than every
					// frame.
					if (this.checkPathTimer < Time.fixedTime)
					{
						this.CheckPath();
						this.checkPathTimer = Time.fixedTime + this.checkPathFrequency;
					}
				}
				{
					if (!this.pathBlocked)
					{
						this.vehicleScript.SetSteer(this.plannedSteering);
						this.vehicleScript.SetThrottle(this.plannedThrottle);
						this.vehicleScript.SetBrake(this.plannedBraking);
					}
					else
					{
						this.vehicleScript.SetThrottle(0);
						this.vehicleScript.SetBrake(true);
					}
				}
			}
			else
			{
				// With no waypoint, or with the path finished, the vehicle is held still with the
				// brake on.
				this.vehicleScript.SetSteer(0);
				this.vehicleScript.SetThrottle(0);
				this.vehicleScript.SetBrake(true);
			}
		}
	}

	private void NavigateTowardsWaypoint()
	{
		if (Time.fixedTime >= this.planningDelay)
		{
			{
				if (this.pathFinished)
				{
					{
						if (this.vehicleManager)
						{
							this.vehicleManager.RemoveVehicle(this.gameObject);
						}
						else
						{
							UnityEngine.Object.Destroy(this.gameObject);
						}
					}
				}
				Waypoint thisWaypoint = (Waypoint)this.waypoint.GetComponent(typeof(Waypoint));
				var distanceToWaypoint = Vector3.Distance(this.transform.position, this.waypoint.transform.position);
				{
					if (distanceToWaypoint < thisWaypoint.range)
					{
						{
							if (!this.FindWaypoint())
							{
								{
									if (this.vehicleManager)
									{
										this.vehicleManager.RemoveVehicle(this.gameObject);
									}
									else
									{
										UnityEngine.Object.Destroy(this.gameObject);
									}
								}
							}
						}
					}
					else
					{
						// The waypoint is converted into the vehicle's local space, so x is its
						// sideways offset and the angle is measured from straight ahead.
						Vector3 targetLocalPos = this.transform.InverseTransformPoint(this.waypoint.transform.position).normalized;
						targetLocalPos.y = 0;
						float targetAngle = Vector3.Angle(Vector3.forward, targetLocalPos);
						if (thisWaypoint.reverse)
						{
							targetAngle = 180 - targetAngle;
						}
						{
							// A target inside the current steering range is driven to forwards;
							// otherwise the vehicle reverses with opposite steering for 1.5
							// seconds. For example, a waypoint directly to the right gives an
							// angle of 90, which exceeds a steer ratio of 30 and triggers the
							// reverse.
							if (targetAngle < this.vehicleScript.currentSteerRatio)
							{
								this.plannedSteering = targetLocalPos.x;
								this.plannedThrottle = 1;
							}
							else
							{
								this.plannedSteering = -targetLocalPos.x;
								this.plannedThrottle = -1;
								this.planningDelay = Time.fixedTime + 1.5f;
							}
						}
						// On a reverse waypoint the angle is mirrored above and throttle is
						// flipped here, so the vehicle backs toward it.
						if (thisWaypoint.reverse)
						{
							this.plannedThrottle *= -1;
						}
						{
							if (this.vehicleScript.currentSpeed > 10)
							{
								{
									// Above speed 10, a plan that pushes against the current
									// direction of travel brakes first. Clearing planningDelay
									// lets the plan be recalculated on the very next frame.
									if ((this.vehicleScript.currentVelocity < -0.1f && this.plannedThrottle > 0) || (this.vehicleScript.currentVelocity > 0.1f && this.plannedThrottle < 0))
									{
										this.plannedBraking = true;
										this.planningDelay = 0;
									}
									else
									{
										this.plannedBraking = false;
									}
								}
							}
							else
							{
								this.plannedBraking = false;
							}
						}
						{
							if (!this.plannedBraking && this.vehicleScript.currentSpeed > this.waypointSpeed)
							{
								this.plannedThrottle = 0;
								{
									// Throttle is cut above the target speed, and the brake is
									// applied only when more than 25 percent over it. With
									// waypointSpeed 20, the vehicle coasts between 20 and 25 and
									// brakes above 25.
									if (this.waypointSpeed * 1.25f < this.vehicleScript.currentSpeed)
									{
										this.plannedBraking = true;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	private void CheckPath()
	{
		{
			if (this.checkTrafficLight != null && (TrafficLight)this.checkTrafficLight.GetComponent(typeof(TrafficLight)) != null && !((TrafficLight)this.checkTrafficLight.GetComponent(typeof(TrafficLight))).outOfOrder)
			{
				this.tlStatus = ((TrafficLight)this.checkTrafficLight.GetComponent(typeof(TrafficLight))).status;
				{
					// Statuses 0 and 3 block the path and return before any raycasts are made, so
					// obstacles are not checked while stopped at the light.
					if (this.tlStatus == 0 || this.tlStatus == 3)
					{
						{
							this.pathBlocked = true;
							return;
						}
					}
				}
				this.pathBlocked = false;
			}
			else
			{
				this.tlStatus = -1;
			}
		}
		Vector3 startPoint;
		Vector3 leftPoint;
		Vector3 rightPoint;
		Vector3 rayDirection;
		// Ray length follows the rigidbody speed, clamped to the min and max distances. With the
		// defaults, a speed of 15 gives 10 and a speed of 0.3 gives 1.
		float rayLength = this.rigidbody.velocity.magnitude;
		RaycastHit hit;
		{
			// When moving backwards faster than 0.1, the rays are cast from the rear point instead
			// of the front.
			if (this.vehicleScript.currentVelocity < -0.1f)
			{
				startPoint = this.rearRaycastPoint.transform.position;
				leftPoint = this.rearRaycastPoint.transform.position - this.transform.right * 2;
				rightPoint = this.rearRaycastPoint.transform.position + this.transform.right * 2;
				// The three rays start 2 units apart across the vehicle and are angled by the
				// current steer input, so they sweep the lane it is turning into.
				rayDirection = Vector3.Normalize(this.transform.forward * -1 + this.transform.right * this.vehicleScript.steer);
			}
			else
			{
				startPoint = this.frontRaycastPoint.transform.position;
				leftPoint = this.frontRaycastPoint.transform.position - this.transform.right * 2;
				rightPoint = this.frontRaycastPoint.transform.position + this.transform.right * 2;
				rayDirection = Vector3.Normalize(this.transform.forward + this.transform.right * this.vehicleScript.steer);
			}
		}
		{
			if (rayLength > this.maxRaycastDistance)
			{
				rayLength = this.maxRaycastDistance;
			}
			else
			{
				if (rayLength < this.minRaycastDistance)
				{
					rayLength = this.minRaycastDistance;
				}
			}
		}
		{
			// A hit on any of the three rays blocks the path, and this result replaces the traffic
			// light's unblocked state.
			if (Physics.Raycast(startPoint, rayDirection, out hit, rayLength, this.raycastLayers) || Physics.Raycast(leftPoint, rayDirection, out hit, rayLength, this.raycastLayers) || Physics.Raycast(rightPoint, rayDirection, out hit, rayLength, this.raycastLayers))
			{
				this.pathBlocked = true;
			}
			else
			{
				this.pathBlocked = false;
			}
		}
	}

	private bool FindWaypoint()
	{
		Waypoint currentWaypoint = (Waypoint)this.waypoint.GetComponent(typeof(Waypoint));
		int count = 0;
		int randomIndex = 0;
		GameObject[] nextWaypoints = null;
		{
			if (currentWaypoint != null)
			{
				nextWaypoints = currentWaypoint.nextWaypoints;
				count = nextWaypoints.Length;
				randomIndex = UnityEngine.Random.Range(0, count);
				{
					// A waypoint with no successors ends the path, which leads
					// NavigateTowardsWaypoint to remove the vehicle.
					if (count == 0)
					{
						{
							this.pathFinished = true;
							return false;
						}
					}
				}
				int index = 0;
				foreach (GameObject waypointObj in currentWaypoint.nextWaypoints)
				{
					{
						if (index == randomIndex || index == count)
						{
							if (waypointObj != null)
							{
								this.waypoint = waypointObj;
								this.waypointSpeed = ((Waypoint)this.waypoint.GetComponent(typeof(Waypoint))).speed;
								// The target speed varies randomly by up to 10 percent, so a
								// waypoint speed of 20 gives anything from 18 to 22.
								this.waypointSpeed += UnityEngine.Random.Range(-(this.waypointSpeed / 10), this.waypointSpeed / 10);
								return true;
							}
						}
					}
					index += 1;
				}
				// Reached when the randomly chosen entry is null; the path is then treated as
				// finished.
				this.pathFinished = true;
				return false;
			}
		}
		return false;
	}

	public virtual void FindNearestWaypoint()
	{
		GameObject[] foundWaypoints = GameObject.FindGameObjectsWithTag("VehicleWaypoint");
		float nearestDistance = 10000f;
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
				this.waypointSpeed = ((Waypoint)this.waypoint.GetComponent(typeof(Waypoint))).speed;
				this.waypointSpeed += UnityEngine.Random.Range(-(this.waypointSpeed / 10), this.waypointSpeed / 10);
			}
		}
	}

	public virtual void Main()
	{
	}
}
