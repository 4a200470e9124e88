/*
 * Alternates two sets of light objects, red on with blue off and then the reverse, switching every
 * switchTime seconds while isEnabled is set. Start turns both sets off, or clears isEnabled if
 * either set is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class PoliceCarLights : MonoBehaviour
{
    public bool isEnabled;
    public GameObject[] redLights;
    public GameObject[] blueLights;
    public float switchTime = 0.5f;
    private float timer;
    private int status = 1;

    public virtual void Start()
    {
        if (redLights.Length == 0 || blueLights.Length == 0)
        {
            isEnabled = false;
        }
        else
        {
            foreach (GameObject light in redLights)
                light.SetActiveRecursively(false);
            foreach (GameObject light in blueLights)
                light.SetActiveRecursively(false);
        }
        // A random first switch time between 0 and 0.5 seconds staggers cars that start together.
        timer = UnityEngine.Random.Range(0.0f, 0.5f);
    }

    public virtual void Update()
    {
        if (!isEnabled)
            return;
        if (Time.fixedTime <= timer)
            return;
        // Example: with switchTime 0.5 and timer 0.2, the first switch comes once fixedTime passes
        // 0.2 and the next once it passes 0.7.
        timer = Time.fixedTime + switchTime;
        if (status == 1)
        {
            status = 2;
            foreach (GameObject light in redLights)
                light.SetActiveRecursively(true);
            foreach (GameObject light in blueLights)
                light.SetActiveRecursively(false);
        }
        else if (status == 2)
        {
            // Any other status value resets to 1 without changing the lights.
            status = 1;
            foreach (GameObject light in redLights)
                light.SetActiveRecursively(false);
            foreach (GameObject light in blueLights)
                light.SetActiveRecursively(true);
        }
        else
            status = 1;
    }
}
