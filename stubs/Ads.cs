// Stand-ins for the ad services. No ad network is reached here.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    /// <summary>Unity Ads: no ad is ever ready, and Show shows nothing.</summary>
    public static class Advertisement
    {
        public static bool IsReady() => false;
        public static void Show() { }
    }
}

/// <summary>AdMob's interstitial, on the scene object named "admob": one loaded ad at a time.</summary>
public class AdMob : MonoBehaviour
{
    bool loaded;
    public int shown;

    public void RequestInterstitial() => loaded = true;

    public void ShowInterstitial()
    {
        if (!loaded) return;
        shown++;
        loaded = false;
    }
}
