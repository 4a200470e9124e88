/*
 * At start, tints the target's material with a colour picked uniformly from colors; the integer
 * Random.Range excludes its upper bound, so every index can occur.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Other/Random Material Color")]
[Serializable]
public class RandomMaterialColor : MonoBehaviour
{
    public Color[] colors;
    public GameObject target;

    public virtual void Start()
    {
        target.renderer.material.color = this.colors[UnityEngine.Random.Range(0, this.colors.Length)];
    }
}
