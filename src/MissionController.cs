/*
 * Runs a mission as a sequence of Objective components. Start registers the controller globally,
 * activates objective 0 and shows the start message when its body is non-empty. Update polls the
 * active objective each frame. Once that objective reports completion, Update either activates the
 * next objective or, after the last one, records the mission as completed in GlobalVariables and
 * PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/Gamelogic/Mission Controller")]
public class MissionController : MonoBehaviour
{
	public int missionID;

	public int activeObjectiveID;

	private Objective activeObjective;

	public Objective[] objectives;

	public string startMessageHeader;

	public string startMessageBody;

	public string levelCompletedMessage;

	public bool levelCompleted;

	public virtual void Start()
	{
		GlobalVariables.SetMissionController((MissionController)this.gameObject.GetComponent(typeof(MissionController)));
		activeObjectiveID = 0;
		levelCompleted = false;
		if (objectives.Length > 0)
		{
			activeObjective = objectives[activeObjectiveID];
			if (activeObjective != null)
			{
				activeObjective.Activate();
			}
		}
		if (startMessageBody.Length > 0)
		{
			((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ShowStartMessage(startMessageHeader, startMessageBody);
		}
	}

	public virtual void Update()
	{
		if (objectives.Length != 0)
		{
			if (activeObjective != null)
			{
				if (activeObjective.isCompleted)
				{
					// With three objectives, completing index 2 ends the level, and the
					// levelCompleted flag stops that call from repeating on later frames.
					if (activeObjectiveID + 1 == objectives.Length && !levelCompleted)
					{
						LevelCompleted();
					}
					else if (!levelCompleted)
					{
						ObjectiveCompleted();
					}
				}
			}
		}
	}

	public virtual void OnDestroy()
	{
		GlobalVariables.SetMissionController(null);
	}

	public virtual void ObjectiveCompleted()
	{
		activeObjectiveID++;
		this.activeObjective = objectives[activeObjectiveID];
		// Activate clears isCompleted on the new objective when its objectList is non-empty, so
		// the next frame does not advance again.
		activeObjective.Activate();
		((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ObjectiveCompleted(activeObjective.objectiveText);
	}

	public virtual void LevelCompleted()
	{
		levelCompleted = true;
		GlobalVariables.MissionCompleted(GlobalVariables.GetCurrentMission());
		((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).LevelCompleted();
		PlayerPrefs.SetInt("Mission" + GlobalVariables.GetCurrentMission(), 1);
	}

	public virtual void Main()
	{
	}
}
