/*
 * Swings a door between its starting rotation and that rotation turned openAngle degrees about the
 * door's local X axis. It opens while the player or the carriage is in playerDetector and closes
 * otherwise.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Other/Gate")]
[Serializable]
public class Gate : MonoBehaviour
{
    public TriggerArea playerDetector;
    public GameObject door;
    public float speed = 15f;
    private Quaternion baseRotation;
    private Quaternion openRotation;
    public float openAngle = 70f;

    public virtual void Start()
    {
        // The closed pose is captured here, so the door must start closed.
        baseRotation = this.door.transform.rotation;
        openRotation = this.baseRotation * Quaternion.Euler(this.openAngle, 0.0f, 0.0f);
    }

    public virtual void Update()
    {
        if (playerDetector.isPlayerInside || playerDetector.isCarriageInside)
            door.transform.rotation = Quaternion.Slerp(this.door.transform.rotation, this.openRotation, Time.deltaTime * this.speed);
        else
            door.transform.rotation = Quaternion.Slerp(this.door.transform.rotation, this.baseRotation, Time.deltaTime * this.speed);
    }
}
