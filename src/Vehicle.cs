using UnityEngine;

[System.Serializable]
[AddComponentMenu("Truck License/Vehicle/Vehicle Core")]
/// <summary>
/// This script manages all the physics related functions that are accountable for handling the
/// vehicle. Acceleration, steering, gear changing, etc. It relies on the Player Controls
/// script to get player inputs with this data it is able to send the right functions
/// to the Wheel Colliders.
/// </summary>
public class Vehicle : MonoBehaviour
{
    /// <summary>
    /// Vehicle center of mass
    /// </summary>
    public Transform centerOfMass;

    /// <summary>
    /// Front wheels array
    /// </summary>
    public WheelCollider[] frontWheels;

    /// <summary>
    /// Rear wheels array
    /// </summary>
    public WheelCollider[] rearWheels;

    /// <summary>
    /// Rear wheels will move the vehicle, false for front wheels
    /// </summary>
    public bool rearWheelDrive = true;

    /// <summary>
    /// Driving wheels array
    /// </summary>
    WheelCollider[] drivingWheels;

    /// <summary>
    /// Vehicle maximum speed
    /// </summary>
    public float maxSpeed = 90.0f;

    /// <summary>
    /// Vehicle maximum reverse speed
    /// </summary>
    public float maxReverseSpeed = 20.0f;

    /// <summary>
    /// Vehicle current speed
    /// </summary>
    public float currentSpeed = 0;

    /// <summary>
    /// Vehicle current velocity
    /// <para>To calculate if hauling backwards or not (negative == backwards)</para>
    /// </summary>
    public float currentVelocity = 0;

    /// <summary>
    /// Vehicle engine maximum torque
    /// </summary>
    public float engineTorque = 125.0f;

    /// <summary>
    /// Vehicle engine maximum torque when loaded
    /// </summary>
    public float engineTorqueLoaded = 80.0f;

    /// <summary>
    /// Vehicle brake maximum torque
    /// </summary>
    public float brakeTorque = 350.0f;

    /// <summary>
    /// Vehicle engine torque
    /// </summary>
    float wheelMotorTorque;

    /// <summary>
    /// Vehicle brake torque
    /// </summary>
    float wheelBreakTorque;

    /// <summary>
    /// Speed ranges for shifting gears
    /// </summary>
    public float[] gearSpeeds;

    /// <summary>
    /// Torque ranges for different gears
    /// </summary>
    public float[] gearTorques;

    /// <summary>
    /// Vehicle number of gears
    /// </summary>
    public int numberOfGears = 8;

    /// <summary>
    /// Vehicle current gear
    /// </summary>
    public int currentGear;

    /// <summary>
    /// Steer ratio when vehicle is driving at max speed
    /// </summary>
    public float minSteerRatio = 10f;

    /// <summary>
    /// Steer ratio when vehicle is driving at speed 0
    /// </summary>
    public float maxSteerRatio = 40f;

    /// <summary>
    /// Vehicle current steer ratio
    /// </summary>
    public float currentSteerRatio;

    /// <summary>
    /// Vehicle steer delay (lerp time)
    /// </summary>
    public float steerDelay = 1.8f;

    /// <summary>
    /// Vehicle is player controlled
    /// </summary>
    public bool playerControlled;

    /// <summary>
    /// Vehicle has crashed
    /// </summary>
    public bool crashed;

    /// <summary>
    /// Vehicle has been turned over
    /// </summary>
    public bool turnedOver;

    /// <summary>
    /// Time until vehicle resets automatically
    /// </summary>
    public float resetTime = 3;

    /// <summary>
    /// Vehicle resets timer
    /// </summary>
    public float resetTimer;

    //Vars
    /// <summary>
    /// Throttle value (0 to 1) 1 = max throttle
    /// </summary>
    public float throttle;

    /// <summary>
    /// Steering value (-1 to 1) -1 = left
    /// </summary>
    public float steer;

    /// <summary>
    /// Vehicle is braking
    /// </summary>
    public bool braking;

    /// <summary>
    /// Vehicle is using handbrake
    /// </summary>
    public bool handbrake;

    /// <summary>
    /// Vehicle is running in reverse
    /// </summary>
    public bool reverse;

    /// <summary>
    /// Vehicle is playing horn
    /// </summary>
    public bool horn;

    /// <summary>
    /// Start if it's player controlled.
    /// </summary>
    public virtual void Start()
    {
        // The center of mass and the gear table are set before any FixedUpdate uses them.
        SetupCenterOfMass();
        SetupGears();

        // Any PlayerControls on this object makes the vehicle player controlled. Only vehicles
        // that are not player controlled reset themselves after turning over.
        if ((PlayerControls)transform.GetComponent(typeof(PlayerControls)))
            playerControlled = true;

        //Set input wheels
        if (rearWheelDrive == true)
        {
            // Driving wheels are chosen once. ApplyInputs falls back to rearWheels if it runs
            // before this.
            drivingWheels = rearWheels;
        }
        else
        {
            drivingWheels = frontWheels;
        }
    }

    /// <summary>
    /// Checks collisions to see if vehicle has crashed.
    /// </summary>
    /// <param name='collision'>
    /// Collision.
    /// </param>
    public virtual void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            // Only contacts where neither collider is a wheel count, so ordinary wheel-ground
            // contact never flags a crash. The threshold is a relative speed above 5 m/s. Nothing
            // in this class clears crashed.
            if (!(WheelCollider)contact.thisCollider.GetComponent(typeof(WheelCollider)) && !(WheelCollider)contact.otherCollider.GetComponent(typeof(WheelCollider)) && !crashed)
            {
                if (collision.relativeVelocity.magnitude > 5.0f)
                {
                    crashed = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    public virtual void Update()
    {
        //Turned over check
        if (!turnedOver)
        {
            // localEulerAngles.z lies in 0–360, so 60 to 300 means rolled more than 60° either
            // way.
            float zRotation = transform.localEulerAngles.z;
            if (zRotation > 60.0f && zRotation < 300.0f)
            {
                turnedOver = true;
                // Reset deadline in fixed time, e.g. 3 s from now with the default resetTime.
                if (!playerControlled)
                    resetTimer = resetTime + Time.fixedTime;
            }
        }
        else
        {
            if (!playerControlled && Time.fixedTime > resetTimer)
            {
                throttle = 0;
                steer = 0;
                // LookRotation with the default up keeps the heading but removes roll and pitch.
                // The lift of 0.5 and the zeroed velocities let it settle upright.
                transform.rotation = Quaternion.LookRotation(transform.forward);
                transform.position = transform.position + (Vector3.up * 0.5f);
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
                resetTimer = 0;
                turnedOver = false;
            }
        }
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    public virtual void FixedUpdate()
    {
        //Calculations
        currentSpeed = rigidbody.velocity.magnitude * 3.6f;
        // currentSpeed above is km/h (m/s × 3.6, so 25 m/s gives 90). This is the signed forward
        // speed in m/s, negative when moving backward. Reverse is flagged below -0.2.
        currentVelocity = transform.InverseTransformDirection(rigidbody.velocity).z;
        if (currentVelocity < -0.2f)
        {
            reverse = true;
        }
        else
        {
            reverse = false;
        }

        //Gears
        UpdateGear();

        //Apply Inputs
        ApplyInputs();
    }
    //==================================
    // Setup Vehicle
    //==================================

    /// <summary>
    /// Setups the center of mass.
    /// </summary>
    public virtual void SetupCenterOfMass()
    {
        if (centerOfMass != null)
        {
            rigidbody.centerOfMass = centerOfMass.localPosition;
        }
    }
    //==================================
    // Gearbox Stuff
    //==================================

    /// <summary>
    /// Setups the gears.
    /// </summary>
    public virtual void SetupGears()
    {
        // The table is rebuilt on Start, overwriting any inspector values. Each gear adds
        // maxSpeed/6, and the increment shrinks by 1/8 per gear. With 90 and 8 gears: 15, 28.1,
        // 39.6, 49.7, 58.5, 66.1, 72.9, 78.8.
        gearSpeeds = new float[numberOfGears];

        //Calculate gear speed
        float gearSpeedCalc = maxSpeed;

        for (int i = 0; i < numberOfGears; i++)
        {
            if (i > 0)
            {
                //All subsequent gears won't be as big as first gear
                gearSpeeds[i] = (gearSpeedCalc / 6) + gearSpeeds[i - 1];
            }
            else
            {
                //First gear is equal to gearspeedcalc/6
                gearSpeeds[i] = (gearSpeedCalc / 6);
            }

            //Decrease gearspeedcalc
            gearSpeedCalc -= gearSpeedCalc / 8;
        }
    }

    /// <summary>
    /// Updates the gear.
    /// </summary>
    public virtual void UpdateGear()
    {
        int calculatedGear = 0;
        // The last entry is never compared, so currentGear stays within 0..Length-1. For example,
        // 30 km/h passes 15 and 28.1 and gives gear 2. An empty table gives gear 0.
        for (int i = 0; i < gearSpeeds.Length - 1; i++)
        {
            if (currentSpeed > gearSpeeds[i])
            {
                calculatedGear = i + 1;
            }
        }
        currentGear = calculatedGear;
    }
    //==================================
    // Input Processing
    //==================================

    /// <summary>
    /// Applies the inputs.
    /// </summary>
    public virtual void ApplyInputs()
    {
        if (!braking && !handbrake)
        {
            //Check speed
            if (currentSpeed > maxSpeed || (currentSpeed > maxReverseSpeed && currentVelocity < 0))
            {
                // Drive torque is cut above maxSpeed, or above maxReverseSpeed while moving
                // backward (both km/h).
                wheelMotorTorque = 0;
            }
            else
            {
                // The lower torque applies while a Carriage on this object reports connected.
                if ((Carriage)transform.GetComponent(typeof(Carriage)) && ((Carriage)transform.GetComponent(typeof(Carriage))).connected)
                    wheelMotorTorque = engineTorqueLoaded * throttle;
                else
                    wheelMotorTorque = engineTorque * throttle;
            }
            wheelBreakTorque = 0.0f;
        }
        else
        {
            wheelMotorTorque = 0.0f;
            // The handbrake uses 1.5 × brakeTorque, e.g. 525 with 350. Either brake zeroes motor
            // torque.
            if (handbrake)
            {
                wheelBreakTorque = brakeTorque * 1.5f;
            }
            else
            {
                wheelBreakTorque = brakeTorque;
            }
        }


        //Apply inputs
        foreach (WheelCollider wheel in (drivingWheels ?? rearWheels))
        {
            // Motor and brake torque go only to the driving wheels.
            wheel.motorTorque = wheelMotorTorque;
            wheel.brakeTorque = wheelBreakTorque;
        }

        //Calculate steer ratio, the higher the current speed the lower the steer percentage
        currentSteerRatio = maxSteerRatio - ((maxSteerRatio - minSteerRatio) * (currentSpeed / maxSpeed));

        // The steer limit falls linearly from maxSteerRatio at standstill to minSteerRatio at
        // maxSpeed, e.g. 25° at 45 km/h with 40/10. Past maxSpeed it drops below the minimum.
        // Wheels ease toward the target at the steerDelay rate.
        foreach (WheelCollider wheel in frontWheels)
        {
            wheel.steerAngle = Mathf.Lerp(wheel.steerAngle, steer * currentSteerRatio, Time.deltaTime * steerDelay);
        }
    }
    //==================================
    // Set Vars
    //==================================

    /// <summary>
    /// Sets the throttle.
    /// </summary>
    /// <param name='t'>
    /// Throttle value 0 to 1 where 1 is full throttle.
    /// </param>
    public virtual void SetThrottle(float t)
    {
        // The value is stored unclamped; the range is up to the caller.
        throttle = t;
    }

    /// <summary>
    /// Sets the steer.
    /// </summary>
    /// <param name='s'>
    /// Steer value -1 to 1 where -1 is left.
    /// </param>
    public virtual void SetSteer(float s)
    {
        steer = s;
    }

    /// <summary>
    /// Sets the brake.
    /// </summary>
    /// <param name='b'>
    /// Brake value, true or false.
    /// </param>
    public virtual void SetBrake(bool b)
    {
        braking = b;
    }

    /// <summary>
    /// Sets the horn.
    /// </summary>
    /// <param name='h'>
    /// Horn value, true or false.
    /// </param>
    public virtual void SetHorn(bool h)
    {
        horn = h;
    }

    /// <summary>
    /// Sets the handbrake.
    /// </summary>
    /// <param name='hb'>
    /// Handbrake value, true or false.
    /// </param>
    public virtual void SetHandbrake(bool hb)
    {
        handbrake = hb;
    }
}
