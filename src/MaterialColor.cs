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
        int num = 0;
        GameObject[] gameObjectArray = targets;
        int index = 0;
        for (int index2 = gameObjectArray.Length; index < index2; ++index)
        {
            // targets[i] gets colors[i], so colors needs at least as many entries as targets.
            gameObjectArray[index].renderer.material.color = this.colors[num];
            ++num;
        }
    }
}
