using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
using Boo.Lang.Runtime.DynamicDispatching.Handlers;
using UnityEngine;
using UnityScript.Lang;
#pragma warning disable 109

/// <summary>
/// Defaults are a black background, a far clipping plane of 1000 units, and useBackground off.
/// </summary>
[Serializable]
public class CameraOptions : object
{

	public bool useBackground;

	public Color background;

	public float farClipping;

	public CameraOptions() : base()
	{
		this.background = Color.black;
		this.farClipping = 1000;
	}
}
