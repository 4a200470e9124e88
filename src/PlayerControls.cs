using UnityEngine;

[System.Serializable]
[AddComponentMenu("Truck License/Vehicle/Player Controls")]

/// <summary>
/// This script gets input values from the player. It then passes
/// those values to the Vehicle script
/// </summary>
public class PlayerControls : MonoBehaviour
{
    /// <summary>
    /// Vehicle script reference
    /// </summary>
    Vehicle vehicleScript;

    /// <summary>
    /// Enable or disable player controls
    /// </summary>
    public bool controlsEnabled = true;

    /// <summary>
    /// Don't show crash error message
    /// </summary>
    public bool disableCrash;

    /// <summary>
    /// Throttle input
    /// </summary>
    public float throttle;

    /// <summary>
    /// Steer input
    /// </summary>
    public float steer;

    /// <summary>
    /// Brake toggle
    /// </summary>
    bool braking;

    /// <summary>
    /// Handbrake toggle
    /// </summary>
    bool handbrake;

    /// <summary>
    /// Horn toggle
    /// </summary>
    bool horn;

    /// <summary>
    /// Get the vehicle script reference
    /// </summary>
    public virtual void Start()
    {
        vehicleScript = (Vehicle)transform.GetComponent(typeof(Vehicle));
    }

    /// <summary>
    /// Check inputs and send the right values to the vehicle script
    /// </summary>
    public virtual void Update()
    {
        // Without a Vehicle on the same object, no input is read or sent.
        if (vehicleScript == null)
        {
            return;
        }
        // The crash message repeats every frame while the flag stays set; disableCrash hides only
        // this one, and the turned-over message below still shows.
        if (vehicleScript.crashed == true && !disableCrash)
        {
            ((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_CRASH);
        }

        if (vehicleScript.turnedOver)
        {
            ((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_CRASH);
        }

        if (controlsEnabled)
        {
            GetInputs();
            // Throttle eases toward the input rather than jumping; at 60 fps each frame closes
            // about 5% of the remaining gap.
            vehicleScript.SetThrottle(Mathf.Lerp(vehicleScript.throttle, throttle, Time.deltaTime * 3));
            vehicleScript.SetSteer(steer);
            vehicleScript.SetBrake(braking);
            vehicleScript.SetHorn(horn);
            vehicleScript.SetHandbrake(handbrake);
        }
        else
        {
            // With controls disabled the vehicle is held still: no throttle or steer, both brakes
            // on, horn off.
            vehicleScript.SetThrottle(0);
            vehicleScript.SetSteer(0);
            vehicleScript.SetBrake(true);
            vehicleScript.SetHorn(false);
            vehicleScript.SetHandbrake(true);
        }
    }

    /// <summary>
    /// Get inputs from the user
    /// </summary>
    public virtual void GetInputs()
    {
        // The handbrake is held only while Space is down; key down sets it and key up clears it.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            handbrake = true;
        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            handbrake = false;
        }

        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            horn = true;
        }
        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            horn = false;
        }

        // Braking is automatic when the throttle sign opposes motion beyond a 0.1 dead zone, so
        // pressing forward while rolling backward brakes before the vehicle drives forward.
        if ((throttle > 0 && vehicleScript.currentVelocity < -0.1f) || (throttle < 0 && vehicleScript.currentVelocity > 0.1f))
        {
            braking = true;
        }
        else
        {
            braking = false;

        }
    }
}
