/*
 * Cycles up to four groups of TrafficLight objects one group at a time, or blinks all of them
 * yellow while outOfOrder is set. Update runs whenever Time.fixedTime reaches timer. ChangeLights
 * steps the active group through red and yellow, green, yellow and red, sets the next deadline at
 * each step, then moves on to the next group. Groups other than the active one keep their last
 * status.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Traffic Light/Traffic Light Controller")]
[Serializable]
public class TrafficLightController : MonoBehaviour
{
    public GameObject[] trafficLightGroup1;
    public GameObject[] trafficLightGroup2;
    public GameObject[] trafficLightGroup3;
    public GameObject[] trafficLightGroup4;
    private GameObject[] activeGroup;
    public int activeGroupID = 1;
    private int numberOfGroups;
    private int status;
    private float timer;
    public float greenLightDuration = 15f;
    public float yellowLightDuration = 5f;
    public float groupSwitchDelay = 1f;
    public bool outOfOrder;

    public virtual void Start()
    {
        // Only the number of non-empty groups is counted, and activeGroupID cycles from 1 up to
        // that count, so groups are expected to be filled starting from group 1.
        this.numberOfGroups = 0;
        if (this.trafficLightGroup1.Length > 0)
            ++this.numberOfGroups;
        if (this.trafficLightGroup2.Length > 0)
            ++this.numberOfGroups;
        if (this.trafficLightGroup3.Length > 0)
            ++this.numberOfGroups;
        if (this.trafficLightGroup4.Length > 0)
            ++this.numberOfGroups;
    }

    public virtual void Update()
    {
        // timer starts at 0, so the first Update changes the lights at once.
        if (this.numberOfGroups == 0 || Time.fixedTime < this.timer)
            return;
        if (this.outOfOrder)
            this.OutOfOrder();
        else
            this.ChangeLights();
    }

    public virtual void ChangeLights()
    {
        // With the defaults each group spends 2 s on red and yellow, 15 s on green, 5 s on yellow
        // and 1 s on red before the next group starts, for 23 s per group.
        if (this.status == 0)
        {
            this.status = 1;
            this.timer = Time.fixedTime + 2f;
        }
        else if (this.status == 1)
        {
            this.status = 2;
            this.timer = Time.fixedTime + this.greenLightDuration;
        }
        else if (this.status == 2)
        {
            this.status = 3;
            this.timer = Time.fixedTime + this.yellowLightDuration;
        }
        else if (this.status == 3)
        {
            this.status = 0;
            this.timer = Time.fixedTime + this.groupSwitchDelay;
        }
        else
        {
            // Any other status, such as the -1 left by OutOfOrder, restarts at red with timer 0,
            // so the cycle resumes on the next frame.
            this.status = 0;
            this.timer = 0.0f;
        }
        // An ID outside 1 to 4 falls back to group 1.
        if (this.activeGroupID == 1)
            this.activeGroup = this.trafficLightGroup1;
        else if (this.activeGroupID == 2)
            this.activeGroup = this.trafficLightGroup2;
        else if (this.activeGroupID == 3)
            this.activeGroup = this.trafficLightGroup3;
        else if (this.activeGroupID == 4)
            this.activeGroup = this.trafficLightGroup4;
        else
            this.activeGroup = this.trafficLightGroup1;
        foreach (GameObject light in this.activeGroup)
            ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetStatus(this.status);
        // The group changes only after its red step has been applied, so the next call starts the
        // new group on red and yellow.
        if (this.status != 0)
            return;
        // Wraps to group 1 after the last counted group, so three groups run 1, 2, 3, 1.
        if (this.activeGroupID != this.numberOfGroups)
            ++this.activeGroupID;
        else
            this.activeGroupID = 1;
    }

    /// <summary>
    /// Alternates all groups between -1 (all off) and 3 (yellow) every groupSwitchDelay seconds,
    /// which gives a blinking yellow. It also marks each light out of order, which stops that
    /// light's own detection and offence checks.
    /// </summary>
    public virtual void OutOfOrder()
    {
        if (this.status == -1)
            this.status = 3;
        else
            this.status = -1;
        if (this.trafficLightGroup1.Length > 0)
        {
            foreach (GameObject light in this.trafficLightGroup1)
            {
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetStatus(this.status);
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetOutOfOrder(true);
            }
        }
        if (this.trafficLightGroup2.Length > 0)
        {
            foreach (GameObject light in this.trafficLightGroup2)
            {
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetStatus(this.status);
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetOutOfOrder(true);
            }
        }
        if (this.trafficLightGroup3.Length > 0)
        {
            foreach (GameObject light in this.trafficLightGroup3)
            {
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetStatus(this.status);
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetOutOfOrder(true);
            }
        }
        if (this.trafficLightGroup4.Length > 0)
        {
            foreach (GameObject light in this.trafficLightGroup4)
            {
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetStatus(this.status);
                ((TrafficLight) light.GetComponent(typeof (TrafficLight))).SetOutOfOrder(true);
            }
        }
        this.timer = Time.fixedTime + this.groupSwitchDelay;
    }
}
