/*
 * Sets the trailer's rigidbody centre of mass from an optional marker, starts with its brake
 * lights hidden, and flags itself crashed on the first hard collision.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Trailer/Trailer")]
[Serializable]
public class Trailer : MonoBehaviour
{
    public Transform centerOfMass;
    public Transform anchor;
    public bool disableCrash;
    public GameObject[] brakeLights;
    public bool crashed;
    public GameObject owner;

    public virtual void Start()
    {
        if (this.centerOfMass)
            this.rigidbody.centerOfMass = this.centerOfMass.localPosition;
        foreach (GameObject brakeLight in this.brakeLights)
            brakeLight.renderer.enabled = false;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // A contact counts only when neither collider is a WheelCollider, so wheel contacts never
        // count, and only when the relative speed exceeds 5; once set, crashed stays true.
        foreach (ContactPoint contact in collision.contacts)
        {
            if (!contact.thisCollider.GetComponent(typeof (WheelCollider)) && !contact.otherCollider.GetComponent(typeof (WheelCollider)) && !this.crashed && collision.relativeVelocity.magnitude > 5f)
            {
                this.crashed = true;
                break;
            }
        }
    }
}
