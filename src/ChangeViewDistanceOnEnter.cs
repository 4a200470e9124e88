/*
 * While the player or the carriage is inside the TriggerArea on the same object, this sets the
 * main camera's far clip plane to newViewDistance. Leaving the area does not restore the old
 * value, so a later area with another value is what changes it back.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeViewDistanceOnEnter : MonoBehaviour
{
    private TriggerArea triggerArea;
    public float newViewDistance = 350f;

    public virtual void Start()
    {
        triggerArea = (TriggerArea) this.transform.GetComponent(typeof (TriggerArea));
        if (!triggerArea)
            MonoBehaviour.print("ERROR! Checkpoint '" + this.transform.name + "' has no trigger area!");
    }

    public virtual void Update()
    {
        if (triggerArea && (triggerArea.isPlayerInside || triggerArea.isCarriageInside))
        {
            // Comparing first means the write and the log happen once per change, not on every
            // frame.
            if (((Camera) Camera.mainCamera.GetComponent(typeof (Camera))).farClipPlane != newViewDistance)
            {
                ((Camera) Camera.mainCamera.GetComponent(typeof (Camera))).farClipPlane = newViewDistance;
                MonoBehaviour.print(((Camera) Camera.mainCamera.GetComponent(typeof (Camera))).farClipPlane);
            }
        }
    }
}
