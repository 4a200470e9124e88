/*
 * Draws the main menu, level selection, info and credits screens with the immediate-mode GUI,
 * choosing which one to draw from menuID on every OnGUI pass. Buttons change menuID to switch
 * screens, or store a mission ID in GlobalVariables and then call LoadLevel, which makes OnGUI
 * show a loading screen in place of the menu. Mission progress from GlobalVariables decides which
 * objective clicks take effect and which button style each objective uses. A full-screen fade
 * texture is drawn over the menu, and its alpha is driven by FadeIn, FadeOut and the fade step in
 * OnGUI.
 */
using UnityEngine;

[AddComponentMenu("Truck License/Interface/Main Menu GUI")]

public class Main_Menu : MonoBehaviour {

	public GUISkin newSkin;
	/// <summary>
	/// 0 main menu, 1 level selection, 2 info screen with links, 3 credits; 4 draws no menu, and
	/// any other value falls back to the main menu.
	/// </summary>
	public int menuID;
	public Texture2D logoTexture;
	public Texture2D menuBackgroundShort;
	public Texture2D menuBackgroundTall;
	public Texture2D loadingTexture;

	public AudioClip clickSound;
 		
	private AudioSource clickAS;

	public Texture2D MeldaFen;

	public Texture2D fadeOutTexture;   
	public float fadeSpeed = 0.15f;
    
	/// <summary>
	/// Passed to GUI.depth before the fade texture is drawn.
	/// </summary>
	private int drawDepth = -1000;
	/// <summary>
	/// Opacity of the fade overlay, kept within 0 to 1; it starts fully opaque, so the menu first
	/// appears from black.
	/// </summary>
	private float alpha = 1.0f;
	private int fadeDir = -1;
	private bool fading = false;
    
	private bool loadingLevel = false;

	public static AsyncOperation loader;

	public float widthScalar = 1.0f;
	public float heightScalar = 1.0f;
	public float correctWidth = 800;
	public float correctHeight = 600;

	/// <summary>
	/// Static, so the count survives scene loads and new instances of this component.
	/// </summary>
	public static int doubleLoad = 0;

	public void Awake ()
	{    
	   	Screen.SetResolution(800, 600, true, 30);

		// Screen.width is an int and correctWidth a float, so this is float division; for example,
		// 1280 / 800 gives 1.6.
		widthScalar = Screen.width/correctWidth;	
		heightScalar = Screen.height/correctHeight;

		// much hacky
		if(doubleLoad<2){
			LoadLevel(1);
			doubleLoad++;
		}
		

		Debug.Log("widthS" + widthScalar);
		Debug.Log("heightS" + heightScalar);
	}

	public void Start ()
	{
		// Restores full volume, since GlobalVariables.SetGUIActive(false) sets it to 0.
		AudioListener.volume = 1;
		// The click AudioSource is created only when a clip is assigned.
		if(clickSound)
		{
			clickAS = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			clickAS.loop = false;
			clickAS.playOnAwake = false;
			clickAS.clip = clickSound;
			// Doppler is turned off so the click pitch does not shift with listener movement.
			clickAS.dopplerLevel = 0.0f;
		}

		// Undoes a pause left by GlobalVariables.PauseGame, which sets the time scale to 0.
		Time.timeScale = 1.0f;

		FadeIn();
	}

	public void Update ()
	{
	}

	//main menu logic 
	public void MainMenu ()
	{
		int menuHeight = 80;

		// The strip is 80 px tall with its top 120 px above the bottom edge, so it leaves a 40 px
		// gap below it.
		GUI.DrawTexture(new Rect(0.0f,Screen.height - (menuHeight * 1.5f),Screen.width,menuHeight), menuBackgroundShort, ScaleMode.StretchToFill, true);

		GUILayout.BeginArea(new Rect(0.0f,Screen.height - (menuHeight * 1.5f),Screen.width,menuHeight));

		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		if(GUILayout.Button(new GUIContent("Play game"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 55)))
		{
			clickAS.Play();
			menuID = 1;
		}

		if(GUILayout.Button(new GUIContent("Bluepeak Media"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 55)))
		{
			clickAS.Play();
			menuID = 2;
		}

		if(GUILayout.Button(new GUIContent("Credits"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 55)))
		{
			clickAS.Play();
			menuID = 3;
		}

		// Drawn inside BeginArea, so (5,6) is relative to the strip and not to the screen.
		GUI.DrawTexture(new Rect(5,6,widthScalar * 170, heightScalar * 50), MeldaFen, ScaleMode.ScaleToFit, true);

		GUILayout.FlexibleSpace();	

		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();

		GUILayout.EndArea();
	}

	public void LevelSelection () 
	{
		int menuHeight = 416;
		int titleHeight = 36;
		
		int standardButtonWidth = 145;
		int standardButtonHeight = 55;

		// The background top is 452 px above the screen bottom. The layout area starts 16 px lower
		// and is 29 px shorter than the background.
		GUI.DrawTexture(new Rect(0.0f,Screen.height - (menuHeight + titleHeight),Screen.width,menuHeight), menuBackgroundTall, ScaleMode.StretchToFill, true);
		GUILayout.BeginArea(new Rect(0.0f,Screen.height - (menuHeight + titleHeight) + 16,Screen.width,menuHeight - 29));

		GUILayout.BeginHorizontal();

		GUILayout.Label("Select Objective");
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();

		GUILayout.Label("You Must Complete The Previous Objective Before You Can Move On To The Next");
		GUILayout.EndHorizontal();

		GUILayout.BeginVertical();

		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		// A button's height is heightScalar * 55 minus 10; at a scalar of 1.6 that is 78.
		if(GUILayout.Button(new GUIContent("Objective 1"),GetLevelButtonStyle(1), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)))
		{
			clickAS.Play();
			GlobalVariables.SetCurrentMission(1);
			LoadLevel(2);
		}

		// The non-short-circuit & means the button is drawn every pass, but a click counts only
		// once mission 1 is completed; the same rule chains each later objective to the one before
		// it.
		if(GUILayout.Button(new GUIContent("Objective 2"),GetLevelButtonStyle(2), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)) & GlobalVariables.IsMissionCompleted(1))
		{
			clickAS.Play();
			GlobalVariables.SetCurrentMission(2);
			LoadLevel(2);
		}

		if(GUILayout.Button(new GUIContent("Objective 3"),GetLevelButtonStyle(3), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)) & GlobalVariables.IsMissionCompleted(2))
		{
			clickAS.Play();
			GlobalVariables.SetCurrentMission(3);
			LoadLevel(2);
		}

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		if(GUILayout.Button(new GUIContent("Objective 4"),GetLevelButtonStyle(4), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)) & GlobalVariables.IsMissionCompleted(3))
		{
			clickAS.Play();
			GlobalVariables.SetCurrentMission(4);
			LoadLevel(2);
		}


		if(GUILayout.Button(new GUIContent("Objective 5"),GetLevelButtonStyle(5), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)) & GlobalVariables.IsMissionCompleted(4))
		{
			clickAS.Play();
			GlobalVariables.SetCurrentMission(5);
			// Objectives 5 to 8 load scene 3, while objectives 1 to 4 load scene 2.
			LoadLevel(3);
		}

		if(GUILayout.Button(new GUIContent("Objective 6"),GetLevelButtonStyle(6), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)) & GlobalVariables.IsMissionCompleted(5))
		{
			clickAS.Play();
			GlobalVariables.SetCurrentMission(6);
			LoadLevel(3);
		}

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		if(GUILayout.Button(new GUIContent("Objective 7"),GetLevelButtonStyle(7), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)) & GlobalVariables.IsMissionCompleted(6))
		{
			clickAS.Play();
			GlobalVariables.SetCurrentMission(7);
			LoadLevel(3);
		}



		if(GUILayout.Button(new GUIContent("Objective 8"),GetLevelButtonStyle(8), GUILayout.Width(widthScalar * standardButtonWidth), GUILayout.Height(heightScalar * standardButtonHeight - 10)) & GlobalVariables.IsMissionCompleted(7))
		{
			clickAS.Play();
			// Stores mission ID 14 even though the button's style is read from status slot 8.
			GlobalVariables.SetCurrentMission(14);
			LoadLevel(3);
		}

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();

		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		if(GUILayout.Button(new GUIContent("Main Menu"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 42)))
		{
			clickAS.Play();
			menuID = 0;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();

		GUILayout.EndArea();
      
	}

	public void Settings ()
	{
		int menuHeight = 416;
		int titleHeight = 16;

		GUI.DrawTexture(new Rect(0.0f,Screen.height - (menuHeight + titleHeight),Screen.width,menuHeight), menuBackgroundTall, ScaleMode.StretchToFill, true);
		// The area height is 416 - 32 = 384, and its top is 16 px below the background's top.
		GUILayout.BeginArea(new Rect(0.0f,Screen.height - (menuHeight + titleHeight) + 16,Screen.width,menuHeight - (titleHeight * 2)));

		GUILayout.BeginHorizontal();

		GUILayout.Label("Bluepeak Media");
		GUILayout.EndHorizontal();

		GUILayout.Label("If you like this game then try our other exciting games avilable on the androdid app store or visit our mobile website.");

		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		// Opens an external link in the system browser; menuID does not change.
		if(GUILayout.Button (new GUIContent("Android Store"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 42))) 
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=bluepeak-media"); 

		if(GUILayout.Button (new GUIContent("Mobile site"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 42))) 
			Application.OpenURL ("http://m.bluepeak.example/?utm_source=android&utm_medium=game&utm_campaign=TruckLicense2"); 

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();

		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		if(GUILayout.Button(new GUIContent("Main Menu"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 42)))
		{
			clickAS.Play();
			menuID = 0;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}

	public void Credits ()
	{

		int menuHeight = 416;
		int titleHeight = 16;

		GUI.DrawTexture(new Rect(0.0f,Screen.height - (menuHeight + titleHeight),Screen.width,menuHeight), menuBackgroundTall, ScaleMode.StretchToFill, true);
		GUILayout.BeginArea(new Rect(0.0f,Screen.height - (menuHeight + titleHeight) + 16,Screen.width,menuHeight - (titleHeight * 2)));

		GUILayout.BeginHorizontal();

		GUILayout.Label("Credits");
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Developers: Redstone Works");
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Publisher: Bluepeak Media");
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Producer: Jane Doe");
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Mobile Developers: John Smith and Alex Roe");
		GUILayout.EndHorizontal();

		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		if(GUILayout.Button(new GUIContent("Main Menu"), GUILayout.Width(widthScalar * 170), GUILayout.Height(heightScalar * 42)))
		{
			clickAS.Play();
			menuID = 0;
		}

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
	}

	public void OnGUI()
	{
		GUI.skin = newSkin;

		if(loadingLevel == true)
		{
			// Integer division halves Screen.width. At 1600 px wide, widthScalar is 2, so a 256 px
			// texture is drawn 128 px wide at x = 800 - 64 = 736.
			float loadX = Screen.width/2 - (loadingTexture.width/widthScalar)/2;
			float loadY = Screen.height/2 - (loadingTexture.height/heightScalar)/2;

			GUI.BeginGroup(new Rect(0.0f,0.0f,Screen.width,Screen.height));

			GUI.Box( new Rect(0.0f,0.0f, Screen.width,Screen.height), string.Empty );

			// (width * widthScalar) / widthScalar cancels to the texture width, so x is half the
			// screen minus the logo width plus 300.
			GUI.DrawTexture(new Rect(Screen.width/2 - (logoTexture.width * widthScalar)/widthScalar + 300,110,logoTexture.width/widthScalar,logoTexture.height/heightScalar), logoTexture, ScaleMode.StretchToFill, true);

			GUI.DrawTexture(new Rect(loadX,loadY, loadingTexture.width / widthScalar,loadingTexture.height / heightScalar), loadingTexture, ScaleMode.StretchToFill, true);
			
			// Placed at fixed 800x600 coordinates multiplied by the scalars.
			GUI.DrawTexture(new Rect(300 * widthScalar, 350 * heightScalar, widthScalar * 170, heightScalar * 50), MeldaFen, ScaleMode.ScaleToFit, true);
			
			GUI.EndGroup();
		}
		else
		{ 
			// The menu logo is drawn at its native pixel size, centered horizontally, 65 px from
			// the top.
			GUI.DrawTexture(new Rect(Screen.width/2 - logoTexture.width/2,65,logoTexture.width,logoTexture.height), logoTexture, ScaleMode.StretchToFill, true);
	
	
			if(menuID == 0)
			{
	   			MainMenu();
	  		}
	  		else if(menuID == 1)
	  		{
				LevelSelection();
			}
			else if(menuID == 2)
			{
				Settings();
			}
			else if(menuID == 3)
			{
				Credits();
	  		}
			else if(menuID != 4)
			{
				MainMenu();
			}




		    // Darken the screen
		    if(fading)
		    {
		        // The step runs on every OnGUI call, which can happen several times per frame.
		        // With fadeSpeed 0.15 and deltaTime 0.02, each call changes alpha by 0.003.
		        alpha += fadeDir * fadeSpeed * Time.deltaTime;    
		        alpha = Mathf.Clamp01(alpha);   
		        // Exact comparisons work here because Clamp01 snaps alpha to exactly 0 or 1 at the
		        // ends.
		        if (alpha == 1.0f || alpha == 0)fading = false;
		    }
		    else if (alpha == 1.0f)
		    {
		        FadeIn();
		    }
	
		    Color guiColor = GUI.color;
		    guiColor.a = alpha;
		    // GUI.color keeps this alpha after the draw, so anything drawn later in the same pass
		    // is also tinted.
		    GUI.color = guiColor;
		    GUI.depth = drawDepth;
		    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
		}
	}
	
	public void LoadLevel (int levelID)
	{
		// Set before the load begins, so later OnGUI passes draw the loading screen in place of
		// the menu.
		loadingLevel = true;
		Application.LoadLevel(levelID);

	}

	public void FadeIn () 
	{
		// A fade-in starts from fully opaque and moves alpha toward 0.
		alpha = 1.0f;
		fadeDir = -1;
		fading = true;
	}
	 
	public void FadeOut ()
	{
		// A fade-out starts from transparent and moves alpha toward 1.
		alpha = 0.0f;
		fadeDir = 1;
		fading = true;    
	}

	/// <summary>
	/// Failed missions use custom style 1 and completed missions use custom style 0, so the skin
	/// must define at least two custom styles. Any other status uses the default button style.
	/// </summary>
	public GUIStyle GetLevelButtonStyle (int id)
	{
		if(GlobalVariables.GetMissionStatus(id) == GlobalVariables.LEVEL_STATUS_FAILED)
		{
			return GUI.skin.customStyles[1];
		}
		else if(GlobalVariables.GetMissionStatus(id) == GlobalVariables.LEVEL_STATUS_COMPLETED)
		{
			return GUI.skin.customStyles[0];
		}
		else
		{
			return GUI.skin.button;
		}
	}
}
