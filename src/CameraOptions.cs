/*
 * Plain serializable settings for a camera's background colour and far clip distance.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraOptions
{

	public bool useBackground;

	public Color background;

	public float farClipping;

	public CameraOptions()
	{
		// Defaults are a black background and a far clip distance of 1000 units.
		this.background = Color.black;
		this.farClipping = 1000;
	}
}
