/*
 * Each frame, reads the braking and handbrake flags from the Vehicle on the same object and
 * switches the brake-light renderers to match, then copies that on/off state to the brake lights
 * of a Trailer reached through a Carriage component.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Truck License/Vehicle/Brakelights")]
public class VehicleLights : MonoBehaviour
{
    Vehicle vehicleScript;

    /// <summary>
    /// Headlights are on
    /// </summary>
    public bool headlightsOn;

    /// <summary>
    /// Array of headlights gameObjects
    /// </summary>
    public GameObject[] headlights;

    /// <summary>
    /// Enable the Brake lights?
    /// </summary>
    public bool brakelightsEnabled = true;

    /// <summary>
    /// Brake lights are on
    /// </summary>
    private bool brakelightsOn;

    public GameObject[] brakelights;

    /// <summary>
    /// Get the vehicle script reference
    /// </summary>
    public virtual void Start()
    {
        vehicleScript = (Vehicle)transform.GetComponent(typeof(Vehicle));
    }

    /// <summary>
    /// When brakelightsEnabled is false, nothing is touched, so the lights keep whatever state they
    /// had last.
    /// </summary>
    public virtual void Update()
    {
        if (brakelightsEnabled)
        {
            if (vehicleScript.braking || vehicleScript.handbrake)
            {
                // The brakelightsOn guard means the renderers are switched once per change, not
                // every frame.
                if (!brakelightsOn)
                {
                    brakelightsOn = true;
                    foreach (GameObject bLight in brakelights)
                    {
                        bLight.renderer.enabled = true;
                    }
                }

            }


            // This is the exact opposite of the check above, so at most one of the two branches
            // runs in a frame.
            if (!vehicleScript.braking && !vehicleScript.handbrake)
            {
                if (brakelightsOn)
                {
                    brakelightsOn = false;
                    foreach (GameObject bLight in brakelights)
                    {
                        bLight.renderer.enabled = false;
                    }
                }
            }

            if ((Carriage)transform.GetComponent(typeof(Carriage)))
            {
                if (((Carriage)transform.GetComponent(typeof(Carriage))).trailer)
                {
                    if ((Trailer)((Carriage)transform.GetComponent(typeof(Carriage))).trailer.GetComponent(typeof(Trailer)))
                    {
                        // Trailer lights are set every frame rather than on change, so a trailer
                        // attached mid-brake still matches at once.
                        foreach (var bLight in ((Trailer)((Carriage)transform.GetComponent(typeof(Carriage))).trailer.GetComponent(typeof(Trailer))).brakeLights)
                        {
                            bLight.renderer.enabled = brakelightsOn;
                        }
                    }
                }
            }
        }
    }
}
