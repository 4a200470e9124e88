/*
 * Registers itself with GlobalVariables on Awake, deactivates every mission object, then turns one
 * back on: the one whose MissionController ID matches the current mission, or else the first
 * entry. OnDestroy clears the registration.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/Gamelogic/Level Controller")]
public class LevelController : MonoBehaviour
{
	public GameObject[] missionObjects;

	private GameObject activeMission;

	public virtual void Awake()
	{
		GlobalVariables.SetLevelController((LevelController)this.gameObject.GetComponent(typeof(LevelController)));
		if (missionObjects.Length == 0)
		{
			return;
		}
		foreach (GameObject missionObject in missionObjects)
		{
			// The loop continues after a match, so a later entry with the same ID overrides an
			// earlier one.
			if (missionObject && ((MissionController)missionObject.GetComponent(typeof(MissionController))).missionID == GlobalVariables.GetCurrentMission())
			{
				activeMission = missionObject;
			}
			if (missionObject != null)
			{
				missionObject.SetActiveRecursively(false);
			}
		}
		if (!activeMission && missionObjects[0])
		{
			activeMission = missionObjects[0];
		}
		activeMission.SetActiveRecursively(true);
	}

	public virtual void OnDestroy()
	{
		GlobalVariables.SetLevelController(null);
	}

	public virtual void Main()
	{
	}
}
