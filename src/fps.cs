/*
 * Shows the frame rate in this object's GUIText, averaged over about updateInterval seconds, and
 * disables itself if no GUIText is attached.
 */
using System;
using UnityEngine;

[Serializable]
public class fps : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private float accum;
    private int frames;
    private float timeleft;

    public virtual void Start()
    {
        if (!this.guiText)
        {
            MonoBehaviour.print("FramesPerSecond needs a GUIText component!");
            this.enabled = false;
        }
        else
            timeleft = this.updateInterval;
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its own rate, timeScale / deltaTime. At 0.02 s frames and timeScale 1
        // that is 50, and after 25 frames accum / frames shows 50.00.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (this.timeleft > 0f)
            return;
        this.guiText.text = "" + (accum / frames).ToString("f2");
        timeleft = updateInterval;
        accum = 0.0f;
        frames = 0;
    }
}
