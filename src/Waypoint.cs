using UnityEngine;

/// <summary>
/// A node in the AI path graph. The mesh is only visible in the editor.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Truck License/AI/Waypoint")]
public class Waypoint : MonoBehaviour {
	public  GameObject[]  nextWaypoints;
	public  GameObject[]  prevWaypoints;

	public  float         speed            = 20.0f;               // speed limit near waypoint
	/// <summary>
	/// DistanceFromPath moves on once the distance to the node is less than the lateral offset plus
	/// this range.
	/// </summary>
	public  float         range            = 4.0f;                // init range: trigger waypoint when within range

	public  bool          reverse          = false;               // allow reverse driving

	
	// Use this for initialization
	public void  Start () {
		// do not display any mesh, when game is running
		gameObject.renderer.enabled = false;		
	}
	
	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}
