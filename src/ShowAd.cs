/*
 * Has only empty Start and Update callbacks, so attaching it changes nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowAd : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
