/*
 * Shows the off-road error through InGameGUI whenever a collider whose parent is tagged Player
 * enters this trigger; all other colliders are ignored.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Trigger/Forbidden Area")]
[Serializable]
public class ForbiddenArea : MonoBehaviour
{
    public virtual void OnTriggerEnter(Collider entity)
    {
        if (!entity.transform.parent || entity.transform.parent.tag != "Player")
            return;
        ((InGameGUI) Camera.main.GetComponent(typeof (InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_OFFROAD);
    }
}
