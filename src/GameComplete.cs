/*
 * Shows an end screen once a collider on an object tagged Player enters this trigger. The static
 * completedTheGame flag links the trigger to OnGUI. While the flag is set, OnGUI hides the
 * minimap, disables InGameGUI on Camera_Player and draws the gameComplete texture. It also offers
 * a button that plays the click sound, loads scene 1 and clears the flag.
 */
using System;
using UnityEngine;

[Serializable]
public class GameComplete : MonoBehaviour
{
    public AudioClip click;
    public GUISkin inGame;
    public Texture2D gameComplete;
    /// <summary>
    /// The field is static, so its value outlives a scene load; the menu button clears it so the
    /// screen does not appear again after loading.
    /// </summary>
    [NonSerialized]
    public static bool completedTheGame;
    private AudioSource clickAS;
    public GameObject minimapObject;
    public GameObject Camera_Player;

    public virtual void Start()
    {
    }

    public virtual void LoadLevel(int levelID)
    {
        Application.LoadLevel(levelID);
    }

    public virtual void OnTriggerEnter(Collider entity)
    {
        if (entity.collider.gameObject.tag != "Player")
            return;
        GameComplete.completedTheGame = true;
        Debug.Log("I'm here");
    }

    public virtual void Update()
    {
    }

    public virtual void OnGUI()
    {
        GUI.skin = this.inGame;
        if (!GameComplete.completedTheGame)
            return;
        this.minimapObject.active = false;
        ((InGameGUI) this.Camera_Player.GetComponent(typeof (InGameGUI))).enabled = false;
        GUILayout.BeginArea(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        // The rect is centred on the screen at twice the texture's size. For a 200 by 100 texture
        // it is 400 by 200 pixels, starting at (width/2 - 200, height/2 - 100).
        GUI.DrawTexture(new Rect(Screen.width * 0.5f - this.gameComplete.width, Screen.height * 0.5f - this.gameComplete.height, this.gameComplete.width * 2, this.gameComplete.height * 2), this.gameComplete, ScaleMode.StretchToFill, true);
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUI.Button(new Rect(Screen.width / 2 - 125, Screen.height * 0.7f, 250f, 48f), "Main menu"))
        {
            Debug.Log("Load Level");
            ((InGameGUI) this.Camera_Player.GetComponent(typeof (InGameGUI))).clickAS.Play();
            Application.LoadLevel(1);
            GameComplete.completedTheGame = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
