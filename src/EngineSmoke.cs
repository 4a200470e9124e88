using UnityEngine;

/// <summary>
/// This component does nothing yet. Every callback is empty.
/// </summary>
[System.Serializable]
public class EngineSmoke : MonoBehaviour {
	// Use this for initialization
	public void  Start () {
	
	}
	
	// Update is called once per frame
	public void  Update () {
	
	}
	
	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
