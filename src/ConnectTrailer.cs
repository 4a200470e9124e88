/*
 * Attaches a trailer to a vehicle once. This happens when the player is in this object's
 * TriggerArea, the vehicle's Carriage anchor is within 0.5 units of the trailer's pivot, and their
 * headings are less than 60 degrees apart. Start resolves the vehicle and the trigger, and Update
 * checks these conditions every frame before handing off to Carriage.ConnectTrailer.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Vehicle/Connect Trailer")]
[Serializable]
public class ConnectTrailer : MonoBehaviour
{
    public bool isDone;
    public bool connectToPlayer = true;
    public GameObject vehicle;
    public GameObject trailer;
    private TriggerArea taComponent;

    public virtual void Start()
    {
        if (this.connectToPlayer)
            this.vehicle = ((InGameGUI) Camera.main.GetComponent(typeof (InGameGUI))).vehicle;
        if (!this.taComponent)
            this.taComponent = (TriggerArea) this.transform.GetComponent(typeof (TriggerArea));
    }

    public virtual void Update()
    {
        // Skips once done, when the trailer is already parented to the vehicle, or when the
        // vehicle has no Carriage.
        if (this.isDone || !this.taComponent.isPlayerInside || this.trailer.transform.parent == this.vehicle.transform || !this.vehicle.GetComponent(typeof (Carriage)))
            return;
        Carriage carriage = (Carriage) this.vehicle.GetComponent(typeof (Carriage));
        float distance = Vector3.Distance(carriage.anchor.position, this.trailer.transform.position);
        if (distance >= 0.5f)
            return;
        float angle = Vector3.Angle(this.vehicle.transform.forward, this.trailer.transform.forward);
        // Example: an anchor 0.3 units away at a 45 degree heading difference passes both checks,
        // while 0.3 units at 90 degrees does not.
        if (angle >= 60f)
            return;
        ((Carriage) this.vehicle.GetComponent(typeof (Carriage))).ConnectTrailer(this.trailer);
        this.isDone = true;
    }
}
