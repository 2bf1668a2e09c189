/*
 * A screen with nothing of its own; Load pushes it onto the ScreenManager by name.
 */
using IceEngine;

public class LoadingScene : GameScreen
{
    public static void Load()
    {
        ScreenManager.Instance.PushScene("LoadingScene");
    }
}
