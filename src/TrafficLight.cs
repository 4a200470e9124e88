/*
 * Drives one traffic light with two light heads and watches traffic around it. Its status, set
 * through SetStatus, picks which red, yellow and green renderers show on both heads. Unless the
 * light is out of order, each frame it points AI vehicles entering aiDetector at this light and
 * releases them when they leave. It also works out from two player detectors which way the player
 * is driving, and reports an offence when the player crosses on red in the controlled direction.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Traffic Light/Single Traffic Light")]
[Serializable]
public class TrafficLight : MonoBehaviour
{
    /// <summary>
    /// These are the codes used by SetStatus: -1 all off, 0 red, 1 red and yellow, 2 green, 3
    /// yellow; any other value shows red.
    /// </summary>
    public int status = -1;
    public bool outOfOrder;
    public GameObject playerDetector1;
    public GameObject playerDetector2;
    public GameObject aiDetector;
    public bool correctDirection = true;
    public GameObject redLight1;
    public GameObject yellowLight1;
    public GameObject greenLight1;
    public GameObject redLight2;
    public GameObject yellowLight2;
    public GameObject greenLight2;

    public virtual void Start()
    {
        // Because status starts at -1, this call passes SetStatus's same-status check and lights
        // red. If status is set to 0 in the Inspector, the renderers are left as they are.
        SetStatus(0);
    }

    public virtual void Update()
    {
        if (outOfOrder)
            return;
        // TriggerArea.enter and leave hold the object that entered or left. An object tagged AI or
        // carrying VehicleAI gets this light as its checkTrafficLight, and loses it when it
        // leaves.
        TriggerArea triggerArea = (TriggerArea) this.aiDetector.GetComponent(typeof (TriggerArea));
        if (triggerArea.enter && (triggerArea.enter.tag == "AI" || triggerArea.enter.GetComponent(typeof (VehicleAI)) != null))
            ((VehicleAI) triggerArea.enter.GetComponent(typeof (VehicleAI))).checkTrafficLight = this.gameObject;
        if (triggerArea.leave && (triggerArea.leave.tag == "AI" || triggerArea.leave.GetComponent(typeof (VehicleAI)) != null))
            ((VehicleAI) triggerArea.leave.GetComponent(typeof (VehicleAI))).checkTrafficLight = null;
        TriggerArea triggerArea1 = (TriggerArea) this.playerDetector1.GetComponent(typeof (TriggerArea));
        TriggerArea triggerArea2 = (TriggerArea) this.playerDetector2.GetComponent(typeof (TriggerArea));
        // Direction is decided when only one detector holds the player: detector 1 alone means the
        // correct way, detector 2 alone the other way, and both or neither keep the last value. So
        // passing detector 1 before detector 2 marks an approach in the controlled direction.
        if (triggerArea1.isPlayerInside && !triggerArea2.isPlayerInside)
            this.correctDirection = true;
        else if (!triggerArea1.isPlayerInside && triggerArea2.isPlayerInside)
            this.correctDirection = false;
        // An offence needs plain red (status 0, not red and yellow), the player in detector 2 and
        // the correct direction. The error is raised on every frame these hold.
        if (this.status != 0 || !triggerArea2.isPlayerInside || !this.correctDirection)
            return;
        ((InGameGUI) Camera.main.GetComponent(typeof (InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_OFFENCE);
    }

    public virtual void SetStatus(int newStatus)
    {
        // Returning on an unchanged status leaves the renderers alone when the same value is sent
        // again.
        if (newStatus == this.status)
            return;
        this.status = newStatus;
        if (this.status == -1)
        {
            // Each lamp is checked before use, so heads with missing lamps are allowed.
            if (this.redLight1)
                this.redLight1.renderer.enabled = false;
            if (this.yellowLight1)
                this.yellowLight1.renderer.enabled = false;
            if (this.greenLight1)
                this.greenLight1.renderer.enabled = false;
            if (this.redLight2)
                this.redLight2.renderer.enabled = false;
            if (this.yellowLight2)
                this.yellowLight2.renderer.enabled = false;
            if (this.greenLight2)
                this.greenLight2.renderer.enabled = false;
        }
        else if (this.status == 0)
        {
            if (this.redLight1)
                this.redLight1.renderer.enabled = true;
            if (this.yellowLight1)
                this.yellowLight1.renderer.enabled = false;
            if (this.greenLight1)
                this.greenLight1.renderer.enabled = false;
            if (this.redLight2)
                this.redLight2.renderer.enabled = true;
            if (this.yellowLight2)
                this.yellowLight2.renderer.enabled = false;
            if (this.greenLight2)
                this.greenLight2.renderer.enabled = false;
        }
        else if (this.status == 1)
        {
            if (this.redLight1)
                this.redLight1.renderer.enabled = true;
            if (this.yellowLight1)
                this.yellowLight1.renderer.enabled = true;
            if (this.greenLight1)
                this.greenLight1.renderer.enabled = false;
            if (this.redLight2)
                this.redLight2.renderer.enabled = true;
            if (this.yellowLight2)
                this.yellowLight2.renderer.enabled = true;
            if (this.greenLight2)
                this.greenLight2.renderer.enabled = false;
        }
        else if (this.status == 2)
        {
            if (this.redLight1)
                this.redLight1.renderer.enabled = false;
            if (this.yellowLight1)
                this.yellowLight1.renderer.enabled = false;
            if (this.greenLight1)
                this.greenLight1.renderer.enabled = true;
            if (this.redLight2)
                this.redLight2.renderer.enabled = false;
            if (this.yellowLight2)
                this.yellowLight2.renderer.enabled = false;
            if (this.greenLight2)
                this.greenLight2.renderer.enabled = true;
        }
        else if (this.status == 3)
        {
            if (this.redLight1)
                this.redLight1.renderer.enabled = false;
            if (this.yellowLight1)
                this.yellowLight1.renderer.enabled = true;
            if (this.greenLight1)
                this.greenLight1.renderer.enabled = false;
            if (this.redLight2)
                this.redLight2.renderer.enabled = false;
            if (this.yellowLight2)
                this.yellowLight2.renderer.enabled = true;
            if (this.greenLight2)
                this.greenLight2.renderer.enabled = false;
        }
        else
        {
            if (this.redLight1)
                this.redLight1.renderer.enabled = true;
            if (this.yellowLight1)
                this.yellowLight1.renderer.enabled = false;
            if (this.greenLight1)
                this.greenLight1.renderer.enabled = false;
            if (this.redLight2)
                this.redLight2.renderer.enabled = true;
            if (this.yellowLight2)
                this.yellowLight2.renderer.enabled = false;
            if (this.greenLight2)
                this.greenLight2.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Only stops the detection and offence checks in Update; the lamps still follow SetStatus.
    /// </summary>
    public virtual void SetOutOfOrder(bool b)
    {
        this.outOfOrder = b;
    }
}
