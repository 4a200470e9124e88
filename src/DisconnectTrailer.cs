/*
 * Releases the vehicle's trailer once, through Carriage.DisconnectTrailer, when the player is
 * inside this object's TriggerArea, the Carriage reports a connected trailer and the vehicle moves
 * slower than 1 in either direction. When connectedToPlayer is set, the vehicle comes from
 * InGameGUI on the main camera.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Vehicle/Disconnect Trailer")]
[Serializable]
public class DisconnectTrailer : MonoBehaviour
{
    public bool isDone;
    public bool connectedToPlayer = true;
    public GameObject vehicle;
    private TriggerArea taComponent;

    public virtual void Start()
    {
        if (this.connectedToPlayer)
            this.vehicle = ((InGameGUI) Camera.main.GetComponent(typeof (InGameGUI))).vehicle;
        if (!this.taComponent)
            this.taComponent = (TriggerArea) this.transform.GetComponent(typeof (TriggerArea));
    }

    public virtual void Update()
    {
        // Mathf.Abs makes reversing count too, so a speed of -0.5 passes and -2 does not.
        if (this.isDone || !this.taComponent.isPlayerInside || (!((Carriage) this.vehicle.GetComponent(typeof (Carriage))).connected || Mathf.Abs(((Vehicle) this.vehicle.GetComponent(typeof (Vehicle))).currentSpeed) >= 1f))
            return;
        ((Carriage) this.vehicle.GetComponent(typeof (Carriage))).DisconnectTrailer();
        this.isDone = true;
    }
}
