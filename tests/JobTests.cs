/*
 * Drives the game end to end through a test host. Each test builds the example, usually pushes the
 * Lake level, then feeds text commands (trigger, pad, move, point, click, frames) through Host.Do
 * and checks the screen stack, the player's rod state, which objects are shown and the events Host
 * records. The static helpers at the top are also used by RuleTests through using static. They
 * build on each other, so Level comes first and Bite comes before FishOnIce. Every test works on
 * the same singletons (ScreenManager, Configure, DataManager), which is why parallel test runs are
 * turned off for the assembly.
 */
using System;
using System.IO;
using IceEngine;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using RodState = PlayerFishingLogic.RodState;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the example's builder and a player's input.
public class JobTests
{
    /// <summary>
    /// Commands run in order, so a "frames N" placed between two inputs sets how much game time
    /// passes between them.
    /// </summary>
    internal static void Do(params string[] commands) { foreach (string c in commands) Host.Do(c); }
    /// <summary>
    /// FindObjectOfType gives null when no such component exists, and tests rely on that to prove
    /// an object was destroyed.
    /// </summary>
    internal static T Find<T>() where T : Component => Object.FindObjectOfType<T>();
    /// <summary>
    /// Scene names carry Unity's "(Clone)" suffix because the screens are instantiated, so asserts
    /// compare against names like "Lake(Clone)".
    /// </summary>
    internal static string Top => ScreenManager.Instance.PeekScene(false).name;
    internal static FishingScene Scene => Find<FishingScene>();
    /// <summary>
    /// This goes through Scene, so it can only be used after Level has pushed a level that has a
    /// FishingScene.
    /// </summary>
    internal static PlayerFishingLogic Player => Scene.playerLogic;
    /// <summary>
    /// The search is rooted at the level's transform, so objects outside the FishingScene hierarchy
    /// never count as shown.
    /// </summary>
    internal static bool Shown(string name) => Host.Shown(Scene.transform, name);
    /// <summary>
    /// The rod hint is taken as the first TextMesh found under the left controller's UI.
    /// </summary>
    internal static string Hint => Host.Controller("left").UI.transform.GetComponentFromChildrenRecursive<TextMesh>().text;

    // The level on the main menu; without manual drilling the hole is drilled by itself in 3 s.
    internal static void Level(bool manualDrilling = false, bool vr = true)
    {
        Host.Build();
        Configure.Instance.ManualDrilling = manualDrilling;
        Configure.Instance.VR = vr;
        ScreenManager.Instance.PushScene("Lake");
        // Manual drilling gets only 3 frames, so the drill is still waiting for the hands;
        // otherwise 200 frames give the automatic drilling time to finish before the test starts.
        Engine.RunFrames(manualDrilling ? 3 : 200);
    }

    // The jig lowered to 2 m at 1 m/s, where a fish bites after 3 s.
    internal static void Press() => Do("trigger left press", "trigger left release");
    /// <summary>
    /// A single Press lowers the jig, and the 330 frames that follow cover the descent and the wait
    /// for the bite.
    /// </summary>
    internal static void Bite() { Press(); Do("frames 330"); }
    /// <summary>
    /// After Bite, the first Press lifts the fish so it hangs, and the second lets it go onto the
    /// ice, as FishBitesHangsGetsAwayOrIsLetGo shows.
    /// </summary>
    internal static void FishOnIce() { Press(); Press(); }

    [Fact]
    public void MenuBackgroundTurnsTheRigAndTheLevelRemovesIt()
    {
        Host.Build();
        Do("head -40", "frames 2");
        Vector3 gaze = SteamVR_Render.Top().origin.forward;
        // The angle comes from Atan2(x, z) in degrees, which is the rig's yaw measured from +z. It
        // must equal 65 to one decimal place.
        Assert.Equal(65, Math.Atan2(gaze.x, gaze.z) * 180 / Math.PI, 1);
        Assert.Equal("VR_Sky(Clone)", RenderSettings.skybox.name);
        Assert.Equal(ScreenManager.Instance.transform, Find<VRControllerHolder>().transform.parent);
        ScreenManager.Instance.PushScene("Lake");
        Engine.RunFrames(2);
        // Pushing the level destroys the menu's controller holder and removes the BackgroundVR
        // component.
        Assert.Null(Find<VRControllerHolder>());
        Assert.False(ScreenManager.Instance.GetComponent<BackgroundVR>());
    }

    [Fact]
    public void DemoButtonSlidesInAndStartsTheCompetition()
    {
        Host.Build();
        Engine.RunFrames(6);
        Animator animator = Find<DemoCompetitionButton>().GetComponent<Animator>();
        // The button is still hidden after 6 frames and starts its ShowFromLeft animation on the
        // 7th frame.
        Assert.Equal("HideToLeft", animator.state);
        Engine.RunFrames(1);
        Assert.Equal("ShowFromLeft", animator.state);
        Do("click DemoButton");
        Assert.Equal("LoadingScene(Clone)", Top);
        // The click first shows the loading screen while a transition is running, and one frame
        // later the Lake level replaces it.
        Assert.True(ScreenManager.Instance.Transition);
        Assert.Equal("Lake", Cosmos.Game.CurrentCompetition.Map);
        Assert.Equal("Lake", Configure.Instance.ActiveLevel);
        Engine.RunFrames(1);
        Assert.Equal("Lake(Clone)", Top);
    }

    [Fact]
    public void ControllersGetTheirUIAndCanvasWithTooltipsHidden()
    {
        Level();
        VRControllerBase right = Host.Controller("right");
        Assert.Equal(right.transform, right.UI.transform.parent);
        Assert.False(Host.Shown(right.UI.transform, "Placeholder"));
        Assert.Equal(new Vector3(0, 0.1f, 0), right.Canvas.transform.localPosition);
        Assert.Equal(0.001f, right.Canvas.transform.localScale.y);
        foreach (string tooltip in new[] { "TriggerTooltip", "PadDownTooltip", "PadUpTooltip", "MenuTooltip" })
            Assert.False(Host.Shown(right.transform, tooltip));
        right.SetTooltip(VRControllerBase.Tooltip.Menu, true);
        Assert.True(Host.Shown(right.transform, "MenuTooltip"));
        // A controller created outside the rig gets no UI, so UI can be null.
        Assert.Null(new GameObject("Bare").AddComponent<VRControllerBase>().UI);
    }

    [Fact]
    public void MenuButtonGoesBack()
    {
        Level();
        Do("menu left");
        Assert.Equal("MainMenu(Clone)", Top);
    }

    [Fact]
    public void PulsesAndBurstsReachTheController()
    {
        Level();
        SteamVR_Controller.Device device = SteamVR_Controller.Input(1);
        Host.Controller("left").TriggerPulse(0.5f, 0.1f);
        Engine.RunFrames(10);
        Assert.Equal(6, device.pulses.Count);
        // Over 10 frames the 0.5 s pulse comes out as 6 device pulses of 1999 each, and
        // ControllerActions logs the same 6.
        Assert.All(device.pulses, p => Assert.Equal(1999, p));
        Assert.Equal(6, Host.Controller("left").ControllerActions.pulses.Count);
        // The device log is cleared, so the counts below cover only the four-argument burst: 3
        // pulses within 8 frames and 9 after 28.
        device.pulses.Clear();
        Host.Controller("left").TriggerPulse(3, 0.05f, 0.1f, 1);
        Engine.RunFrames(8);
        Assert.Equal(3, device.pulses.Count);
        Engine.RunFrames(20);
        Assert.Equal(9, device.pulses.Count);
    }

    [Fact]
    public void RodTriggerLowersAndRaisesTheJig()
    {
        Level();
        Do("trigger left press");
        Assert.Equal(RodState.Down, Player.MyRodState);
        // While the jig is moving the line reports busy.
        Assert.True(Find<LineControllerVR>().isBusy);
        Assert.True(Shown("Controls"));
        Do("trigger left release", "frames 125");
        // 125 frames after the release the line is idle and the jig sits at the 2 m depth.
        Assert.False(Find<LineControllerVR>().isBusy);
        Assert.Equal(2, Player.JigDepth);
        Do("trigger left press", "frames 1");
        Assert.Equal(RodState.Up, Player.MyRodState);
        Assert.False(Shown("Controls"));
    }

    [Fact]
    public void LiftingTheRodPullsTheJigUp()
    {
        Level();
        // With no trigger, moving the lowered rod up to y 1.3 after 130 frames raises it.
        // RuleTests covers the limits of this gesture.
        Do("trigger left press", "frames 130", "move left -0.3 1.3 0");
        Assert.Equal(RodState.Up, Player.MyRodState);
    }

    [Fact]
    public void PadMovesTheDepthIndicator()
    {
        Level();
        // Holding the pad at 0.9 up for 59 frames moves the hook depth to 1.9, checked to three
        // decimal places.
        Do("pad left 0 0.9", "frames 59", "pad left release");
        Assert.Equal(1.9, Player.HookDepth, 3);
    }

    [Fact]
    public void RodHintsFollowTheRodAndTheFirstPresses()
    {
        Level();
        Assert.Equal("Lower jig", Hint);
        Assert.True(Shown("TriggerTooltip"));
        Do("trigger left press");
        Assert.Equal("Raise jig", Hint);
        // Each tooltip hides after its first use, while the hint text follows the rod state.
        Assert.False(Shown("TriggerTooltip"));
        Assert.True(Shown("PadDownTooltip"));
        Do("pad left 0 0.5");
        Assert.False(Shown("PadDownTooltip"));
        Do("pad left release", "frames 320", "trigger left release", "trigger left press");
        Assert.Equal("Release fish", Hint);
    }

    [Fact]
    public void FishBitesHangsGetsAwayOrIsLetGo()
    {
        Level();
        Do("trigger left press", "trigger left release", "frames 280");
        // After 280 frames there is no bite yet, but 50 frames more (330 in all, as in Bite) there
        // is one.
        Assert.False(Player.FishOnHook);
        Do("frames 50", "trigger left press");
        Assert.True(Scene.HasFishHanging);
        Do("trigger right press", "frames 1");
        Assert.Null(Find<FishHighlight>());
        // Lowering again with the fish on and waiting 500 frames lets the fish get away, and the
        // next cycle leaves nothing hanging.
        Do("trigger left release", "trigger left press", "frames 500");
        Assert.True(Player.FishGotAway);
        Do("trigger left release", "trigger left press");
        Assert.False(Scene.HasFishHanging);
    }

    [Fact]
    public void PointerHighlightsAndClicks()
    {
        Level();
        Bite();
        FishOnIce();
        Do("point right 1 0 2");
        Assert.True(Shown("Glow"));
        new GameObject("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(0, 1, 5);
        // The wall collider at z 5 takes the ray, so the fish loses its glow.
        Do("point right 0 1 5");
        Assert.False(Shown("Glow"));
        Do("point right 1 0 2", "trigger right press");
        Assert.Contains("clicked Fish", Host.Events);
    }

    [Fact]
    public void GrabbedFishIsPushedThenPinnedAndFallsSlowlyWhenLetGo()
    {
        Level();
        Bite();
        FishOnIce();
        Do("point right 1 0 2", "trigger right press", "frames 1");
        FishHighlight fish = Find<FishHighlight>();
        // On the first frame after the grab the fish is given a velocity toward the hand.
        Assert.True(fish.velocity.magnitude > 0);
        Assert.False(Shown("FishPanel") || Shown("Beam") || Host.Controller("right").UI.activeSelf);
        Do("frames 60");
        Transform hand = Host.Controller("right").transform;
        // After 60 frames the fish is pinned 2.5 forward and 1.8 below the hand with zero
        // velocity.
        Assert.Equal(0, Vector3.Distance(hand.position + hand.forward * 2.5f - hand.up * 1.8f, fish.transform.position), 3);
        Assert.Equal(Vector3.zero, fish.velocity);
        Do("trigger right release");
        // On release the drag is set to 0.05, which makes the fall slow, and the UI hidden during
        // the grab comes back.
        Assert.Equal(0.05f, fish.drag);
        Assert.True(Shown("FishPanel") && Shown("Beam") && Host.Controller("right").UI.activeSelf);
    }

    [Fact]
    public void ThrowableFollowsTheHandAndIsGoneWhenLetGo()
    {
        Level();
        Do("point right -1 0 2", "trigger right press");
        // The throwable at (-1, 0, 2) is parented to the right hand while held and destroyed on
        // release.
        Assert.Equal(Host.Controller("right").transform, Find<ThrowableObject>().transform.parent);
        Assert.False(Shown("Beam"));
        Do("trigger right release");
        Assert.Null(Find<ThrowableObject>());
        Assert.True(Shown("Beam"));
    }

    [Fact]
    public void PadTopAndBottomClickTheBaitButtonsOnly()
    {
        Level();
        foreach (string pad in new[] { "0.2 0.9", "0 -0.9", "0.9 0.3", "-0.9 -0.3", "0 0.05" }) Do("pad right " + pad, "pad right release");
        // Of the five pad presses only the top one (0.2, 0.9) and the bottom one (0, -0.9) click
        // anything. The side presses and the near-centre press (0, 0.05) record no event.
        Assert.Equal(new[] { "clicked RefreshBait", "clicked UseLure" }, Host.Events);
    }

    [Fact]
    public void TutorialHidesTheUIAndPauseShowsItAgain()
    {
        Level();
        VRTutorial tutorial = Find<VRTutorial>();
        Assert.Equal(Host.Controller("right").transform, tutorial.transform.parent);
        Do("tutorial hide");
        Assert.False(Shown("Beam") || Shown("FishPanel"));
        Do("click Pause");
        Assert.True(Shown("Beam") && Shown("FishPanel"));
        Do("click Resume");
        // Resume hides the beam again because the tutorial is still hidden, and only showing the
        // tutorial brings it back.
        Assert.False(Shown("Beam") || Host.Controller("right").UI.activeSelf);
        Do("tutorial show");
        Assert.True(Shown("Beam") && Host.Controller("right").UI.activeSelf);
    }

    [Fact]
    public void TwoHandsDrillTheHoleManually()
    {
        Level(true);
        Assert.True(Find<VRDrillHandle>().GetComponent<Animation>().isPlaying);
        Assert.True(Shown("Model") && !Shown("Rod"));
        // The left hand holds the upper handle at y 0.9, and the right hand makes a small loop at
        // y 0.5. After two frames the hole is drilled and the rod replaces the drill model.
        Do("move left 0 0.9 0.5", "move right 0 0.5 0.5", "move right 0.1 0.5 0.5", "move right 0.1 0.5 0.6", "move right 0 0.5 0.6", "frames 2");
        Assert.True(Scene.HoleDrilled);
        Assert.True(Shown("Rod") && !Shown("Model"));
        Assert.False(Find<VRDrillHandle>().GetComponent<Animation>().isPlaying);
        Level();
        // With automatic drilling the handle stays in the scene but is not rendered, and in non-VR
        // manual mode there is no handle at all.
        Assert.False(Find<VRDrillHandle>().GetComponent<MeshRenderer>().enabled);
        Level(true, false);
        Assert.Null(Find<VRDrillHandle>());
    }

    [Fact]
    public void LaserFollowsTheBeamAndTheRigsScale()
    {
        Level();
        LineRenderer line = Find<LineRenderer>();
        Do("point right -1 0 2");
        Assert.Equal(Find<LaserPointer>().transform.localScale.z, line.positions[1].z);
        // The line's end equals the pointer's z scale, which here is 2.39 to two decimal places.
        Assert.Equal(2.39, line.positions[1].z, 2);
        Assert.Equal(0.01f, line.startWidth);
        Do("teleport Spot");
        // Teleporting to Spot doubles the line width from 0.01 to 0.02, so the width follows the
        // rig's scale.
        Assert.Equal(0.02f, line.startWidth);
    }

    [Fact]
    public void ShopTakesPointerInputOpensItsPanelAndSavesOnExit()
    {
        // Gives the test a fresh temporary config directory, so the value read back at the end can
        // only come from this run's save.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
        Host.Build();
        Do("click Shop", "frames 2");
        Assert.True(Find<VRTK.VRTK_UICanvas>().enabled);
        Assert.True(EquipmentPanel.PanelDisplaying);
        Do("click Item");
        Assert.False(Object.FindObjectsOfType<VRTK.VRTK_UICanvas>()[0].enabled);
        // The item detail screen is popped first, so Exit leaves the shop itself.
        ScreenManager.Instance.PopScene();
        DataManager.Instance.Stats[Statistics.STAT_FISHES_CAUGHT] = 4;
        Do("click Exit");
        Assert.Equal("MainMenu(Clone)", Top);
        // A new DataManager reads back the statistic that Exit saved.
        Assert.Equal(4, new DataManager().Stats[Statistics.STAT_FISHES_CAUGHT]);
    }
}
