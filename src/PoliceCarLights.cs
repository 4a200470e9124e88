using System;
using UnityEngine;

[Serializable]
public class PoliceCarLights : MonoBehaviour
{
    /// <summary>
    /// Start never sets this true, so the lights flash only if it is ticked in the inspector.
    /// </summary>
    public bool isEnabled;
    public GameObject[] redLights;
    public GameObject[] blueLights;
    public float switchTime = 0.5f;
    private float timer;
    private int status = 1;

    public virtual void Start()
    {
        GameObject[] gameObjectArray;
        // If either list is empty, flashing is disabled. Otherwise every light starts off until
        // the first switch.
        if (redLights.Length == 0 || blueLights.Length == 0)
        {
            isEnabled = false;
        }
        else
        {
            gameObjectArray = redLights;
            int index2 = 0;
            for (int index3 = gameObjectArray.Length; index2 < index3; ++index2)
                gameObjectArray[index2].SetActiveRecursively(false);
            gameObjectArray = blueLights;
            int index5 = 0;
            for (int index6 = gameObjectArray.Length; index5 < index6; ++index5)
                gameObjectArray[index5].SetActiveRecursively(false);
        }
        // The first switch comes after a random delay of up to half a second, which staggers
        // separate cars.
        timer = UnityEngine.Random.Range(0.0f, 0.5f);
    }

    public virtual void Update()
    {
        if (!isEnabled)
            return;
        GameObject[] gameObjectArray;
        // timer holds an absolute Time.fixedTime at which the next switch is due.
        if (Time.fixedTime <= timer)
            return;
        timer = Time.fixedTime + switchTime;
        // Status 1 shows red and moves to 2. Status 2 shows blue and moves to 1. Any other value
        // resets to 1.
        if (status == 1)
        {
            status = 2;
            gameObjectArray = redLights;
            int index2 = 0;
            for (int index3 = gameObjectArray.Length; index2 < index3; ++index2)
                gameObjectArray[index2].SetActiveRecursively(true);
            gameObjectArray = blueLights;
            int index5 = 0;
            for (int index6 = gameObjectArray.Length; index5 < index6; ++index5)
                gameObjectArray[index5].SetActiveRecursively(false);
        }
        else if (status == 2)
        {
            status = 1;
            gameObjectArray = redLights;
            int index2 = 0;
            for (int index3 = gameObjectArray.Length; index2 < index3; ++index2)
                gameObjectArray[index2].SetActiveRecursively(false);
            gameObjectArray = blueLights;
            int index5 = 0;
            for (int index6 = gameObjectArray.Length; index5 < index6; ++index5)
                gameObjectArray[index5].SetActiveRecursively(true);
        }
        else
            status = 1;
    }
}
