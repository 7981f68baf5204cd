// The start: does the engine's part for the gameplay scene and no more. It registers blank
// placeholder prefabs for what MainGameplay loads, builds the scene that it runs in, then runs
// frames and reads commands, one a line, printing what the HUD shows after each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// main and menu are shared by Start, Frames, Command and Status: main is the MainGameplay of the
/// scene last built and is replaced on each rebuild; once menu is true no frame runs and Main stops
/// reading.
/// </summary>
public static class Game {
    public static MainGameplay main;
    public static bool menu;

    /// <summary>Each button's own touch id, by its name.</summary>
    static readonly List<string> touchIds = new List<string>();
    /// <summary>
    /// The seven HUD panels, in the order in which Status names those whose own active flag is set.
    /// </summary>
    static GameObject[] panels;

    /// <summary>args: map level, then any of freeride, mph, buttons (steering buttons instead of tilt), night.</summary>
    public static void Start(params string[] args) {
        // The two numbers are positional and parsed with int.Parse, so they must come before any
        // flag word; a flag word in their place throws a FormatException. When they are missing,
        // the map is 0 and the level is 1.
        Level.map = args.Length > 0 ? int.Parse(args[0]) : 0;
        Level.level = args.Length > 1 ? int.Parse(args[1]) : 1;
        Level.freeride = args.Contains("freeride") ? 1 : 0;
        PlayerPrefs.SetInt("speed", args.Contains("mph") ? 1 : 0);
        PlayerPrefs.SetInt("driving_mode", args.Contains("buttons") ? 1 : 0);
        RegisterPrefabs(args.Contains("night"));
        menu = false;
        // Dropping a pending scene request and every scene root lets Start run again in one
        // process; registered prefabs are no longer roots, so Clear spares them.
        Application.requestedLevel = null;
        Engine.Clear();
        BuildScene();
        // One frame runs the Start of every active script before Main prints the first status.
        Frames(1);
    }

    /// <summary>
    /// The parent is set before the active flag, so an object made under the inactive Gameplay root
    /// is activated only together with that root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true) {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new() {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static UILabel Label(string name, GameObject parent, string text, bool active = true) {
        UILabel l = Add<UILabel>(name, parent, active);
        l.text = text;
        return l;
    }

    /// <summary>An on-screen button: an InputController with the one role flag set, named by its role.</summary>
    static InputController Button(string role, GameObject parent) {
        // Game.main must already be set, and BuildScene sets it first. The role names both the
        // object, which press finds with GameObject.Find, and a public bool field of
        // InputController set by reflection; a role with no such field leaves GetField null, and
        // SetValue then throws.
        InputController button = Add<InputController>(role, parent);
        button.main = main;
        typeof(InputController).GetField(role).SetValue(button, true);
        return button;
    }

    static GameObject Trigger(string name, string tag, GameObject parent, float z) {
        GameObject t = Obj(name, parent);
        t.tag = tag;
        t.AddComponent<Collider>();
        t.transform.position = new Vector3(0, 0, z);
        return t;
    }

    static void RegisterPrefabs(bool night) {
        foreach (string name in new[] { "city0", "city1", "city2", "outside0", "outside1", "outside2" }) {
            GameObject map = Obj(name);
            Obj("SpawnPoint", map);
            DrawWaypoints path = Add<DrawWaypoints>("path", map);
            path.max_cars = 2;
            // Six points at x 4, 30 apart in z: point0 at 110 up to point5 at 260.
            for (int i = 0; i < 6; i++) Obj("point" + i, path.gameObject).transform.position = new Vector3(4, 0, 110 + 30 * i);
            map.AddComponent<MapSettings>().waypoints = new[] { path };
            Trigger("solid_line", "linie_continua", map, 50);
            Trigger("highway_lane", "no_blinker_hw", map, 80);
            // Register takes the object out of the scene roots, so it never shows in Engine.Active
            // and outlives Engine.Clear.
            Resources.Register("Maps/" + name, map);
            Resources.Register("Maps/" + name + "b", Obj(name + "b"));
        }

        GameObject level = Obj("level");
        LevelSettings settings = level.AddComponent<LevelSettings>();
        if (night) {
            settings.headlights_on = settings.rain = true;
            settings.AmbientLightColor = new Color(.2f, .2f, .3f);
        }
        // One LevelSettings object serves free-ride maps 0 to 4 and levels 0 to 7 of each; any
        // other map or level gets null from Resources.Load.
        for (int m = 0; m < 5; m++) {
            Resources.Register("Levels/FreeRide/map" + m, level);
            for (int l = 0; l < 8; l++) Resources.Register("Levels/Map" + m + "/level" + l, level);
        }

        // The prefab's path uses Level.vehicle as it is now; a later change of Level.vehicle needs
        // a new registration under the new path.
        GameObject bike = Obj("bike" + Level.vehicle);
        bike.AddComponent<BikeControl>();
        Vehicle vehicle = bike.AddComponent<Vehicle>();
        // These fields point inside the bike prefab; the Clone behind Instantiate re-points them
        // at the copy's own objects and components.
        vehicle.stop_lights = Obj("stop_lights", bike, false);
        CarCameras cams = bike.AddComponent<CarCameras>();
        cams.interiorCamera = Obj("interior_camera", bike).transform;
        cams.interiorCamera.localPosition = new Vector3(0, 1.2f, 0.3f);
        cams.CameraLookAtPoint = Obj("look_at", bike).transform;
        cams.CameraLookAtPoint.localPosition = new Vector3(0, 1, 0);
        bike.AddComponent<LinieContinua>().vehicle = vehicle;
        bike.AddComponent<Collider>();
        Resources.Register("Vehicles/bike" + Level.vehicle, bike);

        // Copies keep the traffic tag, so Status can count them; their Light is what AI_Traffic
        // switches with headlights_on.
        GameObject car = Obj("car");
        car.tag = "traffic";
        car.AddComponent<Light>();
        Resources.Register("Traffic/car", car);
        Resources.Register("FX_Rain", Obj("FX_Rain"));
        Resources.Register("FX_Snow", Obj("FX_Snow"));
    }

    static void BuildScene() {
        // The root stays inactive until the last step, so no script runs Awake or OnEnable before
        // every field below is wired.
        GameObject root = Obj("Gameplay", null, false);
        GameObject cam = Obj("Camera", root);
        cam.AddComponent<Camera>();
        CameraControl control = cam.AddComponent<CameraControl>();
        control.m_camInt = cam.AddComponent<CamInterior>();
        cam.AddComponent<CamMouseOrbit>();

        main = Add<MainGameplay>("Main", root);
        main.main_camera = control;
        main.sun_light = Add<Light>("Sun", root);
        main.Panel_Dashboard = Obj("Dashboard", root);
        main.Panel_Left = Obj("Left", root);
        main.Panel_Right = Obj("Right", root);
        main.Panel_Pause = Obj("Pause", root, false);
        main.Panel_WinFail = Obj("WinFail", root, false);
        main.Panel_Tutorial = Obj("Tutorial", root, false);
        main.Panel_Exam = Obj("Exam", root, false);
        panels = new[] { main.Panel_Dashboard, main.Panel_Left, main.Panel_Right, main.Panel_Pause, main.Panel_WinFail, main.Panel_Tutorial, main.Panel_Exam };

        main.vehSpeedLabel = Label("speed", main.Panel_Dashboard, "0");
        main.metrics = Label("metrics", main.Panel_Dashboard, "");
        main.analogSpeedo = Obj("needle", main.Panel_Dashboard).transform;
        main.sprite_low_beam = Add<UISprite>("low_beam", main.Panel_Dashboard, false);
        main.sprite_high_beam = Add<UISprite>("high_beam", main.Panel_Dashboard, false);
        main.sprite_blink_left = Add<UISprite>("blink_left_sprite", main.Panel_Dashboard, false);
        main.sprite_blink_right = Add<UISprite>("blink_right_sprite", main.Panel_Dashboard, false);
        main.xp_text = Obj("xp_text", root);
        main.xp_label = Label("xp", root, "0 XP");
        main.freeride_text = Obj("freeride_text", root);
        main.mistakes = Label("mistakes", root, "0 Mistakes");
        main.transition = Add<UISprite>("transition", root);
        main.popup = Add<Popup>("Popup", root);
        main.popup.popup = Label("popup_label", main.popup.gameObject, "", false);

        main.tuts_panels = Enumerable.Range(0, 3).Select(i => Obj("tut" + i, main.Panel_Tutorial, i == 0)).ToArray();
        GameObject hint = Obj("hint", main.Panel_Tutorial);
        hint.AddComponent<Tutorial>().tut = hint;
        Button("tut_next", main.Panel_Tutorial);
        Button("tut_skip", main.Panel_Tutorial);
        Button("close_exam", main.Panel_Exam);

        main.wf_title = Label("wf_title", main.Panel_WinFail, "");
        main.wf_xp_label = Label("wf_xp", main.Panel_WinFail, "");
        main.with_next = Obj("with_next", main.Panel_WinFail);
        main.without_next = Obj("without_next", main.Panel_WinFail);
        // The button hangs under with_next, so press finds it only while with_next and the WinFail
        // panel are both active.
        Button("wf_btn_nextlevel", main.with_next);
        main.plus_500_fb = Obj("plus_500", Button("share_fb", main.Panel_WinFail).gameObject);
        main.plus_500_google = Obj("plus_500", Button("share_g", main.Panel_WinFail).gameObject);

        foreach (string role in new[] { "pause_btn_resume", "pause_btn_restart", "pause_btn_mainmenu" }) Button(role, main.Panel_Pause);
        foreach (string role in new[] { "accelerate", "blink_right", "cruise_control" }) Button(role, main.Panel_Right);
        foreach (string role in new[] { "brake", "blink_left" }) Button(role, main.Panel_Left);
        foreach (string role in new[] { "pause", "camera", "gear_up", "gear_down" }) Button(role, main.Panel_Dashboard);
        main.btn_steer_left = Button("steer_left", main.Panel_Left).gameObject;
        main.btn_steer_right = Button("steer_right", main.Panel_Right).gameObject;
        InputController lights = Button("lights_switch", main.Panel_Dashboard);
        lights.switcher = Obj("switcher", lights.gameObject).transform;

        // This wakes each script of the root and of every child whose own flag is set; panels made
        // inactive wait until they are shown, and Start waits for the next frame.
        root.SetActive(true);
    }

    /// <summary>Runs frames; a scene request is carried out at the end of its frame, as the loading scene would.</summary>
    public static void Frames(int n) {
        for (int i = 0; i < n && !menu; i++) {
            Engine.Step();
            if (Application.requestedLevel == null) continue;
            Application.requestedLevel = null;
            // Only Level.loadGame decides what follows, not the scene name that was asked for; the
            // rebuilt scene's scripts run Start in the next Step.
            Engine.Clear();
            if (Level.loadGame == 1) BuildScene(); else menu = true;
        }
    }

    /// <summary>
    /// Each name keeps its index in first-use order for the whole run, so a press and a release of
    /// one name share a touch id: after press accelerate and then press brake, release accelerate
    /// uses 0 again.
    /// </summary>
    static int TouchId(string name) {
        if (!touchIds.Contains(name)) touchIds.Add(name);
        return touchIds.IndexOf(name);
    }

    /// <summary>Runs one command and returns what the player sees after it.</summary>
    public static string Command(string line) {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = w.Length > 1 ? w[1] : "";
        switch (w.Length == 0 ? "" : w[0]) {
            case "":
                return Status();
            case "frames":
                Frames(int.Parse(arg));
                return Status();
            case "press":
                GameObject button = GameObject.Find(arg);
                // GameObject.Find sees only active objects, so a button on a hidden panel gives
                // this answer and no frame runs.
                if (button == null) return arg + " is not shown";
                UICamera.Press(button, TouchId(arg), new Vector2(0, 0));
                break;
            case "release":
                UICamera.Release(TouchId(arg));
                break;
            case "tap":
                // Press and release each run a frame, so a tap spans two frames and reports the
                // status after the release.
                string pressed = Command("press " + arg);
                if (pressed.EndsWith("not shown")) return pressed;
                return Command("release " + arg);
            case "tilt":
                // The tilt stays until it is changed, because Engine.Step clears only keys and
                // touches.
                Input.acceleration = new Vector3(float.Parse(arg), 0, 0);
                break;
            case "escape":
                // The key is cleared at the end of the frame run below, so it is seen for exactly
                // one frame.
                Input.keysDown.Add(KeyCode.Escape);
                break;
            case "drag":
                // The moved touch is seen in this frame and the ended touch in the next, so a drag
                // spans two frames; both the x and the y word are needed.
                Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(arg), float.Parse(w[2])) });
                Frames(1);
                Input.touches.Add(new Touch { phase = TouchPhase.Ended });
                break;
            case "enter":
                // The named object must be active, or Find gives null; its collider goes to each
                // script on the bike as OnTriggerEnter.
                main.bikeController.gameObject.SendMessage("OnTriggerEnter", GameObject.Find(arg).GetComponent<Collider>());
                break;
            case "finish":
                main.WinFail(true);
                break;
            default:
                return "unknown command: " + line;
        }
        Frames(1);
        return Status();
    }

    /// <summary>One line of what the player sees.</summary>
    public static string Status() {
        if (menu) return "the main menu is asked for; it is no part of this code";
        List<string> s = new List<string> { "speed " + main.vehSpeedLabel.text + " " + main.metrics.text,
            "needle " + main.analogSpeedo.eulerAngles.z.ToString("0"),
            main.xp_label.gameObject.activeInHierarchy ? "xp " + main.xp_label.text : "free ride" };
        if (main.popup.popup.gameObject.activeInHierarchy) s.Add("popup \"" + main.popup.popup.text.Replace("\n", " ") + "\"");
        if (main.mistakes.gameObject.activeInHierarchy) s.Add("mistakes \"" + main.mistakes.text + "\"");
        if (main.Panel_WinFail.activeSelf) s.Add("result " + main.wf_title.text + " " + main.wf_xp_label.text);
        s.Add("panels " + string.Join(",", panels.Where(p => p.activeSelf).Select(p => p.name)));
        if (Time.timeScale == 0) s.Add("paused");
        // Left wins if both flags are set; Vehicle.TurnSignals never sets both.
        s.Add("blinkers " + (main.vehicle.leftBlinkers ? "left" : main.vehicle.rightBlinkers ? "right" : "off"));
        s.Add("headlights " + main.vehicle.headlight_phase);
        s.Add("camera " + (main.main_camera.m_camInt.enabled ? "inside" : "outside"));
        // Prefabs are out of the scene, so only instantiated cars count.
        s.Add("traffic " + GameObject.FindGameObjectsWithTag("traffic").Length);
        s.Add("bike " + main.bikeController.transform.position);
        return string.Join(" | ", s);
    }

    static void Main(string[] args) {
        Start(args);
        Console.WriteLine(Status());
        string line;
        while (!menu && (line = Console.ReadLine()) != null) Console.WriteLine(Command(line));
    }
}
