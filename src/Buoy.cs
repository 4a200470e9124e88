/*
 * When a collider whose parent object is tagged Player or carries PlayerControls enters this
 * trigger, the in-game GUI shows the buoy error message.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/Other/Buoy")]
public class Buoy : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider entity)
	{
		GameObject obj = entity.gameObject.transform.parent.gameObject;
		if (obj.tag == "Player" || obj.GetComponent(typeof(PlayerControls)) != null)
		{
			((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_BUOY);
		}
	}

	public virtual void Main()
	{
	}
}
