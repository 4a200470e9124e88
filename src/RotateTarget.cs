/*
 * Spins the target object continuously by rotationPerUpdate degrees per second about each axis,
 * and can reverse the direction at random on start.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Other/Constant Rotation")]
[Serializable]
public class RotateTarget : MonoBehaviour
{
    public GameObject @object;
    public Vector3 rotationPerUpdate = new Vector3(0.0f, 1f, 0.0f);
    public bool randomInverseDirection;

    public virtual void Start()
    {
        // Range(0, 10) yields 0 to 9, so the values 6 to 9 reverse the direction: a 4 in 10
        // chance.
        if (this.randomInverseDirection == true && UnityEngine.Random.Range(0, 10) > 5)
            this.rotationPerUpdate = -this.rotationPerUpdate;
    }

    public virtual void Update()
    {
        this.@object.transform.Rotate(this.rotationPerUpdate.x * Time.deltaTime, this.rotationPerUpdate.y * Time.deltaTime, this.rotationPerUpdate.z * Time.deltaTime);
    }
}
