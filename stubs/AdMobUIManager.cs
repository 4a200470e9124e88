// Stand-in for the ad plugin's component (an ad service is not rebuilt): when displayAd is set, it
// logs that an ad was shown, counts it and clears the flag. No real ad, no network.
using UnityEngine;

public class AdMobUIManager : MonoBehaviour
{
    public bool displayAd;
    public int adsShown;

    public void Update()
    {
        if (!displayAd) return;
        Debug.Log("Ad shown");
        adsShown++;
        displayAd = false;
    }
}
