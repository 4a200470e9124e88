/*
 * Draws the in-game driving HUD with Unity's immediate-mode GUI and turns touches on four
 * on-screen arrows into throttle and steering values on the player's PlayerControls. Other scripts
 * drive it through the public methods, which set show flags, texts and absolute Time.fixedTime
 * deadlines. OnGUI reads those each GUI pass to pick which panels to draw. Start has to find the
 * vehicle and its PlayerControls before InGameGUI runs, because the arrow handling writes through
 * that reference. Every scene change goes through LoadLevel, which also makes OnGUI show only a
 * full-screen loading screen.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Truck License/Interface/In Game GUI")]
public class InGameHud : MonoBehaviour
{
	/// <summary>
	/// Assigned to GUI.skin on every OnGUI call; customStyles indexes 0, 2, 6, 7 and 8 are read
	/// below, so the skin needs at least nine custom styles.
	/// </summary>
	public GUISkin 	newSkin;

	public Texture2D logoTexture;
	public Texture2D loadingTexture;
    public Texture2D speedometerTexture;
	public Texture2D needleTexture;
	public Texture2D objDisplay;
	public Texture2D menuBackgroundShort;
	public Texture2D menuBackgroundMedium;
	public Texture2D menuBackgroundTall;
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
	
	public float objCompleteDuration = 4.0f;
	float objCompleteTimer;

	public float nextObjDuration = 5.0f;
	string nextObjectiveText;
	float nextObjTimer;

	int objGUIStartPos = -512;
	int objGUIEndPos;
	int objGUICurrentPos;
	/// <summary>
	/// Absolute fixedTime until which OnGUI keeps the objective-panel branch open even with both
	/// objective flags false; the start value of -1 keeps that test false until the message's
	/// Continue button arms it.
	/// </summary>
	float objGUIPositionTimer = -1.0f;
	float objGUIEaseTime = 0.25f;
	
	public float checkpointReachedDuration = 4.0f;
	float checkpointReachedTimer;
	
	/// <summary>
	/// Fraction of the bar to fill, multiplied by the 512 px bar width: 0.5 draws a fill 256 - 2 =
	/// 254 px wide starting at x = 2.
	/// </summary>
	float progressBarValue;

	/// <summary>
	/// Panel flags read by OnGUI; while showError or showLevelCompleted is set, that screen
	/// replaces the rest of the HUD.
	/// </summary>
	bool pauseGame;
	bool showUI = true;
	bool showMenu;
	bool showError;
	bool showLevelCompleted;
	bool showMessage;
	bool showObjComplete;
	public bool showObjective;
	public bool showNextObjective;
	bool showCheckpointReached;
	bool showProgressBar;
	bool showStopVehicle;
	bool showGameCompleted;

	private AsyncOperation loader;
	/// <summary>
	/// Set by LoadLevel; from then on OnGUI draws only the loading screen and returns early.
	/// </summary>
	private bool loadingLevel;

	GameObject minimap;
	Objective activeObjective;

	string messageHeader = "";
	string messageBody = "";

	string errorMessage = "";
	/// <summary>
	/// ErrorMessage picks one of these by GlobalVariables error code, falling back to
	/// errorMessageFail for an unknown code; setting a text to empty in the Inspector makes that
	/// failure show nothing.
	/// </summary>
	public string errorMessageFail = "You've failed the lesson!";
	public string errorMessageCrash = "You've caused an accident!";
	public string errorMessageOffRoad = "You drove off the road!";
	public string errorMessageTrailerLost = "You've lost your cargo!";
	public string errorMessageMotoringOffence = "You broke the Highway Code!";
	public string errorMessageBuoy = "You've hit a cone!";
	public string errorMessageTimeout = "You've ran out of time!";
	
	string objectiveText = "";

	public PlayerControls controls;
	public GameObject vehicle;
	public Vehicle vehicleScript;

    public AudioClip clickSound;
    /// <summary>
    /// Each AudioSource is added in Awake only if its clip is assigned.
    /// </summary>
    AudioSource clickAS;

    public AudioClip checkpointSound;
    AudioSource checkpointAS;

    public AudioClip objCompletedSound;
    AudioSource objCompletedAS;

    public AudioClip objFailedSound;
    AudioSource objFailedAS;

	int currentSpeed;
	string currentGear;

	/// <summary>
	/// Recomputed from the touches on every InGameGUI pass, so a flag stays true only while a
	/// finger is on its arrow.
	/// </summary>
	bool accelerating;
	bool breaking;
	bool turningLeft;
	bool turningRight;

    /// <summary>
    /// Static, so the count survives scene loads: Awake reloads the current scene while it is below
    /// 2, so the first two Awake calls each reload and later ones do not.
    /// </summary>
    public static int loadedCorrectSize = 0;
    /// <summary>
    /// Ratios of the screen to the 800x600 reference layout, set in Awake; on 1600x1200 both are 2,
    /// so a button sized widthScalar * 170 draws 340 wide.
    /// </summary>
    public float widthScalar = 1;
    public float heightScalar = 1;
    public float correctWidth = 800;
    public float correctHeight = 600;

	void Awake()
	{
        Debug.Log("Before ++" + loadedCorrectSize);
       
        if (loadedCorrectSize < 2)
        {
            LoadLevel(Application.loadedLevel);
            loadedCorrectSize++;
        }
        Debug.Log("After ++" + loadedCorrectSize);
        widthScalar = Screen.width/correctWidth;
        heightScalar = Screen.height/correctHeight;
        // Stays false until the first OnGUI call sets it back to true.
        GlobalVariables.SetGUIActive(false);

		if(clickSound)
		{
			// Every source is set non-looping, not played on awake and with no Doppler shift, so
			// it only sounds when Play is called.
			clickAS = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			clickAS.loop = false;
			clickAS.playOnAwake = false;
			clickAS.clip = clickSound;
			clickAS.dopplerLevel = 0;
		}
		if(checkpointSound)
		{
			checkpointAS = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			checkpointAS.loop = false;
			checkpointAS.playOnAwake = false;
			checkpointAS.clip = checkpointSound;
			checkpointAS.dopplerLevel = 0;
		}
		if(objCompletedSound)
		{
			objCompletedAS = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			objCompletedAS.loop = false;
			objCompletedAS.playOnAwake = false;
			objCompletedAS.clip = objCompletedSound;
			objCompletedAS.dopplerLevel = 0;
		}
		if(objFailedSound)
		{
			objFailedAS = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			objFailedAS.loop = false;
			objFailedAS.playOnAwake = false;
			objFailedAS.clip = objFailedSound;
			objFailedAS.dopplerLevel = 0;
		}

		minimap = GameObject.Find("Camera_Minimap");
	}

	void Start ()
	{
		// Falls back to the object tagged Player when no vehicle was set in the Inspector; the
		// Vehicle and PlayerControls lookups below both read from this object.
		if(!vehicle) vehicle = GameObject.FindGameObjectWithTag("Player");
		
		vehicleScript	= (Vehicle)	 vehicle.transform.GetComponent(typeof(Vehicle));
		controls		= (PlayerControls) vehicle.transform.GetComponent(typeof(PlayerControls)); 
	}

	void OnApplicationFocus(bool focus)
	{
	}

	void OnGUI()
	{
		if(!GlobalVariables.IsGUIActive())
			GlobalVariables.SetGUIActive(true);

		GUI.skin = newSkin;

		// The logo width term multiplies and divides by widthScalar, so x = Screen.width/2 - logo
		// width + 350: a 512 px logo on a 1024 px screen starts at 350 and draws scaled to half
		// size. The loading texture keeps its own width but a scaled half height.
		if(loadingLevel)
		{
			int loadingPositionX = Screen.width/2 - loadingTexture.width/2;
			int loadingPositionY = Screen.height/2 - loadingTexture.height/2;

			GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
				GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
				GUI.DrawTexture(new Rect(Screen.width/2- ((logoTexture.width*widthScalar)/widthScalar)+350,80,((logoTexture.width*widthScalar)/2),((logoTexture.height*heightScalar)/2)), logoTexture, ScaleMode.StretchToFill, true, 0);
				GUI.DrawTexture(new Rect(loadingPositionX,loadingPositionY,((loadingTexture.width*widthScalar)/widthScalar),((loadingTexture.height*heightScalar)/2)), loadingTexture, ScaleMode.StretchToFill, true, 0);
			GUI.EndGroup();

			return;
		}

		// The error screen wins over level completed if both are set; while either is up no HUD,
		// menu or objective panel is drawn.
		if(showError)				ErrorGUI();
		else if(showLevelCompleted)	LevelCompletedGUI();
		else
		{
			if(showUI)	InGameGUI();
			// The pause menu stays hidden while the start message is on screen.
			if(showMenu && !showError && !showLevelCompleted && !showMessage)	MenuGUI();
			// With showObjective set the objective panel draws; otherwise the new-objective panel
			// draws, including while only the ease timer keeps this branch open.
			if(showObjective || showNextObjective || (objGUIPositionTimer > Time.fixedTime))
				if(showObjective)	ObjectiveGUI();
				else				NextObjectiveGUI();
			if(showMessage)				MessageGUI();
			// These overlays are skipped while the pause menu is open, but their fixedTime
			// deadlines keep running.
			if(!showMenu && showCheckpointReached)	CheckpointReachedGUI();
			if(!showMenu && showObjComplete)		ObjCompleteGUI();
			if(!showMenu && showProgressBar)		ProgressBarGUI();
			if(!showMenu && showStopVehicle)		StopVehicleGUI();
			if(showGameCompleted)		GameCompletedGUI();
		}
	}

	void InGameGUI()
	{
        // Opening the menu does not stop this method, since OnGUI still calls it, so the arrows
        // stay live under the pause panel.
        if (GUI.Button(new Rect(Screen.width - widthScalar * 170,  (heightScalar * 85), widthScalar * 170, heightScalar * 55), "MENU"))
		{	
			clickAS.Play();
            showMenu = true;
            pauseGame = true;
		}
		int minimapWidth = Screen.width * 100/1920;
		int minimapHeight = Screen.height * 100/1080;

		// Accelerate and brake sit at 85 % of the width, the turn arrows along the bottom left; a
		// 256 px up arrow at widthScalar 1 is 256 / 2.5 = 102.4 px wide.
		Rect arrowUpRect = new Rect(0.85f * Screen.width,0.65f  * Screen.height, arrowUp.width * widthScalar/2.5f, arrowUp.height * heightScalar/2.5f);
		Rect arrowDownRect = new Rect(0.85f * Screen.width, 0.85f * Screen.height, arrowDown.width * widthScalar/2.5f, arrowDown.height * heightScalar/2.5f);
		Rect arrowLeftRect = new Rect(0 * Screen.width, 0.8f  * Screen.height, arrowLeft.width * widthScalar/2, arrowLeft.height * heightScalar/2);
		Rect arrowRightRect = new Rect(0.18f * Screen.width,0.8f  * Screen.height, arrowRight.width * widthScalar/2, arrowRight.height * heightScalar/2);
		
		accelerating 	= false;
		breaking	 	= false;
		turningLeft		= false;
		turningRight 	= false;
		
		for(int i=0; i<Input.touchCount; i++)
		{
			Vector2 point = Input.touches[i].position;
			// Touch positions count y from the bottom of the screen and GUI rects from the top, so
			// y is flipped before the hit test.
			point.y = Screen.height - point.y;
			
			// Each touch sets at most one flag, tested in the order up, down, left, right, so
			// accelerating and steering need two fingers.
			if(arrowUpRect.Contains(point))			 	accelerating 	= true;
			else if(arrowDownRect.Contains(point))		breaking 		= true;
			else if(arrowLeftRect.Contains(point))		turningLeft 	= true;
			else if(arrowRightRect.Contains(point))		turningRight 	= true;
		}
		GUI.DrawTexture(arrowUpRect,	(!accelerating 	? arrowUp 		: arrowUpPressed), 		ScaleMode.StretchToFill, true, 0);
		GUI.DrawTexture(arrowDownRect,	(!breaking 		? arrowDown 	: arrowDownPressed), 	ScaleMode.StretchToFill, true, 0);
		GUI.DrawTexture(arrowLeftRect,	(!turningLeft 	? arrowLeft 	: arrowLeftPressed), 	ScaleMode.StretchToFill, true, 0);
		GUI.DrawTexture(arrowRightRect,	(!turningRight 	? arrowRight 	: arrowRightPressed), 	ScaleMode.StretchToFill, true, 0);

		// The ramp is per OnGUI call, which Unity may make several times a frame, not per second:
		// from 0, full throttle takes 100 calls. Braking goes down to -0.55, and releasing both
		// arrows snaps the throttle to 0.
		if(accelerating)
		{
			controls.throttle += 0.01f;
			if(controls.throttle > 1.0f) controls.throttle = 1.0f;
		}
		else if(breaking)
		{
			controls.throttle -= 0.01f;
			if(controls.throttle < -0.55f) controls.throttle = -0.55f;
		}
		else controls.throttle = 0;
		
		// Steering moves 0.1 per call and is clamped to ±0.75, so from centre full lock takes 8
		// calls (0.8 clamped to 0.75); with neither arrow held it snaps back to 0.
		if(turningLeft)
		{
			controls.steer -= 0.1f;
			if(controls.steer < -0.75f) controls.steer = -0.75f;
		}
		else if(turningRight)
		{
			controls.steer += 0.1f;
			if(controls.steer > 0.75f) controls.steer = 0.75f;
		}
		else controls.steer = 0;

		float speedNeedleWidth = -202;
		float speedNeedleHeight = 23;
		float speedNeedlePivotX = Screen.width - (speedometerTexture.width-35);
		float speedNeedlePivotY = Screen.height - (speedometerTexture.height-35);
		
		// activeObjective.timer is an absolute fixedTime deadline; 125.9 s left truncates to 125,
		// giving minutes 2 and seconds 5, shown as 02:05.
		if(activeObjective && activeObjective.hasTimeLimit)
		{
			int timeInSeconds = (int)(activeObjective.timer - Time.fixedTime);
			int minutes = (int)(timeInSeconds / 60);
			int seconds = (int)(timeInSeconds % 60);
			string minutesString = null;
			string secondsString = null;

			if(minutes < 10) minutesString = "0"+minutes;
			else minutesString = 		 ""+minutes;
			
			if(seconds < 10) secondsString = "0"+seconds;
			else secondsString = 		     ""+seconds;

			// The panel hangs from the right edge at mid height; the label is half the texture
			// height plus 16 tall, so the time sits in its upper part.
			GUI.BeginGroup(new Rect( 	Screen.width - timeRemainingTexture.width, 
										Screen.height/2, 
										timeRemainingTexture.width, 
										timeRemainingTexture.height));
				GUI.DrawTexture( 	new Rect(	0,0,timeRemainingTexture.width, timeRemainingTexture.height), 
									 		timeRemainingTexture);
				GUI.Label( 	new Rect(	0,0,timeRemainingTexture.width,timeRemainingTexture.height/2+16),
											new GUIContent(minutesString + ":" + secondsString),
											GUI.skin.customStyles[8]);
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Unlike the scaled menus, this screen uses fixed pixel sizes. Retry reloads the current scene
	/// and Main Menu loads scene index 1.
	/// </summary>
	void ErrorGUI()
	{
		int bkgHeight = 128;

		// PositionX, PositionY, SizeX, SizeY
		GUI.DrawTexture( 	new Rect(	Screen.width/2 - (objFailedTexture.width/2), 96, objFailedTexture.width, objFailedTexture.height), 
							objFailedTexture, ScaleMode.StretchToFill, true, 0);
		GUI.DrawTexture( 	new Rect(	0, Screen.height/2 - (bkgHeight/2), Screen.width, bkgHeight), 
							menuBackgroundMedium, ScaleMode.StretchToFill, true, 0);
		GUILayout.BeginArea(new Rect(0,	Screen.height/2 - (bkgHeight/2) + 16, Screen.width, bkgHeight - 32));
			GUILayout.Label(errorMessage, GUI.skin.customStyles[0]);
			GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					// showError is always true whenever OnGUI calls this method, so Space acts as
					// Retry.
					if(GUILayout.Button(new GUIContent("Retry Level"), GUILayout.Width(190), GUILayout.Height(60)) || (showError && Input.GetKeyDown(KeyCode.Space)))
					{
						clickAS.Play();
						LoadLevel(Application.loadedLevel);
					}
					if(GUILayout.Button(new GUIContent("Main Menu"), GUILayout.Width(190), GUILayout.Height(60)))
					{
						clickAS.Play();
						LoadLevel(1);
					}
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// When all missions are complete, Continue switches to the game-completed screen and resets
	/// mission progress. Otherwise Next objective appears only below the last mission index; with 5
	/// missions, index 4 gets only the Main menu button.
	/// </summary>
	void LevelCompletedGUI()
	{
		int bkgHeight = 128;

		// PositionX, PositionY, SizeX, SizeY
		GUI.DrawTexture( 	new Rect(	Screen.width/2 - (missionCompleteTexture.width/2), 96, missionCompleteTexture.width, missionCompleteTexture.height), 
							missionCompleteTexture, ScaleMode.StretchToFill, true, 0);
		GUI.DrawTexture( 	new Rect(	0, Screen.height/2 - (bkgHeight/2), Screen.width, bkgHeight), 
							menuBackgroundMedium, ScaleMode.StretchToFill, true, 0);
		GUILayout.BeginArea(new Rect(	0, Screen.height/2 - (bkgHeight/2), Screen.width, bkgHeight));
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					if(GlobalVariables.AllMissionsCompleted())
					{
						if(GUILayout.Button(new GUIContent("Continue"), GUILayout.Width(widthScalar*170), GUILayout.Height(heightScalar*42)) || (showLevelCompleted && Input.GetKeyDown(KeyCode.Space)))
						{
							showGameCompleted = true;
							showLevelCompleted = false;
							GlobalVariables.ResetAllMissions();
						}
					}
					else
					{
						if(GlobalVariables.GetCurrentMission() < GlobalVariables.missionStatus.Length-1)
							if(GUILayout.Button(new GUIContent("Next objective"), GUILayout.Width(widthScalar*170), GUILayout.Height(heightScalar*42)) || (showLevelCompleted && Input.GetKeyDown(KeyCode.Space)))
							{
								clickAS.Play();
								showLevelCompleted = false;
								// The index is advanced before it is read back to pick the scene,
								// so from mission 2 this loads missionLevelID[3].
								GlobalVariables.SetCurrentMission(GlobalVariables.GetCurrentMission()+1);
								LoadLevel(GlobalVariables.missionLevelID[GlobalVariables.GetCurrentMission()]);
							}
					}

					if(GUILayout.Button(new GUIContent("Main menu"), GUILayout.Width(widthScalar*170), GUILayout.Height(heightScalar*42)))
					{
						clickAS.Play();
						LoadLevel(1);
					}
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	void MenuGUI()
	{
		// The title texture below is divided, not multiplied, by the scalars, so at 1600x1200 it
		// draws at half its texture size.
		int bkgHeight = (int)(192 * heightScalar);

		// PositionX, PositionY, SizeX, SizeY
		GUI.DrawTexture( 	new Rect(	Screen.width/2 - ((gamePausedTexture.width/widthScalar)/2), 64, gamePausedTexture.width/widthScalar, gamePausedTexture.height/heightScalar), 
							gamePausedTexture, ScaleMode.StretchToFill, true, 0);
		GUI.DrawTexture( 	new Rect(	0, Screen.height/2 - (bkgHeight/2), Screen.width, bkgHeight), 
							menuBackgroundMedium, ScaleMode.StretchToFill, true, 0);
		GUILayout.BeginArea(new Rect(	0, Screen.height/2 - (bkgHeight/2), Screen.width, bkgHeight));
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					// Space also resumes; this is the only path in the shown code that clears
					// showMenu.
					if(GUILayout.Button(new GUIContent("BACK TO GAME"), GUILayout.Width(widthScalar * 180), GUILayout.Height(heightScalar * 62)) || (showMenu && Input.GetKeyDown(KeyCode.Space)))
					{
						showMenu = false;
						pauseGame = false;
						clickAS.Play();
					}
					if(GUILayout.Button(new GUIContent("RESTART LEVEL"), GUILayout.Width(widthScalar * 180), GUILayout.Height(heightScalar * 62)))
					{
						clickAS.Play();
						LoadLevel(Application.loadedLevel);
					}
					if(GUILayout.Button(new GUIContent("MAIN MENU"), GUILayout.Width(widthScalar * 180), GUILayout.Height(heightScalar * 62)))
					{
						clickAS.Play();
						LoadLevel(1);
					}
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	void MessageGUI()
	{
		int bkgHeight = 0;
		int bodyWidth = 620;
		Texture2D bkg = null;

		// Header and body are measured at the 620 px body width with custom styles 6 and 7, plus a
		// fixed 96: 40 + 100 + 96 = 236 picks the 256 px medium background, and 300 picks the 512
		// px tall one.
		int headerHeight = (int)GUI.skin.customStyles[6].CalcHeight(new GUIContent(messageHeader), bodyWidth);
		int bodyHeight = (int)GUI.skin.customStyles[7].CalcHeight(new GUIContent(messageBody), bodyWidth);
		int totalSize = headerHeight + bodyHeight + 96;
		if(totalSize < 256)
		{
			bkg = menuBackgroundMedium;
			bkgHeight = 256;
		}
		else
		{
			bkg = menuBackgroundTall;
			bkgHeight = 512;
		}
	
		GUI.DrawTexture( 	new Rect(	0, Screen.height/2 - (bkgHeight/2), Screen.width, bkgHeight), 
							bkg, ScaleMode.StretchToFill, true, 0);
		GUILayout.BeginArea(new Rect(	0, Screen.height/2 - (bkgHeight/2) + 16, Screen.width, bkgHeight - 32));
			GUILayout.BeginHorizontal();
				GUILayout.Label(new GUIContent(messageHeader), GUI.skin.customStyles[6]);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(new GUIContent(messageBody), GUI.skin.customStyles[7], GUILayout.Width(bodyWidth));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					if(GUILayout.Button(new GUIContent("Continue"), GUILayout.Width(190), GUILayout.Height(62)) || (showMessage && Input.GetKeyDown(KeyCode.Space)))
					{
						// Closing the message arms the objective slide-in: showNextObjective goes
						// on, the ease deadline is objGUIEaseTime ahead, and the next-objective
						// deadline is nextObjDuration ahead.
						messageBody = "";
						showMessage = false;
						pauseGame = false;
						clickAS.Play();
						showNextObjective = true;
						objGUIPositionTimer = Time.fixedTime + objGUIEaseTime;
						nextObjTimer = Time.fixedTime + nextObjDuration;
					}
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	/// <summary>
	/// objCompleteTimer is the deadline set by ObjectiveCompleted, fixedTime plus
	/// objCompleteDuration.
	/// </summary>
	void ObjCompleteGUI()
	{
		// PositionX, PositionY, SizeX, SizeY
		GUI.BeginGroup(new Rect( Screen.width/2 - (objCompleteTexture.width/2), 100, objCompleteTexture.width, objCompleteTexture.height));
			// Alpha equals the seconds left on the timer, so the panel fades over the last second.
			// With a 4 s duration, alpha reaches 1 at 3 s and 0 at 4 s. GUI.color is restored
			// after the texture, so what is drawn after this keeps its own alpha.
			Color previous = GUI.color;
			if(objCompleteTimer > Time.fixedTime - 1)
			{
				float newAlpha = objCompleteTimer - Time.fixedTime;
				Color guiColor = GUI.color; 
				guiColor.a = newAlpha;
				GUI.color = guiColor;
			}
			GUI.DrawTexture( 	new 		Rect(	0,0, objCompleteTexture.width, objCompleteTexture.height), 
					 			objCompleteTexture);
			GUI.color = previous;
		GUI.EndGroup();
	}

	void NextObjectiveGUI()
	{
		GUI.DrawTexture( 	new Rect((objGUICurrentPos*widthScalar),	(80*heightScalar), newObjectiveTexture.width,newObjectiveTexture.height),
							newObjectiveTexture, ScaleMode.StretchToFill, true, 0);
		GUILayout.BeginArea(new Rect(	objGUICurrentPos + 76,
										(objGUICurrentPos + 125*heightScalar),
										newObjectiveTexture.width,
										newObjectiveTexture.width));
		// Text wraps at two thirds of the texture width using custom style 2, the same style
		// ObjectiveGUI uses.
		GUILayout.Label(new GUIContent(objectiveText), GUI.skin.customStyles[2], GUILayout.Width(newObjectiveTexture.width*0.66f));
		GUILayout.EndArea();
	}

	void ObjectiveGUI()
	{
		// Both objective panels take their x from objGUICurrentPos, the same offset
		// NextObjectiveGUI uses.
		GUI.DrawTexture( 	new Rect(	(float)objGUICurrentPos, 90, objDisplay.width, objDisplay.height),
							objDisplay, ScaleMode.StretchToFill, true, 0);
		GUILayout.BeginArea(new Rect(	objGUICurrentPos + 76,
										objGUICurrentPos + 105,
										objDisplay.width,
										objDisplay.width));
		GUILayout.Label(new GUIContent(objectiveText), GUI.skin.customStyles[2], GUILayout.Width(objDisplay.width*0.66f));
		GUILayout.EndArea();
	}

	void CheckpointReachedGUI()
	{
		// PositionX, PositionY, SizeX, SizeY
		GUI.BeginGroup(new Rect( Screen.width/2 - (checkpointReachedTexture.width/2), 100, checkpointReachedTexture.width, checkpointReachedTexture.height));
			// Same fade and colour restore as ObjCompleteGUI, timed by the deadline that
			// CheckpointReached sets.
			Color previous = GUI.color;
			if(checkpointReachedTimer > Time.fixedTime - 1)
			{
				float newAlpha = checkpointReachedTimer - Time.fixedTime;
				Color guiColor = GUI.color; 
				guiColor.a = newAlpha;
				GUI.color = guiColor;
			}
			GUI.DrawTexture( 	new 		Rect(	0,0, checkpointReachedTexture.width, checkpointReachedTexture.height), 
					 			checkpointReachedTexture);
			GUI.color = previous;
		GUI.EndGroup();
	}

	void ProgressBarGUI()
	{	
		int barWidth = 512;
		int barHeight = 64;

		// PositionX, PositionY, SizeX, SizeY
		GUI.BeginGroup(new Rect(	Screen.width/2 - barWidth/2, 
									Screen.height/2 - barHeight/2 - 100, 
									barWidth, 
									barHeight));
			GUI.DrawTexture( 	new Rect(	barWidth/2 - progressBarText.width/2,0, progressBarText.width, progressBarText.height), 
					 			progressBarText);
			GUI.Box(new Rect(	0,barHeight/2,barWidth,barHeight/2), string.Empty);
			GUI.DrawTexture(new Rect(	2,barHeight/2,(barWidth*progressBarValue)-2,progressBarFull.height), progressBarFull);
		GUI.EndGroup();
	}

	void StopVehicleGUI()
	{
		// Centred 100 px above mid-screen, and shown while ShowStopVehicle(true) is in effect
		// outside the pause menu.
		GUI.DrawTexture( 	new 		Rect(	Screen.width/2 - (stopVehicleTexture.width/2),
												Screen.height/2 - (stopVehicleTexture.height/2) - 100, 
												stopVehicleTexture.width, stopVehicleTexture.height), 
				 			stopVehicleTexture);
	}

	void GameCompletedGUI()
	{
		GUI.DrawTexture( 	new 		Rect(	Screen.width/2 - (gameCompletedTexture.width/2),
												0, 
												gameCompletedTexture.width, gameCompletedTexture.height), 
				 			gameCompletedTexture);
		int width = 256;
		int height = 48;
		GUI.BeginGroup(new Rect(	Screen.width/2 - width/2,Screen.height - 64, width, height));
			// The 250 px button is centred in the 256 px group: width/2 - 125 = 3.
			if(GUI.Button(new Rect(width/2 - 125,0,250,48), "Back to Main Menu"))
			{
				clickAS.Play();
				LoadLevel(1);
			}
		GUI.EndGroup();
	}

	public void ShowStartMessage (string header, string message)
	{
		// showMessage also keeps the pause menu hidden until the message's Continue button clears
		// it.
		pauseGame = true;
        showMessage = true;
		messageHeader = header;
		messageBody = message;
	}

	public void ErrorMessage(int type)
	{
		// Repeated failures while the error screen is up are ignored, so only the first failure's
		// text is kept and it is reported to GlobalVariables once.
		if(showError) return;

		if(type == GlobalVariables.ERROR_MESSAGE_FAIL)					errorMessage = errorMessageFail;
		else if(type == GlobalVariables.ERROR_MESSAGE_CRASH)			errorMessage = errorMessageCrash;
		else if(type == GlobalVariables.ERROR_MESSAGE_OFFROAD)			errorMessage = errorMessageOffRoad;
		else if(type == GlobalVariables.ERROR_MESSAGE_TRAILER_LOST)		errorMessage = errorMessageTrailerLost;
		else if(type == GlobalVariables.ERROR_MESSAGE_OFFENCE)			errorMessage = errorMessageMotoringOffence;
		else if(type == GlobalVariables.ERROR_MESSAGE_BUOY)				errorMessage = errorMessageBuoy;
		else if(type == GlobalVariables.ERROR_MESSAGE_TIMEOUT)			errorMessage = errorMessageTimeout;
		else															errorMessage = errorMessageFail;
		
		// An empty configured text cancels the failure entirely: no sound, no screen and nothing
		// recorded.
		if(errorMessage.Length == 0) return;

		objFailedAS.Play();
		pauseGame = true;
		showError = true;
		GlobalVariables.MissionFailed(GlobalVariables.GetCurrentMission());
	}

	public void SetObjectiveText(string text)
	{
		objectiveText = text;
	}

	public void CheckpointReached()
	{
		showCheckpointReached = true;
		// Calling again while the panel is showing restarts its fade from the full duration.
		checkpointReachedTimer = Time.fixedTime + checkpointReachedDuration;
		checkpointAS.Play();
	}

	public void ObjectiveCompleted(string nextObjText)
	{
		objCompletedAS.Play();
		showObjComplete = true;
		objCompleteTimer = Time.fixedTime + objCompleteDuration;
	}

	public void LevelCompleted()
	{
		objCompletedAS.Play();
		pauseGame = true;
		// This screen then takes over OnGUI until a button loads another scene or Continue opens
		// the game-completed screen.
		showLevelCompleted = true;
	}

	public void LoadLevel(int levelID)
	{
		// Set before the call so that any GUI passes left before the scene switch draw the loading
		// screen.
		loadingLevel = true;
		Application.LoadLevel(levelID);
	}

	public void ShowProgressBar(bool show)
	{
		showProgressBar = show;
		// Both showing and hiding reset the fill to 0, so UpdateProgressBar must follow to show
		// progress.
		progressBarValue = 0;
	}
	
	public void UpdateProgressBar(float val)
	{
		// Multiplies the 512 px bar width with no clamp: 1 fills the bar, and larger values draw
		// past it.
		progressBarValue = val;
	}

	public void ShowStopVehicle(bool show)
	{
		showStopVehicle = show;
	}

	public void SetActiveObjective (Objective o)
	{
		// Only the countdown in InGameGUI reads this; null hides the countdown.
		activeObjective = o;
	}
}
