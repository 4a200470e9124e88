/*
 * At start, assigns the target's renderer one material picked at random from materialList, or
 * leaves it unchanged if the list is missing or empty.
 */
using System;
using UnityEngine;

[AddComponentMenu("Truck License/Other/Random Material")]
[Serializable]
public class RandomMaterial : MonoBehaviour
{
    public Material[] materialList;
    public GameObject target;

    public virtual void Start()
    {
        if (materialList == null || materialList.Length == 0)
            return;
        // The integer Random.Range excludes its upper bound, so the index is always valid.
        target.renderer.material = this.materialList[UnityEngine.Random.Range(0, this.materialList.Length)];
    }

    public virtual void Update()
    {
    }
}
