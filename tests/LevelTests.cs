/*
 * Sets saved prefs, loads one of the three level scenes and drives MenuHandlerGameplay directly,
 * as its buttons would, then checks time scale, sound, the spawned car, ads and which audio
 * sources stay enabled. Each test relies on GameTest having cleared prefs and rebuilt the build
 * list, and on Load running a frame so SceneVehicleSpawner.Start has already placed the car.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static MenuHandlerGameplay Menu => MenuHandlerGameplay.Instance;

    static Transform SpawnPoint => Object.FindObjectOfType<SceneVehicleSpawner>().transform;

    /// <summary>
    /// The AudioSource here has no play state, so an enabled source is taken as one that is
    /// playing.
    /// </summary>
    static bool Playing(string source) => GameObject.Find(source).GetComponent<AudioSource>().enabled;

    [Fact]
    public void A_level_starts_at_1_2_with_the_saved_sound_and_the_confirmed_car_at_the_spawn_point()
    {
        PlayerPrefs.SetInt("CarIndex", 2);
        PlayerPrefs.SetInt("PlayerVolume", 0);
        Load(1);
        Assert.Equal(1.2f, Time.timeScale);
        Assert.Equal((0f, "SoundOFF"), (AudioListener.volume, Menu.soundSprite.sprite.name));
        Assert.Equal("Car2(Clone)", Car.name);
        Assert.Equal((SpawnPoint.position, SpawnPoint.rotation), (Car.transform.position, Car.transform.rotation));
        // A result of 1 means the level requested an interstitial while loading, and this call
        // showed it.
        Assert.Equal(1, ShowRequested());
    }

    [Fact]
    public void A_level_with_nothing_saved_spawns_the_first_car_with_sound_on()
    {
        Load(2);
        Assert.Equal("Car0(Clone)", Car.name);
        Assert.True(Menu.soundsOn);
    }

    [Fact]
    public void Pausing_and_resuming_shows_ads_stops_time_and_engine_sound_but_not_the_music()
    {
        Load(1);
        Menu.OptionsMenu();
        // The tuple reads: ads shown, time scale, Options visible, Engine sound, Music sound. The
        // first press pauses and shows one ad; the second shows another, for 2, and restores 1.2.
        Assert.Equal((1, 0f, true, false, true), (Ads, Time.timeScale, (bool)GameObject.Find("Options"), Playing("Engine"), Playing("Music")));
        Menu.OptionsMenu();
        Assert.Equal((2, 1.2f, false, true, true), (Ads, Time.timeScale, (bool)GameObject.Find("Options"), Playing("Engine"), Playing("Music")));
    }

    [Fact]
    public void EnableMenu_with_null_only_hides_the_options()
    {
        Load(1);
        Menu.OptionsMenu();
        Menu.EnableMenu(null);
        Assert.False(GameObject.Find("Options"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void The_sound_button_switches_sound_on_and_off_and_saves_it()
    {
        PlayerPrefs.SetInt("PlayerVolume", 0);
        Load(1);
        Menu.EnableSound();
        Assert.Equal((1, 1f, "SoundON"), (PlayerPrefs.GetInt("PlayerVolume"), AudioListener.volume, Menu.soundSprite.sprite.name));
        Menu.EnableSound();
        Assert.Equal((0, 0f, "SoundOFF"), (PlayerPrefs.GetInt("PlayerVolume"), AudioListener.volume, Menu.soundSprite.sprite.name));
    }

    [Fact]
    public void Reset_puts_the_car_back_at_the_spawn_point()
    {
        Load(1);
        Car.transform.position = new Vector3(7, 0, -3);
        Car.transform.rotation = Quaternion.identity;
        Menu.ResetCar();
        Assert.Equal((SpawnPoint.position, SpawnPoint.rotation), (Car.transform.position, Car.transform.rotation));
    }

    [Fact]
    public void Restart_reloads_the_level_and_main_menu_loads_scene_0()
    {
        Load(3);
        var car = Car;
        Menu.RestartScene();
        // The reload builds a new spawner, and its car only appears once Start runs in a frame.
        Engine.Frame();
        Assert.Equal(3, Application.loadedLevel);
        // Load destroyed the old clone, so its reference now equals null, while Car finds the
        // newly spawned one.
        Assert.True(car == null && Car);
        Menu.MainMenu();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
