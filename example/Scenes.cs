/*
 * Builds each scene's objects in code for the engine loop. Register maps index 0 to the loading
 * scene, 1 to the menu and 2 to 4 to one shared stage builder, and EngineLoop.Load runs the
 * builder on load. Every object comes from Make, which sets the name, tag, parent, local position
 * and active state. The builders add components and fill the fields the scripts read, with Clip
 * giving named empty sounds and Set writing non-public fields by reflection. Load wakes only
 * objects that are active once the builder returns, so those made inactive here get Awake later,
 * when they are activated.
 */
using System;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the five scenes in code, with what the scripts look for (names, tags and the fields that
/// the engine's inspector would set) and no art: 0 loading, 1 main menu, 2 to 4 the three stages.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EngineLoop.Scenes[0] = Loading;
        EngineLoop.Scenes[1] = Menu;
        // Stages 2, 3 and 4 share one builder, so their layouts are identical.
        for (int stage = 2; stage <= 4; stage++) EngineLoop.Scenes[stage] = Stage;
    }

    static void Loading()
    {
        Make("Loading").AddComponent<LoadingScript>();
        GameObject logo = Make("Logo");
        logo.AddComponent<GUITexture>();
        GUIScript scale = logo.AddComponent<GUIScript>();
        scale.xPos = 0.3f; scale.yPos = 0.25f; scale.xSize = 0.4f; scale.ySize = 0.2f;
        GameObject title = Make("Title");
        title.AddComponent<GUIText>().text = "Loading...";
        scale = title.AddComponent<GUIScript>();
        scale.xPos = 10; scale.yPos = 20; scale.xSize = 0.04f;
    }

    static void Menu()
    {
        GameObject menu = Make("Menu");
        // The menu's music plays from its own AudioSource; the clip carries only a name.
        menu.AddComponent<AudioSource>().clip = Clip("Music");
        MainMenuScript script = menu.AddComponent<MainMenuScript>();
        script.errorClip = Clip("Error");
        script.BtnClip = Clip("Button");
        MainMenuScript.panels p = script.panel;
        p.mainPanel = Make("MainPanel");
        p.soundOnBtn = Make("SoundOn", p.mainPanel);
        p.soundOffBtn = Make("SoundOff", p.mainPanel);
        p.musicOnBtn = Make("MusicOn", p.mainPanel);
        p.musicOffBtn = Make("MusicOff", p.mainPanel);
        // Panels made inactive are not woken at load; their scripts get Awake and OnEnable only
        // once they are activated.
        p.stagePanel = Make("StagePanel", active: false);
        p.levelsPanel = Make("LevelsPanel", active: false);
        p.stages = new GameObject[3];
        script.stages = new MainMenuScript.Stages[3];
        for (int s = 0; s < 3; s++)
        {
            p.stages[s] = Make("Stage" + (s + 1), p.levelsPanel);
            // Each stage gets its own array of nine locks, parented under that stage's object and
            // named Lock1 to Lock9.
            script.stages[s] = new MainMenuScript.Stages { lockLevels = new GameObject[9] };
            // Level 0 of a stage is always open; lockLevels[i] covers level i + 1.
            for (int i = 0; i < 9; i++) script.stages[s].lockLevels[i] = Make("Lock" + (i + 1), p.stages[s]);
        }
        p.QuitPanel = Make("QuitPanel", active: false);
        p.controlPanel = Make("ControlPanel", active: false);
        script.tiltImage = Make("Tilt", p.controlPanel).AddComponent<Image>();
        script.touchImage = Make("Touch", p.controlPanel).AddComponent<Image>();
        p.loadingPanel = Make("LoadingPanel", active: false);
        Make("Links").AddComponent<Facebooklink>();
        // The MainCamera tag is what lets Camera.main find this camera.
        GameObject camera = Make("MenuCamera", y: 1, z: -10, tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MouseLook>();
    }

    /// <summary>
    /// A stage: ten levels, each of three stops on the x axis, 40 units apart, with the bus at the
    /// origin heading along +x. A civilian car waits beside the road at x 60; the obstacles stand
    /// in a row behind the bus.
    /// </summary>
    static void Stage()
    {
        // All three manager scripts share one object and are wired to each other below, before any
        // Awake runs, since Load wakes scripts only after the builder returns.
        GameObject manager = Make("GameManager", tag: "GameManager");
        manager.AddComponent<AudioSource>().clip = Clip("Ambience");
        GameManagerScript game = manager.AddComponent<GameManagerScript>();
        LevelManager levels = manager.AddComponent<LevelManager>();
        GameButtonScript buttons = manager.AddComponent<GameButtonScript>();
        game.levelManager = levels;
        game.btnScript = buttons;
        levels.gameManager = game;
        buttons.completeAudio = Clip("Complete");
        buttons.failedAudio = Clip("Failed");
        buttons.hornAudio = Clip("Horn");

        GameButtonScript.Panels p = buttons.panels;
        p.mainPanel = Make("MainPanel");
        game.timertext = Make("Timer", p.mainPanel).AddComponent<Text>();
        game.timeAS = Make("TimeChange", p.mainPanel, active: false).AddComponent<Text>();
        Image bar = Make("LoadingBar", p.mainPanel, active: false).AddComponent<Image>();
        // GearUp starts active and GearDown inactive; both go to the bus's CControls below.
        GameObject gearUp = Make("GearUp", p.mainPanel), gearDown = Make("GearDown", p.mainPanel, active: false);
        SimpleButton accelerator = Make("Accelerator", p.mainPanel).AddComponent<SimpleButton>();
        p.pausePanel = Make("PausePanel", active: false);
        p.levelFailedPanel = Make("FailedPanel", active: false);
        p.levelCompletedPanel = Make("CompletedPanel", active: false);
        p.loadinPanel = Make("LoadingPanel", active: false);
        p.audioObject = Make("Audio");
        buttons.engine = Make("Engine", p.audioObject);
        buttons.engine.AddComponent<AudioSource>().clip = Clip("Engine");
        buttons.transmission = Make("Transmission", p.audioObject);

        // The bus is the only object given a Rigidbody, and the engine loop reports a trigger only
        // when one of the two boxes has a rigidbody. So the checkpoints, car and obstacles report
        // their overlaps against the bus alone.
        GameObject bus = Make("Bus", tag: "Player");
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<BoxCollider>().size = new Vector3(6, 3, 2.5f);
        bus.AddComponent<controler>();
        CControls controls = bus.AddComponent<CControls>();
        controls.gearUp = gearUp;
        controls.gearDown = gearDown;
        controls.accControl = accelerator;
        CarOther crash = bus.AddComponent<CarOther>();
        crash.timeToWait = 3;
        crash.people_screem = Clip("Scream");
        crash.Crash_Sound = Clip("Crash");
        crash.Impact_Sound = Clip("Impact");
        for (int d = 1; d <= 2; d++)
        {
            // On the bus's right, front and back; passengers walk to these.
            Make("Door" + d, bus, x: 1.5f, z: 3.5f - 3 * d);
            // d 1 gives z 0.5 and d 2 gives z -2.5; each DoorOpen sits 0.2 nearer the middle in x
            // than its Door.
            GameObject door = Make("DoorOpen" + d, bus, x: 1.3f, z: 3.5f - 3 * d);
            door.AddComponent<Animation>();
            door.AddComponent<AudioSource>().clip = Clip("Door");
        }
        levels.Bus = bus.transform;
        levels.busStation = Make("Station", tag: "Station").transform;

        GameObject camera = Make("MainCamera", x: -10, y: 5, tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CamSmoothFollow>().target = bus.transform;
        Make("Waypoints").AddComponent<WaypointSystem>();

        levels.levelNo = new LevelManager.Levels[10];
        for (int l = 0; l < 10; l++)
        {
            // Each level root starts inactive, so nothing under it is woken or counted by the
            // physics, which looks only at active objects.
            GameObject root = Make("Level" + l, active: false);
            // busRotation (0, 90, 0) turns the bus's forward from +z to +x, along the row of
            // stops.
            LevelManager.Levels level = levels.levelNo[l] = new LevelManager.Levels { stops = new Checkpoint[3], busRotation = new Vector3(0, 90, 0), timeLapse = 60 };
            for (int s = 0; s < 3; s++)
            {
                // The stops stand at x 40, 80 and 120 with z -5; the Checkpoint child at local z 5
                // brings the trigger back to z 0, on the bus's line.
                GameObject stop = Make("Stop" + s, root, x: 40 * (s + 1), z: -5);
                GameObject point = Make("Checkpoint", stop, z: 5);
                BoxCollider bay = point.AddComponent<BoxCollider>();
                bay.isTrigger = true;
                bay.size = new Vector3(20, 4, 8);
                Waypoint waypoint = point.AddComponent<Waypoint>();
                Checkpoint checkpoint = level.stops[s] = point.AddComponent<Checkpoint>();
                // m_Waypoint is not public, so Set writes it by reflection.
                Set(checkpoint, "m_Waypoint", waypoint);
                checkpoint.loadingImage = bar;
                checkpoint.Bus = bus;
                for (int i = 0; i < 2; i++)
                {
                    // Two passengers per stop: i 0 stands at local x -2 and i 1 at x 2, and i also
                    // gives the gender value 0 or 1.
                    GameObject passenger = Make("Passenger", stop, x: 4 * i - 2, tag: "Passenger");
                    passenger.AddComponent<Animation>();
                    PassengerScript walker = passenger.AddComponent<PassengerScript>();
                    // A disabled walker gets no Update until something enables it.
                    walker.enabled = false;
                    walker.busDoor = new Transform[2];
                    walker.speedMoving = 3;
                    walker.disappearAfter = 1;
                    walker.stopDistance = 1;
                    walker.Gender = (PassengerScript.gender)i;
                }
                GameObject marker = Make("Marker" + s, root);
                marker.AddComponent<GUITexture>();
                // m_Waypoint is declared on WaypointWidget, not on OnScreenWidget, which is why
                // Set walks up the base types.
                Set(marker.AddComponent<OnScreenWidget>(), "m_Waypoint", waypoint);
                GameObject edge = Make("EdgeMarker" + s, root);
                edge.AddComponent<GUITexture>();
                OffScreenWidget offScreen = edge.AddComponent<OffScreenWidget>();
                Set(offScreen, "m_Waypoint", waypoint);
                GameObject arrow = Make("Arrow", edge);
                arrow.AddComponent<GUITexture>();
                Set(offScreen, "m_Arrow", arrow.AddComponent<RotatableGUITexture>());
            }
        }

        GameObject car = Make("Car", x: 60, z: -15, tag: "OtherCar");
        BoxCollider body = car.AddComponent<BoxCollider>();
        body.isTrigger = true;
        body.size = new Vector3(2, 1.5f, 4);
        // The ray origins sit at z 2.5, ahead of the car's 4-long box, so the raycasts do not
        // begin inside the car's own box, which they would skip.
        Make("RayLeft", car, x: -1, z: 2.5f);
        Make("RayRight", car, x: 1, z: 2.5f);
        CivilianCarAI traffic = car.AddComponent<CivilianCarAI>();
        traffic.speedRotateTyre = 360;
        traffic.tyres = new Transform[4];
        // i % 2 * 2 - 1 gives x -1, 1, -1, 1, and the integer i / 2 gives 0, 0, 1, 1, so z is
        // -1.5, -1.5, 1.5, 1.5: two tyres at each end.
        for (int i = 0; i < 4; i++) traffic.tyres[i] = Make("Tyre", car, x: i % 2 * 2 - 1, z: i / 2 * 3 - 1.5f).transform;
        car.AddComponent<AudioSource>().clip = Clip("CarHorn");

        // Each obstacle is both named and tagged with its entry here.
        string[] obstacles = { "Building", "Traffic_Light", "Phone_Booth", "Garden_Bench", "Street_Lamps", "Barriers", "Palm", "Hydrant" };
        for (int i = 0; i < obstacles.Length; i++)
        {
            // The x values run from -12 down to -82 for the eighth entry, all behind a bus that
            // faces +x.
            BoxCollider box = Make(obstacles[i], x: -12 - 10 * i, tag: obstacles[i]).AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(1, 3, 4);
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.parent = parent.transform;
        // The position is local, so x, y and z count from the parent when there is one.
        o.transform.localPosition = new Vector3(x, y, z);
        // This runs after parenting, so activeInHierarchy already reflects the parent; during
        // loading Activated returns at once and leaves the waking to Load.
        o.SetActive(active);
        return o;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>A private field that the inspector would set.</summary>
    static void Set(object script, string field, object value)
    {
        // With DeclaredOnly, each type is asked only for its own fields. A type that lacks the
        // field gives null, which skips the write, so a name that no type declares sets nothing
        // and raises no error.
        for (Type t = script.GetType(); t != null; t = t.BaseType)
            t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.SetValue(script, value);
    }
}
