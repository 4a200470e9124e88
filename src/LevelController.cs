using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/Gamelogic/Level Controller")]
public class LevelController : MonoBehaviour
{
	public GameObject[] missionObjects;

	private GameObject activeMission;

	public LevelController()
	{
	}

	/// <summary>
	/// Registers this instance globally, then activates only the mission whose missionID matches
	/// the current mission, deactivating every other mission object.
	/// </summary>
	public virtual void Awake()
	{
		if (typeof(GlobalVariables) != null)
		{
			GlobalVariables.SetLevelController((LevelController)((Component)this).gameObject.GetComponent(typeof(LevelController)));
		}
		if (((System.Array)missionObjects).Length == 0)
		{
			return;
		}
		int num = 0;
		GameObject[] array = missionObjects;
		for (int length = ((System.Array)array).Length; num < length; num++)
		{
			if ((bool)array[num] && ((MissionController)array[num].GetComponent(typeof(MissionController))).missionID == GlobalVariables.GetCurrentMission())
			{
				activeMission = array[num];
			}
			if ((UnityEngine.Object)array[num] != (UnityEngine.Object)null)
			{
				array[num].SetActiveRecursively(false);
			}
		}
		// Falls back to the first mission when no ID matched, so an unknown mission number still
		// loads a level.
		if (!(bool)activeMission && (bool)missionObjects[0])
		{
			activeMission = missionObjects[0];
		}
		activeMission.SetActiveRecursively(true);
	}

	public virtual void OnDestroy()
	{
		if (typeof(GlobalVariables) != null)
		{
			GlobalVariables.SetLevelController((LevelController)null);
		}
	}

	public virtual void Main()
	{
	}
}
