// The engine's and the devices' part of the start: builds the objects that the game's scenes and
// prefabs would hold, feeds a player's input to the controllers and reads what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Cosmos;
using IceEngine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRTK;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Log of clicks, one "clicked &lt;name&gt;" line each, filled by the buttons and Clickables
    /// built here. Build clears it, and Program prints and clears it after each command.
    /// </summary>
    public static readonly List<string> Events = new List<string>();

    // A root is built inactive: a prefab stays so, a scene object is activated once its fields are set.
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent.transform, false);
        // Set after parenting, so the numbers are relative to the parent: the Jig made at (0, 0,
        // 1) under Lake sits one unit ahead of Lake's origin.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Takes pairs of a field name and its value, as Set(upper, "otherHandle", lower), and hands
    /// each pair to Engine.SetField. The count must be even and every first item a string, or the
    /// cast or fields[i + 1] fails.
    /// </summary>
    static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Engine.SetField(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component, new() => Set(go.AddComponent<T>(), fields);

    static Button MakeButton(string name, GameObject parent, UnityAction action = null)
    {
        var button = Add<Button>(Make(name, parent));
        // Listeners run in the order they were added, so the "clicked" line is logged before the
        // button's own action runs.
        button.onClick.AddListener(() => Events.Add("clicked " + name));
        if (action != null) button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// Makes an inactive root holding a T screen and registers it in Resources under its name. That
    /// is the same name the buttons and Build pass to PushScene, as "Shop".
    /// </summary>
    static GameObject Screen<T>(string name) where T : GameScreen, new() { GameObject go = Make(name); Add<T>(go); Resources.Add(name, go); return go; }

    /// <summary>
    /// The fish and the throwable get this, so Clickable.Clicked logs "clicked &lt;name&gt;".
    /// </summary>
    static void MakeClickable(GameObject go) => Add<Clickable>(go).onClick.AddListener(() => Events.Add("clicked " + go.name));

    /// <summary>
    /// Every screen and the level are registered first. Only then is the ScreenManager root
    /// activated and MainMenu pushed, so all the names it may push exist by then.
    /// </summary>
    public static void Build()
    {
        Engine.Reset();
        Events.Clear();
        // A fresh Configure gives the defaults again on each Build: VR and manual drilling on, no
        // active level.
        Configure.Instance = new Configure();
        Resources.Add("VR/VR_Sky", new Material { name = "VR_Sky" });
        GameObject background = Make("VR_Background");
        Add<VRControllerHolder>(background, "controllerLeft", Make("MenuLeft", background), "controllerRight", Make("MenuRight", background));
        Resources.Add("VR/VR_Background", background);

        GameObject menu = Screen<GameScreen>("MainMenu");
        MakeButton("Shop", menu, () => ScreenManager.Instance.PushScene("Shop"));
        Button demo = MakeButton("DemoButton", menu);
        Add<Animator>(demo.gameObject);
        // The map "Lake" is the name the level is registered under at the end of Build. View
        // reports this button's Animator state.
        Add<DemoCompetitionButton>(demo.gameObject, "map", "Lake", "time", 600, "timeOfDay", TimeOfDay.Morning,
            "competitionType", CompetitionType.Biggest_Fish, "season", Season.Winter, "button", demo);
        Screen<LoadingScene>("LoadingScene");
        GameObject pause = Screen<PauseScene>("PauseScene");
        MakeButton("Resume", pause, () => ScreenManager.Instance.PopScene());
        MakeButton("PauseShop", pause, () => ScreenManager.Instance.PushScene("Shop"));
        ShopScene shop = Screen<ShopScene>("Shop").GetComponent<ShopScene>();
        // View reports this panel open or closed through EquipmentPanel.PanelDisplaying.
        shop.openAtStart = Add<EquipmentPanel>(Make("EquipmentPanel", shop.gameObject));
        MakeButton("Exit", shop.gameObject, shop.OnExit);
        MakeButton("Item", shop.gameObject, () => ScreenManager.Instance.PushScene("ItemDetail"));
        Add<ShopItemDetailWindow>(Make("Window", Screen<GameScreen>("ItemDetail")));
        Resources.Add("Lake", Level());

        GameObject manager = Make("ScreenManager");
        Add<EventSystem>(manager);
        Add<ScreenManager>(manager);
        // This is the only root activated in Build; every other root stays an inactive prefab.
        manager.SetActive(true);
        ScreenManager.Instance.PushScene("MainMenu");
    }

    static GameObject Level()
    {
        // The fish is a root, so it stays an inactive prefab. PlayerFishingLogic.PullUp copies it
        // onto the jig when a fish is on the hook.
        GameObject level = Make("Lake"), player = Make("Player", level), fish = Make("Fish");
        GameObject glow = Make("Glow", fish), meter = Make("DepthMeter", level), jigControls = Make("JigControls", level);
        // Starts hidden; HighlightObject shows it while the mouse pointer is over the fish.
        glow.SetActive(false);
        Add<FishHighlight>(fish, "highlight", glow);
        Add<Rigidbody>(fish);
        Add<SphereCollider>(fish, "radius", 0.2f);
        MakeClickable(fish);
        // The depth indicator starts at 2 m, shown by DepthMeter as "indicator 2.00 m" until
        // PutDown sets another depth.
        var logic = Add<UserPlayerFishingLogic>(player, "fishPrefab", fish, "jig", Make("Jig", level, 0, 0, 1).transform, "HookDepth", 2f);
        Add<FollowCamera>(player);
        GameObject controls = Make("Controls", jigControls);
        // Hidden until JigControls.PutDown shows it; JigControls hides it again each frame the rod
        // is up.
        controls.SetActive(false);

        // These are roots and stay inactive prefabs. View looks for their copies under the hands
        // by names ending in "(Clone)".
        GameObject ui = Make("ControllerUI"), hint = Make("TriggerHint", ui), tutorial = Make("TutorialCanvas");
        Add<TextMesh>(Make("Text", hint));
        Add<ControllerUIObjects>(ui, "model", Make("Placeholder", ui), "trigger", hint, "trackpad", Make("PadHint", ui),
            "menubutton", Make("MenuHint", ui), "triggerTooltip", Make("TriggerTooltip", ui), "padDownTooltip", Make("PadDownTooltip", ui),
            "padUpTooltip", Make("PadUpTooltip", ui), "menuTooltip", Make("MenuTooltip", ui));
        Add<VRTutorial>(tutorial);
        GameObject canvas = Make("ControllerCanvas"), left = Make("LeftController", level, -0.3f, 1, 0), right = Make("RightController", level, 0.3f, 1, 0);
        GameObject rod = Make("Rod", left), debug = Make("DebugCanvas", left), beam = Make("Beam", right);
        var scene = Add<FishingScene>(level);
        foreach (GameObject hand in new[] { left, right })
        {
            // Index 1 for the left hand and 2 for the right are the device numbers Do and View
            // pass to SteamVR_Controller.Input. So "trigger left press" reaches the left hand's
            // tracked controller.
            Add<SteamVR_TrackedController>(hand, "controllerIndex", hand == left ? 1u : 2u);
            Add<SphereCollider>(hand, "radius", 0.05f);
        }
        Add<VRTK_SimplePointer>(right, "pointerObject", beam);
        Add<LineRenderer>(Make("Line", beam));
        Add<LaserPointer>(beam, "laser", beam.transform, "startWidth", 0.01f);
        var line = Add<LineControllerVR>(player);
        object[] common = { "UIObjectPrefab", ui, "canvasPrefab", canvas, "scale", 0.001f, "scene", scene };
        // Set is called on the result because Add takes common as its whole params array and can
        // take no more pairs beside it.
        var leftController = Set(Add<VRControllerFishingLeft>(left, common), "controllerActions", Add<VRTK_ControllerActions>(left),
            "lineController", line, "model", Make("Model", left), "debugCanvas", debug, "handle", Make("Handle", left));
        var rightController = Set(Add<VRControllerFishingRight>(right, common), "controllerActions", Add<VRTK_ControllerActions>(right),
            "tutorialCanvasPrefab", tutorial, "handle", Make("Handle", right),
            "useLure", MakeButton("UseLure", level), "refreshBait", MakeButton("RefreshBait", level));

        var handleMaterial = new Material { name = "Handle" };
        // Builds one drill handle at height y, half a unit ahead, with a trigger box 0.1 a side
        // and the shared material. handleNumber is 1 for the upper handle and 2 for the lower one.
        VRDrillHandle DrillHandle(string name, float y, int number)
        {
            GameObject handle = Make(name, level, 0, y, 0.5f);
            Add<MeshRenderer>(handle, "sharedMaterial", handleMaterial);
            Add<Animation>(handle);
            Add<BoxCollider>(handle, "size", Vector3.one * 0.1f, "isTrigger", true);
            return Add<VRDrillHandle>(handle, "scene", scene, "handleNumber", number, "rotationArrow", Make("Arrow", handle));
        }
        VRDrillHandle upper = DrillHandle("UpperHandle", 0.9f, 1), lower = DrillHandle("LowerHandle", 0.5f, 2);
        // Each handle refers to the other, so these links are set only after both handles exist.
        Set(upper, "otherHandle", lower);
        Set(lower, "otherHandle", upper);

        GameObject throwable = Make("Throwable", level, -1, 0, 2);
        Add<BoxCollider>(throwable, "size", Vector3.one * 0.3f);
        Add<ThrowableObject>(throwable);
        MakeClickable(throwable);
        MakeButton("Pause", level, () => ScreenManager.Instance.PushScene("PauseScene"));
        // A teleport target: FollowCamera.Teleport copies its world scale, so after "teleport
        // Spot" the rig takes scale 2 under an unscaled level.
        Make("Spot", level, 5, 0, 5).transform.localScale = Vector3.one * 2;
        // The scene's fields are set last, once every part they point at exists.
        // FishingScene.RemoveFish lays a fish at fishOnIce, (1, 0, 2).
        Set(scene, "playerLogic", logic, "depthMeter", Add<DepthMeter>(meter, "player", logic, "text", Add<Text>(meter)),
            "JigControls", Add<JigControls>(jigControls, "player", logic, "controls", controls), "rodMovement", Add<RodMovement>(player),
            "leftController", leftController, "rightController", rightController, "rod", rod,
            "fishPanel", Add<FishHighlightPanel>(Make("FishPanel", level)), "fishOnIce", Make("FishOnIce", level, 1, 0, 2).transform);
        return level;
    }

    public static VRControllerBase Controller(string side) =>
        side == "left" ? Object.FindObjectOfType<VRControllerFishingLeft>() : Object.FindObjectOfType<VRControllerFishingRight>();

    // One command of a player's input; each but "frames" and "click" is followed by one frame.
    public static void Do(string command)
    {
        // Empty entries are dropped, so repeated spaces do not shift the words. w[0] is the
        // command and w[1] mostly the side.
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture reads "0.5" the same under any system locale.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        // Device 1 is used only for "left"; every other command, even one without a side, uses
        // device 2.
        SteamVR_Controller.Device device = SteamVR_Controller.Input(w.Length > 1 && w[1] == "left" ? 1 : 2);
        // A one-word command has no hand, so only commands that name a side may use it.
        VRControllerBase hand = w.Length > 1 ? Controller(w[1]) : null;
        switch (w[0])
        {
            // Runs the given number of frames and returns, skipping the extra frame below.
            case "frames": Engine.RunFrames(int.Parse(w[1])); return;
            // Only "press" holds the trigger. The tracked controller sees the change in its next
            // Update and raises TriggerClicked or TriggerUnclicked.
            case "trigger": device.trigger = w[2] == "press"; break;
            case "pad":
                // The assignment is the test. "pad left 0.5 -0.8" presses the pad at x 0.5, y
                // -0.8, while "pad left release" lets go and keeps the last position.
                if (device.pad = w[2] != "release") (device.padX, device.padY) = (F(2), F(3));
                break;
            // The menu is held for one frame so the tracked controller sees a press, then let go.
            // With the frame below, this takes two frames.
            case "menu": device.menu = true; Engine.RunFrames(1); device.menu = false; break;
            case "move": hand.transform.position = new Vector3(F(2), F(3), F(4)); break;
            case "point":
                Vector3 d = new Vector3(F(2), F(3), F(4)) - hand.transform.position;
                // Yaw is atan2(dx, dz), and pitch is minus the angle above the horizontal. A
                // target 2 right and 2 ahead of the hand gives yaw 45, pitch 0.
                hand.transform.rotation = Quaternion.Euler(-Degrees(d.y, (float)Math.Sqrt(d.x * d.x + d.z * d.z)), Degrees(d.x, d.z), 0);
                break;
            case "head": SteamVR_Render.Top().head.localRotation = Quaternion.Euler(0, F(1), 0); break;
            case "click":
                // Clicks the first active Button with that name directly, running no frame. If
                // there is none, First throws.
                Object.FindObjectsOfType<Button>().First(b => b.name == w[1]).OnPointerClick(new PointerEventData(ScreenManager.Instance.EventSystem));
                return;
            case "teleport": Object.FindObjectOfType<FollowCamera>().Teleport(Object.FindObjectsOfType<Transform>().First(t => t.name == w[1])); break;
            case "tutorial":
                // The right controller tied to the tutorial canvas. "hide" hides its UI; any other
                // word shows it.
                VRControllerFishingRight right = Object.FindObjectOfType<VRTutorial>().controller;
                if (w[1] == "hide") right.HideUI();
                else right.ShowUI();
                break;
            case "pulse":
                // "pulse right 3 0.5 0.1 0.2" gives TriggerPulse(3, 0.5, 0.1, 0.2); a four-word
                // command passes just two numbers.
                if (w.Length == 4) hand.TriggerPulse(F(2), F(3));
                else hand.TriggerPulse(int.Parse(w[2]), F(3), F(4), F(5));
                break;
            default: throw new ArgumentException("unknown command: " + command);
        }
        // One frame after each command lets the controllers' Update react before View reads the
        // state.
        Engine.RunFrames(1);
    }

    /// <summary>
    /// Takes y before x, like Math.Atan2, so Degrees(1, 1) is 45 and Degrees(1, 0) is 90.
    /// </summary>
    static float Degrees(float y, float x) => (float)(Math.Atan2(y, x) * 180 / Math.PI);

    /// <summary>
    /// An inactive object ends the search down its branch, since its children are inactive in the
    /// hierarchy too.
    /// </summary>
    public static bool Shown(Transform t, string name) =>
        t.gameObject.activeInHierarchy && (t.name == name || Enumerable.Range(0, t.childCount).Any(i => Shown(t.GetChild(i), name)));

    /// <summary>
    /// Keeps the given order: Names(hand, "Rod", "Model") with only the rod shown gives "[Rod]".
    /// </summary>
    static string Names(Transform t, params string[] names) => "[" + string.Join(", ", names.Where(n => Shown(t, n))) + "]";

    // What the player would see, a line a thing, each "thing: state".
    public static IEnumerable<string> View()
    {
        Transform rig = SteamVR_Render.Top().origin;
        Competition c = Game.CurrentCompetition;
        // The text before each line's first colon is the key Program compares, printing a line
        // only when it changed.
        yield return $"screen: {ScreenManager.Instance.PeekScene(false)}{(ScreenManager.Instance.Transition ? " (transition)" : "")}";
        // Yaw from the forward vector: forward (1, 0, 0) reads "turned 90 deg".
        yield return $"rig: turned {Degrees(rig.forward.x, rig.forward.z):0} deg, scale {rig.localScale.y}, at {rig.position}; sky {RenderSettings.skybox}";
        if (c != null) yield return $"competition: {c.Map}, {c.TimeOfDay}, {c.Type}, {c.Season}, {c.Time} s; active level {Configure.Instance.ActiveLevel}";
        foreach (DemoCompetitionButton b in Object.FindObjectsOfType<DemoCompetitionButton>()) yield return "demo button: " + b.GetComponent<Animator>().state;
        // One enabled flag for each VRTK_UICanvas; SetVRTKRaycaster adds one to a screen that
        // lacks it.
        yield return $"shop: equipment panel {(EquipmentPanel.PanelDisplaying ? "open" : "closed")}, pointer input [{string.Join(", ", Object.FindObjectsOfType<VRTK_UICanvas>().Select(u => u.enabled))}]";
        // The write time to the millisecond makes each new save show as a changed line.
        if (File.Exists(DataManager.SaveFile)) yield return $"save file: {DataManager.SaveFile}, written {File.GetLastWriteTime(DataManager.SaveFile):HH:mm:ss.fff}";
        FishingScene scene = Object.FindObjectOfType<FishingScene>();
        if (!scene) yield break;
        PlayerFishingLogic p = scene.playerLogic;
        yield return $"rod: {p.MyRodState}, line busy {Object.FindObjectOfType<LineControllerVR>().isBusy}, {Names(scene.transform, "Controls")}, depth meter \"{scene.depthMeter.GetComponent<Text>().text}\"";
        foreach (string side in new[] { "left", "right" })
        {
            VRControllerBase hand = Controller(side);
            List<ushort> pulses = SteamVR_Controller.Input(side == "left" ? 1 : 2).pulses;
            yield return $"{side}: trigger hint \"{hand.UI.transform.GetComponentFromChildrenRecursive<TextMesh>().text}\", shown " + Names(hand.transform, "ControllerUI(Clone)", "TriggerHint",
                "TriggerTooltip", "PadDownTooltip", "PadUpTooltip", "MenuTooltip", "ControllerCanvas(Clone)", "TutorialCanvas(Clone)", "Rod", "Model", "Beam");
            // LastOrDefault gives 0 before any pulse. The last count is what the controller's
            // actions recorded.
            yield return $"{side} haptics: {pulses.Count} pulses, last {pulses.LastOrDefault()}; {hand.ControllerActions.pulses.Count} by the actions";
        }
        // Held comes first, then blinking while the handle's Animation plays, then hidden when its
        // renderer is off.
        yield return scene.HoleDrilled ? "drilling: hole drilled" : $"drilling: {scene.DrilledDepth:0.00} m; " + string.Join(", ", Object.FindObjectsOfType<VRDrillHandle>().Select(h =>
            h.name + (h.controllerTouchingMe ? " held" : h.GetComponent<Animation>().isPlaying ? " blinking" : h.GetComponent<MeshRenderer>().enabled ? "" : " hidden")));
        // The first true case wins: hanging, then biting, then got away.
        yield return "fish: " + (scene.HasFishHanging ? "hanging on the jig" : p.FishOnHook ? "biting" : p.FishGotAway ? "got away" : "none") + ", panel " + Names(scene.transform, "FishPanel");
        foreach (FishHighlight f in Object.FindObjectsOfType<FishHighlight>().Where(f => f.gameObject != p.HangingFish))
            yield return $"fish on the ice: at {f.transform.position}, drag {f.drag}, {Names(f.transform, "Glow")}";
        ThrowableObject th = Object.FindObjectOfType<ThrowableObject>();
        // ThrowableObject.StopDrag destroys the object, after which this line reads "gone".
        yield return "throwable: " + (th ? $"at {th.transform.position}, parent {th.transform.parent.name}" : "gone");
        LineRenderer laser = Object.FindObjectOfType<LineRenderer>();
        if (laser) yield return $"laser: length {laser.positions[1].z:0.00}, width {laser.startWidth:0.000}";
    }
}
