/*
 * Tests the limits behind the jobs in JobTests, using its helpers and so starting each test from
 * Level or Host.Build on the same shared singletons. Each test walks one rule through its boundary
 * cases with frame counts and controller positions.
 */
using IceEngine;
using UnityEngine;
using Xunit;
using static JobTests;
using RodState = PlayerFishingLogic.RodState;

// The rules that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void RodLiftNeedsMoreThan20cmInTheWindowTheTimerAndAnIdleLine()
    {
        Level();
        Player.HookDepth = 0.5f;
        Press();
        // At 0.5 m a lift made 60 frames after lowering is not taken, and the rod only rises 45
        // frames later with no further movement.
        Do("frames 60", "move left -0.3 1.3 0");
        Assert.Equal(RodState.Down, Player.MyRodState);
        Do("frames 45");
        Assert.Equal(RodState.Up, Player.MyRodState);
        Press();
        // A rise of 0.2 from y 0 keeps the rod down, and 0.3 raises it, so the rise must exceed 20
        // cm.
        Do("move left -0.3 0 0", "frames 120", "move left -0.3 0.2 0");
        Assert.Equal(RodState.Down, Player.MyRodState);
        Do("move left -0.3 0.3 0");
        Assert.Equal(RodState.Up, Player.MyRodState);
        Press();
        // Two rises of 15 cm each, 60 frames apart, do not add up, because the rise has to fall
        // within one window.
        Do("frames 120", "move left -0.3 0.45 0", "frames 60", "move left -0.3 0.6 0");
        Assert.Equal(RodState.Down, Player.MyRodState);
        Press();
        Player.HookDepth = 10;
        Press();
        // At a depth of 10 the line is still busy after 120 frames, so the lift is ignored.
        Do("frames 120", "move left -0.3 1.6 0");
        Assert.Equal(RodState.Down, Player.MyRodState);
    }

    [Fact]
    public void RodTriggerWaitsForTheHoleAndTheLineAndTakesTheFishFirst()
    {
        Level(true);
        Press();
        // The hole is not drilled yet, so the press is ignored.
        Assert.Equal(RodState.Up, Player.MyRodState);
        Level();
        Press();
        // The second press comes while the line is busy, so the rod stays down.
        Press();
        Assert.Equal(RodState.Down, Player.MyRodState);
        Do("frames 330");
        Press();
        ScreenManager.Instance.PushScene("PauseScene");
        // Even with the pause screen on top, a press lets the hanging fish go before it acts on
        // the rod.
        Press();
        Assert.False(Scene.HasFishHanging);
        Press();
        Assert.Equal(RodState.Up, Player.MyRodState);
        ScreenManager.Instance.PopScene();
        ScreenManager.Instance.PushScene("Shop");
        Engine.RunFrames(2);
        ScreenManager.Instance.PushScene("ItemDetail");
        // With ItemDetail on top, one press closes it back to the shop, and the next closes the
        // panel. The rod stays up throughout.
        Press();
        Assert.Equal("Shop(Clone)", Top);
        Assert.True(EquipmentPanel.PanelDisplaying);
        Press();
        Assert.False(EquipmentPanel.PanelDisplaying);
        Assert.Equal(RodState.Up, Player.MyRodState);
    }

    [Fact]
    public void DrillHandlesHoldTheHandWithinTheirLimitsOneHandAHandle()
    {
        Level(true);
        VRDrillHandle lower = Object.FindObjectsOfType<VRDrillHandle>()[1];
        Do("move left 0 0.9 0.5", "move left 0 0.55 0.5");
        Assert.True(Scene.handle1);
        Assert.Null(lower.controllerTouchingMe);
        Do("move left 0 0.53 0.5");
        // The upper handle holds the hand at y 0.55 but loses it at 0.53, and while it holds the
        // left hand the lower handle stays free.
        Assert.False(Scene.handle1);
        Do("move right 0 0.5 0.5", "move right 0 0.2 0.5");
        Assert.NotNull(lower.controllerTouchingMe);
        Do("move right 0 0.05 0.5");
        // The lower handle takes the right hand at y 0.2 and loses it at 0.05.
        Assert.Null(lower.controllerTouchingMe);
    }

    [Fact]
    public void BackIsRefusedInATransitionAndOnTheLastScreen()
    {
        Host.Build();
        Do("click Shop", "frames 2");
        // Calling PanelOpen with null closes the panel and destroys it.
        EquipmentPanel.PanelOpen(null);
        Assert.False(EquipmentPanel.PanelDisplaying);
        Assert.Null(Find<EquipmentPanel>());
        ScreenManager.Instance.PopScene();
        // Back on the main menu, the last screen, leaves the main menu in place.
        ScreenManager.Instance.Back();
        Assert.Equal("MainMenu(Clone)", Top);
        ScreenManager.Instance.PushScene("Lake");
        Engine.RunFrames(2);
        ScreenManager.Instance.ReplaceScene("PauseScene");
        Do("menu left");
        Assert.Equal("MainMenu(Clone)", ScreenManager.Instance.PeekScene(true).name);
    }

    [Fact]
    public void ReleaseLetsGoOfAHeldFishBeforeAThrowable()
    {
        Level();
        Bite();
        FishOnIce();
        Do("point right -1 0 2", "trigger right press", "tutorial hide", "trigger right release", "tutorial show");
        Do("point right 1 0 2", "trigger right press", "trigger right release");
        // The throwable released while the tutorial was hidden is still held, so the next release
        // lets go of the fish and leaves the throwable in place.
        Assert.Equal(0.05f, Find<FishHighlight>().drag);
        Assert.NotNull(Find<ThrowableObject>());
    }

    [Fact]
    public void AFishWithNoGotAwayTimeStaysOnAndAnUnknownTextKeyComesBack()
    {
        Level();
        Bite();
        // A got-away time of -1 keeps the fish hooked for 600 frames.
        Player.SetFishGotAwayTime(-1);
        Do("frames 600");
        Assert.True(Player.FishOnHook);
        // An unknown key comes back unchanged.
        Assert.Equal("#NO_SUCH_KEY", Translate.String("#NO_SUCH_KEY"));
    }
}
