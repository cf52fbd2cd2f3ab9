/*
 * Loads the main menu before each test and calls MenuHandlerMainMenu, Showroom and SelectCar
 * methods directly, as the UI buttons would. The tests then check panel visibility, saved prefs,
 * quality, time, sound, the previewed car and how many interstitials have been shown. Shown
 * returns only the asked names that GameObject.Find sees as active, in the order asked.
 * Program.Wait advances the showroom's timing in frames of 0.02 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    static readonly string[] Panels = Program.panels;

    static MenuHandlerMainMenu Menu => MenuHandlerMainMenu.Instance;

    static string Sound => Menu.soundSprite.sprite.name;

    /// <summary>
    /// This runs after GameTest's constructor, so each test starts with empty prefs and scene 0
    /// after its first frame.
    /// </summary>
    public MainMenuTests() => Load(0);

    [Fact]
    public void Opening_the_menu_sets_quality_time_and_frame_rate_requests_an_ad_and_saves_first_run_prefs()
    {
        QualitySettings.SetQualityLevel(0);
        Time.timeScale = 0;
        Application.targetFrameRate = -1;
        // The state is set away from the expected values before reloading, so the assertions show
        // that opening the menu resets it.
        Load(0);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(50, Application.targetFrameRate);
        // A result of 1 means opening the menu requested an interstitial, which this call shows.
        Assert.Equal(1, ShowRequested());
        Assert.True(PlayerPrefs.HasKey("PlayerCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.Equal(new[] { "Background", "Entrance" }, Shown(Panels));
    }

    [Fact]
    public void Opening_the_menu_keeps_saved_coins_and_a_saved_mute()
    {
        PlayerPrefs.SetInt("PlayerCoins", 200);
        PlayerPrefs.SetInt("PlayerVolume", 0);
        Load(0);
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("SoundOFF", Sound);
        Assert.False(Menu.soundsOn);
    }

    [Fact]
    public void The_coins_label_shows_the_saved_coins()
    {
        PlayerPrefs.SetInt("PlayerCoins", 250);
        // The label only shows the new value after this frame.
        Engine.Frame();
        Assert.Equal("250", Object.FindObjectOfType<Text>().text);
    }

    [Fact]
    public void A_watched_ad_earns_1500_coins_and_a_skipped_one_nothing()
    {
        PlayerPrefs.SetInt("PlayerCoins", 200);
        Menu.EarnVirtualItem(false);
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerCoins"));
        Menu.EarnVirtualItem(true);
        // A watched ad adds 1500 coins: 200 + 1500 = 1700.
        Assert.Equal(1700, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void Switching_panels_shows_only_the_chosen_one_beside_background_and_showroom()
    {
        // Every panel is shown first, so the assertion proves which panels EnableMenu hides and
        // which it leaves alone.
        foreach (var panel in Panels) Named(panel).SetActive(true);
        Menu.EnableMenu(Named("Loading"));
        // NotEnoughCoins stays visible because it belongs to no menu field.
        Assert.Equal(new[] { "Background", "Showroom", "Loading", "NotEnoughCoins" }, Shown(Panels));
    }

    [Fact]
    public void Options_and_graphics_panels_toggle_and_close_each_other()
    {
        Menu.OptionsMenu();
        Assert.Equal(new[] { "Options" }, Shown("Options", "Graphics"));
        Menu.GraphicsMenu();
        Assert.Equal(new[] { "Graphics" }, Shown("Options", "Graphics"));
        Menu.OptionsMenu();
        Assert.Equal(new[] { "Options" }, Shown("Options", "Graphics"));
        Menu.OptionsMenu();
        // From Options open, the next press closes Options, then one Graphics press opens Graphics
        // and another closes it, leaving neither shown.
        Menu.GraphicsMenu();
        Menu.GraphicsMenu();
        Assert.Empty(Shown("Options", "Graphics"));
    }

    [Fact]
    public void After_a_panel_switch_the_next_press_opens_options()
    {
        Menu.OptionsMenu();
        Menu.EnableMenu(Named("GameType"));
        Menu.OptionsMenu();
        Assert.Equal(new[] { "Options" }, Shown("Options"));
    }

    [Fact]
    public void The_sound_button_mutes_and_unmutes_and_saves_it()
    {
        Menu.EnableSound();
        Assert.Equal((0, 0f, "SoundOFF"), (PlayerPrefs.GetInt("PlayerVolume"), AudioListener.volume, Sound));
        Menu.EnableSound();
        Assert.Equal((1, 1f, "SoundON"), (PlayerPrefs.GetInt("PlayerVolume"), AudioListener.volume, Sound));
    }

    [Fact]
    public void The_background_hides_and_shows()
    {
        Menu.DisableBackground();
        Assert.Empty(Shown("Background"));
        Menu.EnableBackground();
        Assert.Single(Shown("Background"));
    }

    [Fact]
    public void Graphics_buttons_set_quality_levels_0_3_and_5()
    {
        Menu.LowGraphics();
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Menu.MedGraphics();
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Menu.HighGraphics();
        Assert.Equal(5, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void The_showroom_shows_the_first_car_switched_off_at_its_spawn_point_and_hides_again()
    {
        // The notice is shown first to prove that opening the showroom hides it.
        Named("NotEnoughCoins").SetActive(true);
        Menu.ShowroomMenu();
        Assert.Equal(new[] { "Showroom" }, Shown("Showroom", "NotEnoughCoins"));
        Assert.Equal("Car0(Clone)", Car.name);
        Assert.Equal(new Vector3(0, 0, 3), Car.transform.position);
        Assert.False(Car.GetComponent<CarController>().enabled);
        Menu.ShowroomMenu();
        Assert.Empty(Shown("Showroom"));
    }

    [Fact]
    public void Browsing_shows_the_next_and_previous_car()
    {
        Menu.ShowroomMenu();
        Engine.Frame();
        Showroom.Instance.positiveCarIndex();
        Assert.Equal("Car1(Clone)", Car.name);
        // 30 frames of 0.02 seconds at time scale 1 make 0.6 seconds, more than the half second
        // the showroom waits between presses.
        Program.Wait(0.6f);
        Showroom.Instance.negativeCarIndex();
        Assert.Equal("Car0(Clone)", Car.name);
    }

    [Fact]
    public void Browsing_wraps_both_ways_and_ignores_a_press_within_half_a_second()
    {
        Menu.ShowroomMenu();
        Engine.Frame();
        Showroom.Instance.negativeCarIndex();
        // Going back from car 0 wraps to the last of the three, car 2.
        Assert.Equal("Car2(Clone)", Car.name);
        Program.Wait(0.6f);
        Showroom.Instance.positiveCarIndex();
        Assert.Equal("Car0(Clone)", Car.name);
        // 20 frames make 0.4 seconds, under half a second, so the next press changes neither the
        // car nor carIndex.
        Program.Wait(0.4f);
        Showroom.Instance.positiveCarIndex();
        Assert.Equal(("Car0(Clone)", 0), (Car.name, Showroom.Instance.carIndex));
    }

    [Fact]
    public void Confirming_a_car_saves_the_previewed_index_and_shows_the_ad_that_the_showroom_requested()
    {
        // This shows the ad requested on opening, so the count is 1 before the car is confirmed.
        ShowRequested();
        Menu.ShowroomMenu();
        Engine.Frame();
        Showroom.Instance.positiveCarIndex();
        Object.FindObjectOfType<SelectCar>().SelectedCar();
        Assert.Equal(1, PlayerPrefs.GetInt("CarIndex"));
        Assert.Equal(2, Ads);
        // SelectedCar showed one more ad, for 2, and a further one had been requested, which this
        // call shows, for 3.
        Assert.Equal(3, ShowRequested());
    }

    [Fact]
    public void After_a_scene_load_the_showroom_and_its_handlers_are_this_scenes()
    {
        Menu.ShowroomMenu();
        Engine.Frame();
        Showroom.Instance.positiveCarIndex();
        // The showroom had moved to car 1 in the old scene. After two loads, Instance lookups that
        // cached destroyed objects must compare equal to null and find the new scene's objects, so
        // the confirmed index is 0 and the new notice is hidden.
        Load(1);
        Load(0);
        Named("NotEnoughCoins").SetActive(true);
        Menu.ShowroomMenu();
        Engine.Frame();
        Object.FindObjectOfType<SelectCar>().SelectedCar();
        Assert.Equal(0, PlayerPrefs.GetInt("CarIndex"));
        Assert.Empty(Shown("NotEnoughCoins"));
    }

    [Fact]
    public void The_chosen_level_starts_and_with_none_chosen_the_menu_stays()
    {
        // With no scene chosen, StartScene leaves the main menu loaded.
        Menu.StartScene();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Menu.SelectScene("Town_Highway_Night");
        Menu.StartScene();
        Assert.Equal("Town_Highway_Night", Application.loadedLevelName);
    }

    [Fact]
    public void The_showrooms_modes_follow_the_chosen_level()
    {
        Menu.ShowroomMenu();
        // "Parking" is not in the build list, and with it both modes are off. The frame after each
        // choice lets the showroom pick up the new modes.
        foreach (var (level, arena, highway) in new[] { ("Arena", true, false), ("Town_Highway", false, true), ("Parking", false, false) })
        {
            Menu.SelectScene(level);
            Engine.Frame();
            Assert.Equal((arena, highway), (Showroom.Instance.arenaMode, Showroom.Instance.highwayMode));
        }
    }

    [Fact]
    public void The_play_button_shows_an_ad_and_requests_the_next()
    {
        Menu.addOnPlayButton();
        Assert.Equal(1, Ads);
        // The play button showed the ad requested on opening, for 1, and requested another, which
        // ShowRequested shows, for 2.
        Assert.Equal(2, ShowRequested());
    }

    [Fact]
    public void Exit_quits_the_player()
    {
        bool quit = false;
        // Application.Quit raises the static quitting event, so this handler sees the Exit call.
        Application.quitting += () => quit = true;
        Menu.Exit();
        Assert.True(quit);
    }
}
