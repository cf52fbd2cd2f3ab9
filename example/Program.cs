// Does the engine's part for the game's scripts: lays out each scene's objects as the editor would,
// runs frames, and turns typed lines into button presses.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    /// <summary>
    /// PrintScreen lists which of these names are active, in this order, and MainMenuTests reuses
    /// the array. Every name but NotEnoughCoins is made by a Panel call in MainMenu; NotEnoughCoins
    /// is made for the ShowroomHandler.
    /// </summary>
    public static readonly string[] panels = { "Background", "Entrance", "Options", "Graphics", "GameType", "SelectVehicle",
        "Showroom", "FreeRideStages", "ParkingStages", "GetCoins", "Loading", "NotEnoughCoins" };
    /// <summary>
    /// A Sprite carries only its name, so the printed and tested sound state is this name. Both
    /// scene layouts hand the menus these same two instances.
    /// </summary>
    static readonly Sprite soundON = new Sprite { name = "SoundON" }, soundOFF = new Sprite { name = "SoundOFF" };

    public static void Main()
    {
        // float.TryParse in the wait command and the interpolated floats in PrintScreen use the
        // current culture, so "wait 0.5" parses and output prints with a dot whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        // Application.Quit raises this event, for example after an "Exit" press. The loop checks
        // the flag before reading the next line, so no command runs after a quit.
        Application.quitting += () => quit = true;
        RegisterScenes();
        Application.LoadLevel(0);
        // Start methods only run in a frame, so the car and the menu's first settings exist before
        // the first print.
        Engine.Frame();
        PrintScreen();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, so an argument may contain spaces:
            // "SelectScene Town_Highway" gives the method name and "Town_Highway".
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "wait")
            {
                // If the number is missing or unreadable, seconds stays 0 and Wait runs no frame;
                // the frame after the command still runs.
                float.TryParse(words.ElementAtOrDefault(1), out float seconds);
                Wait(seconds);
            }
            else Press(words[0], words.ElementAtOrDefault(1));
            // Each command, a wait included, is followed by one more frame and one printed line.
            Engine.Frame();
            PrintScreen();
        }
    }

    /// <summary>Lets the seconds pass, a frame each 0.02.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is rounded: 0.6 gives 30 frames and 0.4 gives 20. A negative time gives
        // none, and 0.01 gives 0.5, which rounds to even, so also none.
        for (int frame = (int)Math.Round(seconds / 0.02f); frame > 0; frame--) Engine.Frame();
    }

    /// <summary>The build list: the main menu, then three levels that share one layout.</summary>
    public static void RegisterScenes()
    {
        // Clearing first lets each test constructor call this again without duplicate entries.
        // Index 0 is MainMenu and 1 to 3 are the levels, which is what LoadLevel(int) counts.
        Engine.levels.Clear();
        Engine.levels.Add(("MainMenu", MainMenu));
        // All three names build the same objects; only Application.loadedLevelName tells them
        // apart.
        foreach (var level in new[] { "Arena", "Town_Highway", "Town_Highway_Night" }) Engine.levels.Add((level, Level));
    }

    /// <summary>What every scene holds: "admob", and the VehicleList with the three car prefabs.</summary>
    static GameObject[] Common()
    {
        // The name "admob" is how PrintScreen and the tests reach this component through
        // GameObject.Find.
        new GameObject("admob").AddComponent<AdMob>();
        // Engine.Prefab takes each car out of the scene's object list. Scene searches and the
        // Player tag lookup therefore see only spawned clones, never these prefabs.
        var cars = Enumerable.Range(0, 3).Select(i => Engine.Prefab("Car" + i)).ToArray();
        foreach (var car in cars)
        {
            // Instantiate copies the tag, so the clone spawned from one of these is what
            // FindGameObjectWithTag("Player") returns.
            car.tag = "Player";
            car.AddComponent<CarController>();
        }
        // The assignment's value is the array, so Common returns the car prefabs rather than the
        // VehicleList. Their order, Car0 to Car2, is the index that CarIndex refers to.
        return new GameObject("VehicleList").AddComponent<VehicleList>().playerCars = cars;
    }

    /// <summary>
    /// Panels start hidden unless asked otherwise; only Background and Entrance are made visible in
    /// the main menu.
    /// </summary>
    static GameObject Panel(string name, bool active = false)
    {
        var panel = new GameObject(name);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// Each scene layout adds only this one Image, so PrintScreen's FindObjectOfType&lt;Image&gt;
    /// always finds the sound button.
    /// </summary>
    static Image SoundButton(GameObject menu)
    {
        var image = menu.AddComponent<Image>();
        image.sprite = soundON;
        return image;
    }

    static void MainMenu()
    {
        var cars = Common();
        var menu = new GameObject("MainMenu").AddComponent<MenuHandlerMainMenu>();
        menu.backgroundMenu = Panel("Background", true);
        menu.entranceMenu = Panel("Entrance", true);
        menu.optionsMenu = Panel("Options");
        menu.graphicsMenu = Panel("Graphics");
        menu.gameTypeMenu = Panel("GameType");
        menu.selectVehicleMenu = Panel("SelectVehicle");
        menu.showroom = Panel("Showroom");
        menu.freeRideStagesMenu = Panel("FreeRideStages");
        menu.parkingStagesMenu = Panel("ParkingStages");
        menu.getCoinsMenu = Panel("GetCoins");
        menu.loadingMenu = Panel("Loading");
        // This is the main menu's only Text. A level has none, so PrintScreen prints "-" for coins
        // there.
        menu.coinsLabel = menu.gameObject.AddComponent<Text>();
        menu.soundSprite = SoundButton(menu.gameObject);
        menu.soundsONSprite = soundON;
        menu.soundsOFFSprite = soundOFF;
        var showroom = menu.showroom.AddComponent<Showroom>();
        showroom.playerCars = cars;
        // The spawn transform is the Showroom panel's own Transform, placed at (0,0,3), where the
        // tests expect the preview car.
        showroom.spawnTransform = menu.showroom.transform;
        showroom.spawnTransform.position = new Vector3(0, 0, 3);
        menu.showroom.AddComponent<SelectCar>();
        // NotEnoughCoins belongs to no menu field, so EnableMenu never touches it. It is created
        // hidden.
        new GameObject("ShowroomHandler").AddComponent<ShowroomHandler>().notEnoughCoins = Panel("NotEnoughCoins");
    }

    static void Level()
    {
        Common();
        var spawner = new GameObject("SpawnPoint").AddComponent<SceneVehicleSpawner>();
        spawner.transform.position = new Vector3(0, 1, 5);
        // x and z are 0 and 0.6² + 0.8² = 1, so this is a unit rotation about the y axis.
        // SceneVehicleSpawner.Start copies it to the spawned car in the first frame.
        spawner.transform.rotation = new Quaternion(0, 0.6f, 0, 0.8f);
        // Music gets both an AudioSource and Soundtracks, while Engine gets only an AudioSource;
        // the pause tests check which of the two stays enabled.
        new GameObject("Music").AddComponent<AudioSource>().gameObject.AddComponent<Soundtracks>();
        new GameObject("Engine").AddComponent<AudioSource>();
        var menu = new GameObject("GameplayMenu").AddComponent<MenuHandlerGameplay>();
        menu.optionsMenu = Panel("Options");
        menu.soundSprite = SoundButton(menu.gameObject);
        menu.soundsONSprite = soundON;
        menu.soundsOFFSprite = soundOFF;
    }

    /// <summary>Calls a public method of a component of the loaded scene, as a UI button does.</summary>
    static void Press(string methodName, string argument)
    {
        // Only components of active objects are searched, in scene order, so a method on a hidden
        // panel can't be pressed, and the first component that declares it is used.
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            // DeclaredOnly keeps inherited members such as GetComponent from counting as commands.
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method == null) continue;
            try
            {
                // Only the first parameter is filled. A GameObject argument is looked up by name
                // among all scene objects, hidden ones included, and an unknown name gives null.
                // Any other type is converted from the text, and a missing argument for a value
                // type throws and gets printed.
                var type = method.GetParameters().FirstOrDefault()?.ParameterType;
                object value = type == null ? null : type == typeof(GameObject)
                    ? Engine.objects.FirstOrDefault(o => o.name == argument)
                    : Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
                method.Invoke(behaviour, type == null ? null : new[] { value });
            }
            catch (Exception e)
            {
                // Invoke wraps the method's exception, so GetBaseException is what prints the
                // method's own exception type and message.
                Console.WriteLine(e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);
            }
            // Stopping here means at most one component is called per command, even when the call
            // failed.
            return;
        }
        Console.WriteLine("No component of this scene has a method " + methodName + ".");
    }

    static void PrintScreen()
    {
        var car = GameObject.FindGameObjectWithTag("Player");
        // Without a car the pose is never printed, so its default value is unused.
        var pose = car ? car.transform.position : default;
        Console.WriteLine($"scene={Application.loadedLevelName} panels={Names(Engine.objects.Where(o => o.activeSelf && panels.Contains(o.name)))} "
            + $"coins={UnityEngine.Object.FindObjectOfType<Text>()?.text ?? "-"} sound={UnityEngine.Object.FindObjectOfType<Image>().sprite.name} volume={AudioListener.volume} "
            + $"time={Time.timeScale} quality={QualitySettings.GetQualityLevel()} car={(car ? $"{car.name}@{pose.x},{pose.y},{pose.z}" : "-")} "
            + $"sources={Names(UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.enabled).Select(s => s.gameObject))} ads={GameObject.Find("admob").GetComponent<AdMob>().shown}");
    }

    /// <summary>
    /// An empty sequence prints as "-" rather than an empty field.
    /// </summary>
    static string Names(System.Collections.Generic.IEnumerable<GameObject> objects) => objects.Any() ? string.Join(",", objects.Select(o => o.name)) : "-";
}
