/*
 * Tracks one objective as an ordered list of checkpoint objects that must be reached one at a
 * time. Activate starts at index 0, turns on that Checkpoint, its Marker renderer and its minimap
 * icon, and hands the objective text and this objective to the in-game GUI. While the objective is
 * active, each Update polls the current Checkpoint. When it is reached, Update either moves on
 * through SetNextObject or finishes through ObjectiveCompleted, which sets isCompleted for
 * MissionController to read. An optional time limit is measured against Time.fixedTime.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Truck License/Gamelogic/Single Objective")]
public class Objective : MonoBehaviour
{
	public bool isActive;

	public bool isCompleted;

	public string objectiveText;

	public bool progressBarAtEnd;

	private bool progressStarted;

	public float progressDuration;

	private float progressTimer;

	public GameObject[] objectList;

	public GameObject activeObject;

	public int activeObjectID;

	public bool hasTimeLimit;

	public float timeLimit;

	public float timer;

	private Minimap minimap;

	private InGameGUI ingameGUI;

	private GameObject vehicle;

	public bool showAdHere;

	public bool FinalMission;

	public Objective()
	{
		progressDuration = 5f;
		timeLimit = 600f;
	}

	/// <summary>
	/// Activate fills in the same GUI and minimap references, in case it runs before this Start.
	/// </summary>
	public virtual void Start()
	{
		activeObjectID = 0;
		if (GameObject.Find("Camera_Minimap"))
		{
			minimap = (Minimap)GameObject.Find("Camera_Minimap").GetComponent(typeof(Minimap));
		}
		if (!ingameGUI)
		{
			ingameGUI = (InGameGUI)Camera.main.GetComponent(typeof(InGameGUI));
		}
		if (!vehicle)
		{
			vehicle = ingameGUI.vehicle;
		}
	}

	public virtual void Update()
	{
		if (!isActive)
		{
			return;
		}
		if (activeObject && activeObject.GetComponent(typeof(Checkpoint)) && ((Checkpoint)activeObject.GetComponent(typeof(Checkpoint))).CheckpointReached())
		{
			if (minimap)
			{
				minimap.RemoveGameObject(activeObject);
			}
			// Reaching the last index ends the objective: with 3 checkpoints, reaching indexes 0
			// and 1 advances, and reaching index 2 completes.
			if (activeObjectID + 1 == objectList.Length)
			{
				ObjectiveCompleted();
				if (FinalMission)
				{
					completeGame();
				}
			}
			else
			{
				SetNextObject();
			}
		}
		// Once Time.fixedTime passes the deadline set in Activate, the timeout message is sent on
		// every frame the objective stays active. For example, activation at 30 s with the default
		// 600 s limit gives a deadline of 630 s.
		if (hasTimeLimit && !(timer >= Time.fixedTime))
		{
			((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_TIMEOUT);
		}
	}

	public virtual void Activate()
	{
		if (!ingameGUI)
		{
			ingameGUI = (InGameGUI)Camera.main.GetComponent(typeof(InGameGUI));
		}
		if (objectList.Length == 0)
		{
			return;
		}
		isActive = true;
		isCompleted = false;
		activeObjectID = 0;
		this.activeObject = objectList[activeObjectID];
		((Checkpoint)activeObject.GetComponent(typeof(Checkpoint))).Activate();
		if (!minimap && GameObject.Find("Camera_Minimap"))
		{
			minimap = (Minimap)GameObject.Find("Camera_Minimap").GetComponent(typeof(Minimap));
		}
		if (minimap)
		{
			// A single-checkpoint objective gets the flag icon straight away, because its first
			// checkpoint is also its last.
			if (activeObjectID + 1 == objectList.Length)
			{
				minimap.AddGameObject(activeObject, GlobalVariables.MINIMAP_ICON_FLAG);
			}
			else
			{
				minimap.AddGameObject(activeObject, GlobalVariables.MINIMAP_ICON_GREEN);
			}
		}
		if (activeObject.transform.Find("Marker"))
		{
			activeObject.transform.Find("Marker").renderer.enabled = true;
		}
		((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).SetObjectiveText(objectiveText);
		if (hasTimeLimit)
		{
			this.timer = timeLimit + Time.fixedTime;
		}
		ingameGUI.SetActiveObjective(this);
	}

	public virtual void SetNextObject()
	{
		// Does nothing at the last index, so the final checkpoint is handled only by Update's
		// completion branch.
		if (activeObjectID + 1 != objectList.Length)
		{
			if (activeObject.transform.Find("Marker"))
			{
				activeObject.transform.Find("Marker").renderer.enabled = false;
			}
			((Checkpoint)activeObject.GetComponent(typeof(Checkpoint))).Deactivate();
			activeObjectID++;
			this.activeObject = objectList[activeObjectID];
			((Checkpoint)activeObject.GetComponent(typeof(Checkpoint))).Activate();
			// Both branches notify the GUI; they differ only in the minimap icon, which is a flag
			// for the final checkpoint and green otherwise.
			if (activeObjectID + 1 == objectList.Length)
			{
				if (minimap)
				{
					minimap.AddGameObject(activeObject, GlobalVariables.MINIMAP_ICON_FLAG);
				}
				((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).CheckpointReached();
			}
			else
			{
				if (minimap)
				{
					minimap.AddGameObject(activeObject, GlobalVariables.MINIMAP_ICON_GREEN);
				}
				((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).CheckpointReached();
			}
			if (activeObject.transform.Find("Marker"))
			{
				activeObject.transform.Find("Marker").renderer.enabled = true;
			}
		}
	}

	public virtual void ObjectiveCompleted()
	{
		if (activeObject.transform.Find("Marker"))
		{
			activeObject.transform.Find("Marker").renderer.enabled = false;
		}
		if (minimap)
		{
			minimap.RemoveGameObject(activeObject);
		}
		isCompleted = true;
		// Clearing isActive stops Update from polling checkpoints and the time limit, and
		// MissionController reads isCompleted on its next Update.
		isActive = false;
		Debug.Log("Ad is shown here and objective complete");
		GameObject advertPlugin = GameObject.Find("AdvertPlugin");
		((AdMobUIManager)advertPlugin.GetComponent(typeof(AdMobUIManager))).displayAd = true;
	}

	public virtual void completeGame()
	{
		GameComplete.completedTheGame = true;
	}

	public virtual void Main()
	{
	}
}
