/*
 * Raises onPause when the ScreenManager activates this screen and onUnpause when it deactivates
 * it, so other code can react to pausing.
 */
using System;
using IceEngine;

public class PauseScene : GameScreen
{
    public static event Action onPause;
    public static event Action onUnpause;

    public override void OnActivate()
    {
        base.OnActivate();
        if (onPause != null)
            onPause();
    }

    public override void OnDeactivate()
    {
        base.OnDeactivate();
        if (onUnpause != null)
            onUnpause();
    }
}
