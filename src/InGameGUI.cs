/*
 * Draws the in-game HUD and overlay screens for a driving level with Unity's immediate-mode GUI,
 * and turns the on-screen touch arrows into throttle and steering values on the player's
 * PlayerControls. Other code drives it through public methods such as ShowStartMessage,
 * ErrorMessage, CheckpointReached, ObjectiveCompleted and LevelCompleted, which set show flags,
 * timers and pauseGame. Update copies pauseGame into GlobalVariables and clears banners whose
 * timers have passed, and OnGUI reads the flags on each GUI pass to choose what to draw. Awake
 * creates the AudioSources those methods play, and Start finds the vehicle components HudGUI
 * writes to. Buttons switch or reload scenes through LoadLevel, which also brings up the loading
 * screen.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Truck License/Interface/In Game GUI")]
public class InGameGUI : MonoBehaviour {

private AsyncOperation loader;
/// <summary>
/// Set by LoadLevel; once true, OnGUI draws only the loading screen for as long as this component
/// keeps running.
/// </summary>
private bool loadingLevel;

private GameObject minimap;
/// <summary>
/// Set through SetActiveObjective; when it has a time limit, HudGUI counts down to its timer value.
/// </summary>
private Objective activeObjective;

public PlayerControls controls;
public GameObject vehicle;
public Vehicle vehicleScript;

private int currentSpeed;
private string currentGear;

/// <summary>
/// These four flags are cleared and recomputed from the touches on every HudGUI pass, and they pick
/// the pressed or normal arrow textures.
/// </summary>
private bool accelerating;
private bool breaking;
private bool turningLeft;
private bool turningRight;
//define GUI skins
public GUISkin newSkin;

public Texture2D logoTexture;
public Texture2D loadingTexture;
public Texture2D FOGlogo;
public Texture2D speedometerTexture;
public Texture2D needleTexture;
public Texture2D objDisplay;
public Texture2D menuBackgroundShort;
public Texture2D menuBackgroundMedium;
public Texture2D menuBackgroundTall;
public Texture2D minimapTexture;
public Texture2D gamePausedTexture;
public Texture2D objCompleteTexture;
public Texture2D missionCompleteTexture;
public Texture2D objFailedTexture;
public Texture2D newObjectiveTexture;
public Texture2D checkpointReachedTexture;
public Texture2D arrowLeft;
public Texture2D arrowRight;
public Texture2D arrowUp;
public Texture2D arrowDown;
public Texture2D arrowUpPressed;
public Texture2D arrowDownPressed;
public Texture2D arrowLeftPressed;
public Texture2D arrowRightPressed;

public Texture2D progressBarFull;
public Texture2D progressBarText;
public Texture2D stopVehicleTexture;
public Texture2D timeRemainingTexture;
public Texture2D gameCompletedTexture;

public float objCompleteDuration = 4;

private float objCompleteTimer;
public float nextObjDuration = 5;
private string nextObjectiveText;
private float nextObjTimer;
private int objGUIStartPos = -512;
private int objGUIEndPos;
/// <summary>
/// Horizontal offset shared by ObjectiveGUI and NextObjectiveGUI when they place the objective
/// panels.
/// </summary>
private int objGUICurrentPos;
/// <summary>
/// Starts at -1, so the OnGUI test against Time.fixedTime stays false until MessageGUI's Continue
/// sets it objGUIEaseTime ahead; while that moment is still in the future, an objective panel is
/// drawn even with both objective flags off.
/// </summary>
private float objGUIPositionTimer = -1;
private float objGUIEaseTime = 0.25f;
public float checkpointReachedDuration = 4;
private float checkpointReachedTimer;

/// <summary>
/// Fraction of the 512 px bar that is filled; ShowProgressBar resets it to 0.
/// </summary>
private float progressBarValue;
/// <summary>
/// The pause state the screens ask for; Update applies it to GlobalVariables whenever the two
/// differ.
/// </summary>
private bool pauseGame;
private bool showUI = true;
private bool showMenu;
private bool showError;
private bool showLevelCompleted;
private bool showMessage;
private bool showObjComplete;
public bool showObjective;
public bool showNextObjective;
private bool showCheckpointReached;

private bool showProgressBar;
private bool showStopVehicle;
private bool showGameCompleted;

private string messageHeader = string.Empty;
private string messageBody = string.Empty;
private string errorMessage = string.Empty;
private string objectiveText = string.Empty;

public string errorMessageFail = "You've failed the lesson!";
public string errorMessageCrash = "You've caused an accident!";
public string errorMessageOffRoad = "You drove off the road!";
public string errorMessageTrailerLost = "You've lost your cargo!";
public string errorMessageMotoringOffence = "You broke the Highway Code!";
public string errorMessageBuoy = "You've hit a cone!";
public string errorMessageTimeout = "You've ran out of time!";

public AudioClip clickSound;
public AudioClip checkpointSound;
public AudioClip objCompletedSound;
public AudioClip objFailedSound;

public AudioSource clickAS;
private AudioSource checkpointAS;
private AudioSource objCompletedAS;
private AudioSource objFailedAS;

/// <summary>
/// Ratios of the current screen size to the 800x600 layout; at 1600x1200 both are 2, so a 170 px
/// layout button is drawn 340 px wide.
/// </summary>
public float widthScalar = 1;
public float heightScalar = 1;
public float correctWidth = 800;
public float correctHeight = 600;
[System.NonSerialized]
public static int loadedCorrectSize = 0;

public virtual void Awake () {
	Screen.SetResolution(800,600, true, 30);
	widthScalar = Screen.width/correctWidth;
	heightScalar = Screen.height/correctHeight;
	Debug.Log("WidthS" + widthScalar);
	Debug.Log("HeightS" + heightScalar);
	// Cleared here and set again on the first OnGUI pass, so the flag shows whether this GUI has
	// drawn yet.
	GlobalVariables.SetGUIActive(false);

	// Each AudioSource is created only when its clip is assigned; it never loops, never plays on
	// its own, and has doppler level 0 so vehicle motion doesn't bend the pitch.
	if(clickSound)
	{
		clickAS = gameObject.AddComponent<AudioSource>();
		clickAS.loop = false;
		clickAS.playOnAwake = false;
		clickAS.clip = clickSound;
		clickAS.dopplerLevel = 0;
	}

	if(checkpointSound)
	{
		checkpointAS = gameObject.AddComponent<AudioSource>();
		checkpointAS.loop = false;
		checkpointAS.playOnAwake = false;
		checkpointAS.clip = checkpointSound;
		checkpointAS.dopplerLevel = 0;
	}

	if(objCompletedSound)
	{
		objCompletedAS = gameObject.AddComponent<AudioSource>();
		objCompletedAS.loop = false;
		objCompletedAS.playOnAwake = false;
		objCompletedAS.clip = objCompletedSound;
		objCompletedAS.dopplerLevel = 0;
	}

	if(objFailedSound)
	{
		objFailedAS = gameObject.AddComponent<AudioSource>();
		objFailedAS.loop = false;
		objFailedAS.playOnAwake = false;
		objFailedAS.clip = objFailedSound;
		objFailedAS.dopplerLevel = 0;
	}

	// GameObject.Find only returns an active object with that exact name, otherwise null.
	minimap = GameObject.Find("Camera_Minimap");
}

public virtual void Start () {
	// Falls back to the object tagged Player when none is assigned in the inspector; that object
	// must carry both Vehicle and PlayerControls, because HudGUI writes to controls on every pass.
	if(!vehicle)
		vehicle = GameObject.FindGameObjectWithTag ("Player");

	vehicleScript = (Vehicle)vehicle.transform.GetComponent (typeof(Vehicle));
	controls = (PlayerControls)vehicle.transform.GetComponent (typeof(PlayerControls));
}

public virtual void Update () {
	// The screens set pauseGame; time stops or runs on when it changes.
	if (pauseGame != GlobalVariables.IsPaused())
		GlobalVariables.PauseGame(pauseGame);

	// The banners go once their timers have passed.
	if (showNextObjective && nextObjTimer < Time.fixedTime)
		showNextObjective = false;
	if (showObjComplete && objCompleteTimer < Time.fixedTime)
		showObjComplete = false;
	if (showCheckpointReached && checkpointReachedTimer < Time.fixedTime)
		showCheckpointReached = false;
}

public virtual void OnApplicationFocus (bool focus) {
}

public virtual void OnGUI ()
{
	if(!GlobalVariables.IsGUIActive())
		GlobalVariables.SetGUIActive(true);

	GUI.skin = newSkin;

	// Precedence runs loading screen, then error screen, then level-completed screen, and only
	// then the normal HUD and its overlays.
	if (loadingLevel)
	{
		// Top-left corner that centres loadingTexture; e.g. an 800 px screen and a 256 px texture
		// give 400 - 128 = 272.
		int width = Screen.width / 2 - loadingTexture.width / 2;
		int height = Screen.height / 2 - loadingTexture.height / 2;

		GUI.BeginGroup (new Rect (0, 0, Screen.width, Screen.height));
		GUI.Box (new Rect (0, 0, Screen.width, Screen.height), string.Empty);
		//added "*widthScalar/widthScalar" to each of the textures and it seems to fix the size, with the +350 and +80
		GUI.DrawTexture (new Rect (Screen.width / 2 - logoTexture.width*widthScalar/widthScalar+350, 80, logoTexture.width*widthScalar / 2, logoTexture.height*heightScalar / 2), logoTexture, ScaleMode.StretchToFill, true);
		// Multiplying and then dividing by widthScalar leaves the drawn width at the texture's
		// pixel width, while the height is scaled and halved.
		GUI.DrawTexture (new Rect (width, height, loadingTexture.width*widthScalar/widthScalar, loadingTexture.height*heightScalar / 2), loadingTexture, ScaleMode.StretchToFill, true);
		// Placed in 800x600 layout units and scaled to the screen, so at scalars of 1 it sits at
		// (300, 350) in a 170x50 box.
		GUI.DrawTexture (new Rect (300*widthScalar, 350*heightScalar, widthScalar*170, heightScalar*50), FOGlogo, ScaleMode.ScaleToFit, true);
		GUI.EndGroup ();
	}
	else if (showError) {
		ErrorGUI ();
	}
	else if (showLevelCompleted) {
		LevelCompletedGUI ();
	}
	else
	{
		if (showUI) {
			HudGUI ();
		}

		// The menu stays hidden while a message box is open, so the start message and the pause
		// menu never draw on top of each other.
		if (showMenu && !showError && !showLevelCompleted && !showMessage) {
			MenuGUI ();
		}

		// If showObjective is set, the plain objective panel is shown in place of the
		// next-objective banner.
		if (showObjective || showNextObjective || objGUIPositionTimer > Time.fixedTime) {
			if (showObjective) {
				ObjectiveGUI ();
			}
			else {
				NextObjectiveGUI ();
			}
		}

		if (showMessage) {
			MessageGUI ();
		}

		// Transient banners, the progress bar and the stop prompt are hidden while the pause menu
		// is open.
		if (!showMenu && showCheckpointReached) {
			CheckpointReachedGUI ();
		}

		if (!showMenu && showObjComplete) {
			ObjCompleteGUI ();
		}

		if (!showMenu && showProgressBar) {
			ProgressBarGUI ();
		}

		if (!showMenu && showStopVehicle) {
			StopVehicleGUI ();
		}

		if (showGameCompleted) {
			GameCompletedGUI ();
		}
	}
}

private void HudGUI () {
	// The minimap frame hugs the left edge 9% down the screen and is stretched 2.2x wide and 1.55x
	// tall beyond its scaled size.
	GUI.DrawTexture (new Rect (0*Screen.width, 0.09f*Screen.height, minimapTexture.width*widthScalar*2.2f, minimapTexture.height*heightScalar*1.55f), minimapTexture);

	// Opening the menu sets pauseGame, which Update hands to GlobalVariables on the next frame.
	if (GUI.Button (new Rect (Screen.width - widthScalar * 170, heightScalar * 85, widthScalar * 170, heightScalar * 55), "MENU"))
	{
		clickAS.Play();
		showMenu = true;
		pauseGame = true;
	}

	// The same rects serve for touch hit-testing and for drawing, so each touch area matches the
	// arrow drawn there: position comes from screen fractions, size from the scaled texture.
	Rect upRect = new Rect(0.85f*Screen.width, 0.55f*Screen.height, arrowUp.width*widthScalar/2.5f, arrowUp.height*heightScalar/2.5f);
	Rect downRect = new Rect(0.85f*Screen.width, 0.72f*Screen.height, arrowDown.width*widthScalar/2.5f, arrowDown.height*heightScalar/2.5f);
	Rect leftRect = new Rect(0*Screen.width, 0.68f*Screen.height, arrowLeft.width*widthScalar/2, arrowLeft.height*heightScalar/2);
	Rect rightRect = new Rect(0.18f*Screen.width, 0.68f*Screen.height, arrowRight.width*widthScalar/2, arrowRight.height*heightScalar/2);
	accelerating = false;
	breaking = false;
	turningLeft = false;
	turningRight = false;
	// Each touch presses at most one arrow, checked in the order up, down, left, right, so
	// accelerating and steering at once takes two fingers.
	for (int t = 0; t < Input.touchCount; t++)
	{
		Vector2 pos = Input.touches[t].position;
		// Touch positions count y up from the bottom of the screen while GUI rects count down from
		// the top, so y is flipped before the Contains tests.
		pos.y = Screen.height - pos.y;

		if(upRect.Contains(pos))
			accelerating = true;
		else if(downRect.Contains(pos))
			breaking = true;
		else if(leftRect.Contains(pos))
			turningLeft = true;
		else if(rightRect.Contains(pos))
			turningRight = true;
	}
	GUI.DrawTexture(upRect, accelerating ? arrowUpPressed : arrowUp, ScaleMode.StretchToFill, true);
	GUI.DrawTexture(downRect, breaking ? arrowDownPressed : arrowDown, ScaleMode.StretchToFill, true);
	GUI.DrawTexture(leftRect, turningLeft ? arrowLeftPressed : arrowLeft, ScaleMode.StretchToFill, true);
	GUI.DrawTexture(rightRect, turningRight ? arrowRightPressed : arrowRight, ScaleMode.StretchToFill, true);

	// Throttle climbs 0.01 per GUI pass up to 1 and falls to at least -0.55 while down is held,
	// snapping to 0 on release; from 0 it takes 100 passes to reach full, so the ramp speed
	// follows how many OnGUI passes run.
	if(accelerating) {
		controls.throttle += 0.01f;
		if(controls.throttle > 1.0f)
			controls.throttle = 1.0f;
	} else if(breaking) {
		controls.throttle -= 0.01f;
		if(controls.throttle < -0.55f)
			controls.throttle = -0.55f;
	} else
		controls.throttle = 0;

	// Steering moves 0.1 per pass and is capped at 0.75 either way: seven passes give 0.7, and the
	// eighth would give 0.8 and is clamped to 0.75.
	if(turningLeft) {
		controls.steer -= 0.1f;
		if(controls.steer < -0.75f)
			controls.steer = -0.75f;
	} else if(turningRight) {
		controls.steer += 0.1f;
		if(controls.steer > 0.75f)
			controls.steer = 0.75f;
	} else
		controls.steer = 0;

	if (activeObjective && activeObjective.hasTimeLimit) {
		// Whole seconds left, truncated; e.g. 125.7 s left gives 125, which is 2 min 5 s and shows
		// as "02:05".
		int remainingSeconds = (int)(activeObjective.timer - Time.fixedTime);
		int remainingMinutes = remainingSeconds / 60;
		int remainingOnlySeconds = remainingSeconds % 60;
		string mins = null; string secs = null;
		if (remainingMinutes < 10)
			mins = "0" + remainingMinutes; else mins = ""+remainingMinutes;
		if (remainingOnlySeconds < 10)
			secs = "0" + remainingOnlySeconds; else secs = ""+remainingOnlySeconds;

		// The countdown panel is pinned to the right edge with its top at mid-screen, drawn at the
		// texture's pixel size, and uses skin custom style 8.
		GUI.BeginGroup(new Rect (Screen.width - timeRemainingTexture.width, Screen.height/2, timeRemainingTexture.width, timeRemainingTexture.height));
		GUI.DrawTexture (new Rect (0, 0, timeRemainingTexture.width, timeRemainingTexture.height), timeRemainingTexture);
		GUI.Label (new Rect (0, 0, timeRemainingTexture.width, timeRemainingTexture.height/2+16), new GUIContent(mins + ":" + secs), GUI.skin.customStyles [8]);
		GUI.EndGroup();
	}
}

private void ErrorGUI () {

	// Writes -1 to the "Mission" key for the current mission on every pass while the error screen
	// is shown.
	PlayerPrefs.SetInt("Mission" + GlobalVariables.GetCurrentMission(), -1);

	// Here width is the height of the centred background band; the layout area inside it is inset
	// 16 px at top and bottom.
	int width = 128;

	GUI.DrawTexture (new Rect (Screen.width / 2 - objFailedTexture.width / 2, 96, objFailedTexture.width, objFailedTexture.height), objFailedTexture, ScaleMode.StretchToFill, true);
	GUI.DrawTexture (new Rect (0, Screen.height / 2 - width / 2, Screen.width, width), menuBackgroundMedium, ScaleMode.StretchToFill, true);

	GUILayout.BeginArea (new Rect (0, Screen.height / 2 - width / 2+16, Screen.width, width-32));
	GUILayout.Label(errorMessage, GUI.skin.customStyles[0]);
	GUILayout.BeginVertical ();
	GUILayout.FlexibleSpace ();
	GUILayout.BeginHorizontal ();
	GUILayout.FlexibleSpace ();
	// Space retries too, reloading the scene that is loaded now.
	if (GUILayout.Button (new GUIContent ("Retry Level"), GUILayout.Width (190), GUILayout.Height (60)) || showError && Input.GetKeyDown (KeyCode.Space))
	{
		clickAS.Play();
		LoadLevel (Application.loadedLevel);
	}
	if (GUILayout.Button (new GUIContent ("Main Menu"), GUILayout.Width (190), GUILayout.Height (60)))
	{
		clickAS.Play();
		// Every Main Menu button in this class loads scene index 1.
		LoadLevel (1);
	}
	GUILayout.FlexibleSpace ();
	GUILayout.EndHorizontal ();
	GUILayout.EndVertical ();
	GUILayout.EndArea ();
}

private void LevelCompletedGUI () {

	int width = 128;

	GUI.DrawTexture (new Rect (Screen.width / 2 - missionCompleteTexture.width / 2, 96, missionCompleteTexture.width, missionCompleteTexture.height), missionCompleteTexture, ScaleMode.StretchToFill, true);
	GUI.DrawTexture (new Rect (0, Screen.height / 2 - width / 2, Screen.width, width), menuBackgroundMedium, ScaleMode.StretchToFill, true);
	GUILayout.BeginArea (new Rect (0, Screen.height / 2 - width / 2, Screen.width, width));
	GUILayout.BeginHorizontal ();
	GUILayout.FlexibleSpace ();
	GUILayout.BeginVertical ();
	GUILayout.FlexibleSpace ();
	// With every mission done, Continue swaps to the game-completed screen and resets all
	// missions; otherwise Next objective appears only while the current mission is not the last
	// index of missionStatus.
	if (GlobalVariables.AllMissionsCompleted())
	{
		if(GUILayout.Button (new GUIContent ("Continue"), GUILayout.Width (widthScalar*190), GUILayout.Height (heightScalar*48)) || showLevelCompleted && Input.GetKeyDown (KeyCode.Space))
		{
			showGameCompleted = true;
			showLevelCompleted = false;
			GlobalVariables.ResetAllMissions ();
		}
	}
	else
	{
		if (GlobalVariables.GetCurrentMission () < GlobalVariables.missionStatus.Length-1)
		{
			if (GUILayout.Button (new GUIContent ("Next objective"), GUILayout.Width (widthScalar*190), GUILayout.Height (heightScalar*48)) || showLevelCompleted && Input.GetKeyDown (KeyCode.Space))
			{
				clickAS.Play();
				showLevelCompleted = false;
				// After mission 7 the sequence jumps straight to 14; any other mission n moves to
				// n+1, e.g. 3 becomes 4 and missionLevelID[4] is loaded.
				if(GlobalVariables.GetCurrentMission() == 7)
					GlobalVariables.SetCurrentMission(14);
				else
					GlobalVariables.SetCurrentMission(GlobalVariables.GetCurrentMission()+1);
				LoadLevel (GlobalVariables.missionLevelID[GlobalVariables.GetCurrentMission()]);
			}
		}
	}
	if(GUILayout.Button (new GUIContent ("Main menu"), GUILayout.Width (widthScalar*190), GUILayout.Height (heightScalar*48)))
	{
		clickAS.Play();
		LoadLevel (1);
	}
	GUILayout.FlexibleSpace ();
	GUILayout.EndVertical ();
	GUILayout.FlexibleSpace ();
	GUILayout.EndHorizontal ();
	GUILayout.EndArea ();
}

private void MenuGUI () {
	// The menu band is 192 layout pixels tall, e.g. 288 px when heightScalar is 1.5.
	int menuHeight = (int)(192*heightScalar);
	// Unlike the rest of the HUD, this title is divided by the scalars, so at widthScalar 2 a 512
	// px wide texture draws 256 px wide.
	GUI.DrawTexture (new Rect (Screen.width / 2 - gamePausedTexture.width/widthScalar / 2, 64, gamePausedTexture.width/widthScalar, gamePausedTexture.height/heightScalar), gamePausedTexture, ScaleMode.StretchToFill, true);
	GUI.DrawTexture (new Rect (0, Screen.height / 2 - menuHeight / 2, Screen.width, menuHeight), menuBackgroundMedium, ScaleMode.StretchToFill, true);
	GUILayout.BeginArea (new Rect (0, Screen.height / 2 - menuHeight / 2, Screen.width, menuHeight));
	GUILayout.BeginHorizontal ();
	GUILayout.FlexibleSpace ();
	GUILayout.BeginVertical ();
	GUILayout.FlexibleSpace ();
	// Space also resumes; pauseGame is cleared and Update unpauses.
	if (GUILayout.Button (new GUIContent ("BACK TO GAME"), GUILayout.Width (widthScalar*225), GUILayout.Height (heightScalar*55)) || showMenu && Input.GetKeyDown (KeyCode.Space))
	{
		showMenu = false;
		pauseGame = false;
		clickAS.Play();
	}
	if (GUILayout.Button (new GUIContent ("RESTART LEVEL"), GUILayout.Width (widthScalar*225), GUILayout.Height (heightScalar*55)))
	{
		clickAS.Play();
		LoadLevel (Application.loadedLevel);
		Debug.Log("LoadedCorrectSize");
		Debug.Log("widthScalarR" + widthScalar);
		Debug.Log("heightScalarR" + heightScalar);
	}
	if (GUILayout.Button (new GUIContent ("MAIN MENU"), GUILayout.Width (widthScalar*225), GUILayout.Height (heightScalar*55)))
	{
		clickAS.Play();
		LoadLevel (1);
	}
	GUILayout.FlexibleSpace ();
	GUILayout.EndVertical ();
	GUILayout.FlexibleSpace ();
	GUILayout.EndHorizontal ();
	GUILayout.EndArea ();
}

private void MessageGUI () {
	int height = 0;
	int width = 620;
	Texture2D bg = null;
	// Both text heights are measured at the 620 px label width; with 96 px added for the button
	// and padding, a total under 256 picks the 256 px medium background and anything larger the
	// 512 px tall one, e.g. 30 + 100 + 96 = 226 stays medium.
	int h1 = (int)GUI.skin.customStyles [6].CalcHeight (new GUIContent (messageHeader), width);
	int h2 = (int)GUI.skin.customStyles [7].CalcHeight (new GUIContent (messageBody), width);
	int d = h1 + h2 + 96;

	if (d < 256) {
		bg = menuBackgroundMedium;
		height = 256;
	} else {
		bg = menuBackgroundTall;
		height = 512;
	}

	GUI.DrawTexture (new Rect (0, Screen.height / 2 - height / 2, Screen.width, height), bg, ScaleMode.StretchToFill, true);

	GUILayout.BeginArea (new Rect (0, Screen.height / 2 - height / 2+16, Screen.width, height-32));
	GUILayout.BeginHorizontal ();
	GUILayout.Label (new GUIContent (messageHeader), GUI.skin.customStyles [6]);
	GUILayout.EndHorizontal ();
	GUILayout.BeginHorizontal ();
	GUILayout.FlexibleSpace ();
	GUILayout.Label (new GUIContent (messageBody), GUI.skin.customStyles [7], GUILayout.Width (width));
	GUILayout.FlexibleSpace ();
	GUILayout.EndHorizontal ();
	GUILayout.BeginVertical ();
	GUILayout.FlexibleSpace ();
	GUILayout.BeginHorizontal ();
	GUILayout.FlexibleSpace ();
	// Continue closes the box, unpauses and starts the next-objective banner; at fixedTime 10 the
	// ease timer ends at 10.25 and, with nextObjDuration 5, Update hides the banner after 15.
	if(GUILayout.Button (new GUIContent ("Continue"), GUILayout.Width (190), GUILayout.Height (62)) || showMessage && Input.GetKeyDown (KeyCode.Space))
	{
		messageBody = string.Empty;
		showMessage = false;
		pauseGame = false;
		clickAS.Play();
		showNextObjective = true;
		objGUIPositionTimer = Time.fixedTime + objGUIEaseTime;
		nextObjTimer = Time.fixedTime + nextObjDuration;
	}
	GUILayout.FlexibleSpace ();
	GUILayout.EndHorizontal ();
	GUILayout.EndVertical ();
	GUILayout.EndArea ();
}

private void ObjCompleteGUI () {
	GUI.BeginGroup(new Rect(Screen.width/2-objCompleteTexture.width/2, 100, objCompleteTexture.width, objCompleteTexture.height));

	// Alpha is the seconds left on the timer. Above 1 it draws fully opaque, and over the last
	// second it fades, e.g. 0.5 s left gives half alpha. GUI.color is restored after the
	// texture, so overlays drawn after this keep their own alpha.
	Color previous = GUI.color;
	if(objCompleteTimer > Time.fixedTime - 1)
	{
		float alpha = objCompleteTimer - Time.fixedTime;
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
	}

	GUI.DrawTexture(new Rect(0, 0, objCompleteTexture.width, objCompleteTexture.height), objCompleteTexture, ScaleMode.StretchToFill, true);
	GUI.color = previous;
	GUI.EndGroup();
}

private void NextObjectiveGUI () {
	// The x position and the y of 80 are scaled but the texture keeps its pixel size; the text
	// wraps to 66% of the texture width in skin custom style 2, offset 76 px to the right.
	GUI.DrawTexture(new Rect(objGUICurrentPos*widthScalar, 80*heightScalar, newObjectiveTexture.width, newObjectiveTexture.height), newObjectiveTexture, ScaleMode.StretchToFill, true);
	GUILayout.BeginArea (new Rect (objGUICurrentPos+76, objGUICurrentPos+125*heightScalar, newObjectiveTexture.width, newObjectiveTexture.width));
	GUILayout.Label(new GUIContent(objectiveText), GUI.skin.customStyles[2], GUILayout.Width(newObjectiveTexture.width*0.66f));
	GUILayout.EndArea();
}

private void ObjectiveGUI () {
	GUI.DrawTexture(new Rect(objGUICurrentPos, 90, objDisplay.width, objDisplay.height), objDisplay, ScaleMode.StretchToFill, true);
	// The label area's y also adds objGUICurrentPos, so the text moves down as well as across when
	// that offset changes.
	GUILayout.BeginArea (new Rect (objGUICurrentPos+76, objGUICurrentPos+105, objDisplay.width, objDisplay.width));
	GUILayout.Label(new GUIContent(objectiveText), GUI.skin.customStyles[2], GUILayout.Width(objDisplay.width*0.66f));
	GUILayout.EndArea();
}

private void CheckpointReachedGUI () {
	GUI.BeginGroup(new Rect(Screen.width/2-checkpointReachedTexture.width/2, 100, checkpointReachedTexture.width, checkpointReachedTexture.height));

	Color previous = GUI.color;
	// Same fade as ObjCompleteGUI: fully opaque until the last second of checkpointReachedTimer,
	// then alpha equals the seconds left.
	if(checkpointReachedTimer > Time.fixedTime - 1)
	{
		float alpha = checkpointReachedTimer - Time.fixedTime;
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
	}

	GUI.DrawTexture(new Rect(0, 0, checkpointReachedTexture.width, checkpointReachedTexture.height), checkpointReachedTexture, ScaleMode.StretchToFill, true);
	GUI.color = previous;
	GUI.EndGroup();
}

private void ProgressBarGUI () {
	int width = 512;
	int height = 64;

	// A 512x64 group centred and raised 100 px: the caption texture fills the top half, the box
	// and the fill the bottom half.
	GUI.BeginGroup(new Rect(Screen.width/2 - width/2, Screen.height/2 - height/2 - 100, width, height));
	GUI.DrawTexture(new Rect(width/2 - progressBarText.width/2, 0, progressBarText.width, progressBarText.height), progressBarText);
	GUI.Box(new Rect(0, height/2, width, height/2), string.Empty);
	// The fill starts 2 px in and is 512 * value - 2 wide, so a value of 0.5 gives 254 px.
	GUI.DrawTexture(new Rect(2, height/2, width*progressBarValue-2, progressBarFull.height), progressBarFull);
	GUI.EndGroup();
}

private void StopVehicleGUI () {
	// Uses the same 100 px lift as the progress bar, so both prompts sit at the same spot.
	GUI.DrawTexture(new Rect(Screen.width/2 - stopVehicleTexture.width/2, Screen.height/2 - stopVehicleTexture.height/2 - 100, stopVehicleTexture.width, stopVehicleTexture.height), stopVehicleTexture);
}

private void GameCompletedGUI () {
	GUI.DrawTexture(new Rect(Screen.width/2 - gameCompletedTexture.width/2, 0, gameCompletedTexture.width, gameCompletedTexture.height), gameCompletedTexture);
	int width = 256;
	int height = 48;
	GUI.BeginGroup(new Rect(Screen.width/2 - width/2, Screen.height - 64, width, height));
	// The 250 px button is centred in the 256 px group by starting at 128 - 125 = 3.
	if(GUI.Button(new Rect(width/2 - 125, 0, 250, 48), "Back to Main Menu"))
	{
		clickAS.Play();
		LoadLevel(1);
	}
	GUI.EndGroup();
}

/// <summary>
/// Pauses the game and opens the message box; its Continue button later starts the next-objective
/// banner.
/// </summary>
public virtual void ShowStartMessage (string header, string message) {
	pauseGame = true;
	showMessage = true;
	messageHeader = header;
	messageBody = message;
}

public virtual void ErrorMessage (int type) {
	// The first error wins; later calls return at once while the error screen is up.
	if (showError)
		return;

	// Any code not matched below falls back to the general fail text.
	if (type == GlobalVariables.ERROR_MESSAGE_FAIL) errorMessage = errorMessageFail;
	else if (type == GlobalVariables.ERROR_MESSAGE_CRASH) errorMessage = errorMessageCrash;
	else if (type == GlobalVariables.ERROR_MESSAGE_OFFROAD) errorMessage = errorMessageOffRoad;
	else if (type == GlobalVariables.ERROR_MESSAGE_TRAILER_LOST) errorMessage = errorMessageTrailerLost;
	else if (type == GlobalVariables.ERROR_MESSAGE_OFFENCE) errorMessage = errorMessageMotoringOffence;
	else if (type == GlobalVariables.ERROR_MESSAGE_BUOY) errorMessage = errorMessageBuoy;
	else if (type == GlobalVariables.ERROR_MESSAGE_TIMEOUT) errorMessage = errorMessageTimeout;
	else errorMessage = errorMessageFail;

	// If the chosen text was set to empty in the inspector, that error is silent: no sound, no
	// pause and no recorded failure.
	if(errorMessage.Length == 0)
		return;

	objFailedAS.Play();

	pauseGame = true;
	showError = true;

	// Records the failure in GlobalVariables against the current mission.
	GlobalVariables.MissionFailed (GlobalVariables.GetCurrentMission ());
}

public virtual void SetObjectiveText (string text) {
	objectiveText = text;
}

public virtual void CheckpointReached () {
	showCheckpointReached = true;
	// The banner lasts checkpointReachedDuration seconds of Time.fixedTime before Update clears
	// it.
	checkpointReachedTimer = Time.fixedTime + checkpointReachedDuration;
	checkpointAS.Play();
}

public virtual void ObjectiveCompleted (string nextObjText) {
	objCompletedAS.Play();
	showObjComplete = true;
	// With the default of 4 the banner shows for four seconds and fades over the last one.
	objCompleteTimer = Time.fixedTime + objCompleteDuration;
}
//public method called when player completes (success) level player is on
public virtual void LevelCompleted () {
	// The level-completed screen takes precedence over the HUD in OnGUI, and pauseGame stops play
	// until a button is pressed.
	objCompletedAS.Play();
	pauseGame = true;
	showLevelCompleted = true;
}

public virtual void LoadLevel (int levelID) {
	// The flag is set before the load call, so any GUI passes that still run show the loading
	// screen.
	loadingLevel = true;
	Application.LoadLevel (levelID);
}

public virtual void ShowProgressBar(bool show){

	// Showing or hiding the bar always starts it again from empty.
	showProgressBar = show;
	progressBarValue = 0;
}

public virtual void UpdateProgressBar(float val){
	// Expected as a fraction from 0 to 1, because the fill is drawn 512 * val wide.
	progressBarValue = val;
}

public virtual void ShowStopVehicle(bool show){
	showStopVehicle = show;
}

public virtual void SetActiveObjective(Objective o){
	// Passing null removes the countdown from the HUD.
	activeObjective = o;
}

}
