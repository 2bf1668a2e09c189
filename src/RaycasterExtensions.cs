using VRTK;

namespace UnityEngine.VR.Utilities
{
    public static class RaycasterExtensions
    {
        //Turns VRTK pointer input on the screen's canvas on or off
        public static void SetVRTKRaycaster(this Component screen, bool on)
        {
            VRTK_UICanvas canvas = screen.GetComponent<VRTK_UICanvas>();
            if (canvas == null)
                canvas = screen.gameObject.AddComponent<VRTK_UICanvas>();
            canvas.enabled = on;
        }
    }
}
