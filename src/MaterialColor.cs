/*
 * At start, gives each target's material the colour at the same index, so colors needs at least as
 * many entries as targets.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Other/Material Coloring")]
[Serializable]
public class MaterialColor : MonoBehaviour
{
    public Color[] colors;
    public GameObject[] targets;

    public virtual void Start()
    {
        for (int i = 0; i < targets.Length; ++i)
            targets[i].renderer.material.color = this.colors[i];
    }
}
