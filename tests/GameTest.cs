using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from no saved prefs and the example's build list, as a fresh install.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        AudioListener.volume = 1;
        Program.RegisterScenes();
    }

    /// <summary>Loads a scene of the build list and runs its first frame.</summary>
    protected static void Load(int index)
    {
        Application.LoadLevel(index);
        Engine.Frame();
    }

    protected static GameObject Named(string name) => Engine.objects.First(o => o.name == name);

    protected static string[] Shown(params string[] panels) => panels.Where(p => GameObject.Find(p)).ToArray();

    protected static GameObject Car => GameObject.FindGameObjectWithTag("Player");

    protected static int Ads => GameObject.Find("admob").GetComponent<AdMob>().shown;

    /// <summary>Shows the loaded interstitial, if one was requested, and tells how many this scene has shown.</summary>
    protected static int ShowRequested()
    {
        GameObject.Find("admob").SendMessage("ShowInterstitial");
        return Ads;
    }
}
