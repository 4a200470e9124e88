/*
 * Sets the object's material texture tiling to 0.4 times the screen-to-800x600 scale once in
 * Start; at 1600x1200 the tiling becomes (0.8, 0.8).
 */
using UnityEngine;

public class MaskScaling : MonoBehaviour {

	public Texture2D mask;
	public float widthScalar = 1.0f;
	public float heightScalar = 1.0f;
	public float correctWidth = 800;
	public float correctHeight = 600;

	// Use this for initialization
	public void Start () {

		widthScalar = Screen.width/correctWidth;
		heightScalar = Screen.height/correctHeight;
		
		GetComponent<Renderer>().material.mainTextureScale = new Vector2(0.4f * widthScalar,0.4f * heightScalar);
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
