using UnityEngine;

[AddComponentMenu("Truck License/Gamelogic/Global Variables")]

public class GlobalVariables : MonoBehaviour {

	public static GameObject currentVehicle;			//Reference to the player's vehicle

	public static LevelController levelController;		//Reference to the level controller object
	public static MissionController currentMission;	//Reference to the current mission's controller object
	public static VehicleManager vehicleManager;		//Reference to the vehicle manager object
	public static PedestrianManager pedestrianManager;	//Reference to the pedestrian manager object

	/// <summary>
	/// These are static fields, so they are shared by every instance and keep their values across
	/// scene loads.
	/// </summary>
	public static bool gamePaused;					//Determines if game is paused
	public static bool guiActive;					//Determines if game is in GUI mode

	//CONSTANTS
	public static int LEVEL_STATUS_NONE = 0;
	public static int LEVEL_STATUS_FAILED = 1;
	public static int LEVEL_STATUS_COMPLETED = 2;

	public static int ERROR_MESSAGE_CRASH = 1;
	public static int ERROR_MESSAGE_OFFROAD = 2;
	public static int ERROR_MESSAGE_TRAILER_LOST = 3;
	public static int ERROR_MESSAGE_OFFENCE = 4;
	public static int ERROR_MESSAGE_BUOY = 5;
	public static int ERROR_MESSAGE_CHASE_PASSED_BY = 6;
	public static int ERROR_MESSAGE_CHASE_STOPPED = 7;
	public static int ERROR_MESSAGE_TIMEOUT = 8;
	public static int ERROR_MESSAGE_FAIL = 0;

	public static int MINIMAP_ICON_RED = 1;
	public static int MINIMAP_ICON_FLAG = 2;
	public static int MINIMAP_ICON_GREEN = 0;

	/// <summary>
	/// Nine slots: index 0 is unused and missions are 1 to 8.
	/// </summary>
	public static int[] missionStatus = new int[9];	//Status of each mission ( LEVEL_STATUS_ )
	public static int currentMissionID;				//ID of the current mission being played

	/// <summary>
	/// This table is indexed by mission ID, so 16 entries cover IDs 0 to 15, including 14.
	/// </summary>
	public static int[] missionLevelID = new int[] {1,2,2,2, 2,3,3,3, 4,4,4,4, 5,5,3, 6};		//ID of the Level ScriptableObject that mission IDs are tied to

	public void Start () {
		int i;
		for(i=1; i<= 8; i++){
			// Saved values are 1 for completed and -1 for failed; any other value leaves the slot
			// as NONE.
			int value = PlayerPrefs.GetInt("Mission" + i, 0);

			if(value == 1){	//if completed
				MissionCompleted(i);
			} else if(value == -1){ //if failed
				MissionFailed(i);
			}
		}

		// Only the first instance loads scene 1; the flag is static, so later instances skip it.
		if(!created){
			created = true;

			Application.LoadLevel(1);
		}
	}

	private static bool created = false;

	public void Awake () {
	   	Screen.SetResolution(800, 600, true, 30);

		// The object persists across loads, so a second copy appears each time its scene is
		// reloaded.
		DontDestroyOnLoad(transform.gameObject);
	}

	//Mark a mission as failed
	public static void MissionFailed(int missionID){
		// missionID must be 0..8, or the array index throws.
		missionStatus[missionID] = LEVEL_STATUS_FAILED;
	}

	//Mark a mission as completed
	public static void MissionCompleted(int missionID){
		missionStatus[missionID] = LEVEL_STATUS_COMPLETED;
	}

	//Method to check if a mission has been completed
	public static bool IsMissionCompleted(int missionID){
		if(missionStatus[missionID] == LEVEL_STATUS_COMPLETED){
			return true;
		}
		else{
			return false;
		}
	}

	//Method to get the current mission ID
	public static int GetCurrentMission(){
		return currentMissionID;
	}

	//Method to set the current mission ID 
	public static void SetCurrentMission(int missionID){
		currentMissionID = missionID;
	}

	//Method to get the status of one mission
	public static int GetMissionStatus(int missionID){
		return missionStatus[missionID];
	}

	//Method for pausing the game
	public static void PauseGame(bool pause){
		gamePaused = pause;

		if(gamePaused){
			Time.timeScale = 0.0f;
		}
		else{
			Time.timeScale = 1.0f;
		}
	}

	//Method to check if game is paused
	public static bool IsPaused(){
		return gamePaused;
	}

	//Method to check if game is in GUI mode
	public static bool IsGUIActive(){
		return guiActive;
	}

	//Method to set the game GUI mode & audio state
	public static bool SetGUIActive(bool b){
		guiActive = b;

		// GUI mode unpauses and unmutes the audio listener, and non-GUI mode pauses and mutes it.
		if(guiActive){
			//unmute audio
			AudioListener.pause = false;
			AudioListener.volume = 1.0f;
		}else{
			//mute audio
			AudioListener.pause = true;
			AudioListener.volume = 0.0f;
		}

		// Always returns false, whatever the argument.
		return false;
	}

	//Method to set the level controller object
	public static void SetLevelController(LevelController lc){
		levelController = lc;
	}

	//Method to get the level controller object
	public static LevelController GetLevelController(){
		return levelController;
	}

	//Method to set the mission controller object
	public static void SetMissionController(MissionController mc){
		currentMission = mc;
	}

	//Method to get the mission controller object
	public static MissionController GetMissionController(){
		return currentMission;
	}

	//Method to set the vehicle manager object
	public static void SetVehicleManager(VehicleManager vm){
		vehicleManager = vm;
	}

	//Method to get the vehicle manager object
	public static VehicleManager GetVehicleManager(){
		return vehicleManager;
	}

	//Method to set the Pedestrian manager object
	public static void SetPedestrianManager(PedestrianManager pm){
		pedestrianManager = pm;
	}

	//Method to get the Pedestrian manager object
	public static PedestrianManager GetPedestrianManager(){
		return pedestrianManager;
	}

	public static bool AllMissionsCompleted(){

		bool allCompleted = true;

		// Index 0 is skipped, so this is true only when missions 1 to 8 are all completed.
		for(int i = 1; i <= missionStatus.Length-1; i++){
			if(missionStatus[i] != LEVEL_STATUS_COMPLETED){
				allCompleted = false;
			}
		}

		return allCompleted;
	}

	public static void ResetAllMissions(){

		// This only clears the in-memory state; the saved PlayerPrefs values are reloaded on the
		// next Start.
		for(int k = 0; k < missionStatus.Length; k++){
			missionStatus[k] = LEVEL_STATUS_NONE;
		}
	}
}
