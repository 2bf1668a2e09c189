// Stand-in for SteamVR (controllers, their devices and the camera rig), written from this
// project's calls; not SteamVR's code. The host sets each device's state as a player's hands
// would; each tracked controller polls its device every frame.
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

namespace Valve.VR
{
    public enum EVRButtonId { k_EButton_Axis0 = 32 }
}

public struct VRControllerAxis_t { public float x, y; }
public struct VRControllerState_t { public VRControllerAxis_t rAxis0; }
public struct ClickedEventArgs { public float padX, padY; }

public delegate void ClickedEventHandler(object sender, ClickedEventArgs e);

public class SteamVR_TrackedController : MonoBehaviour
{
    public uint controllerIndex;
    public VRControllerState_t controllerState;
    public event ClickedEventHandler MenuButtonClicked, TriggerClicked, TriggerUnclicked, PadClicked, PadUnclicked;
    bool menu, trigger, pad;

    void Update()
    {
        SteamVR_Controller.Device device = SteamVR_Controller.Input((int)controllerIndex);
        (controllerState.rAxis0.x, controllerState.rAxis0.y) = (device.padX, device.padY);
        var e = new ClickedEventArgs { padX = device.padX, padY = device.padY };
        if (device.menu && !menu) MenuButtonClicked?.Invoke(this, e);
        if (device.trigger != trigger) (device.trigger ? TriggerClicked : TriggerUnclicked)?.Invoke(this, e);
        if (device.pad != pad) (device.pad ? PadClicked : PadUnclicked)?.Invoke(this, e);
        (menu, trigger, pad) = (device.menu, device.trigger, device.pad);
    }
}

public static class SteamVR_Controller
{
    internal static readonly Dictionary<int, Device> devices = new Dictionary<int, Device>();

    public static Device Input(int deviceIndex)
    {
        if (!devices.TryGetValue(deviceIndex, out Device device)) devices[deviceIndex] = device = new Device();
        return device;
    }

    public class Device
    {
        public bool menu, trigger, pad;
        public float padX, padY;
        public readonly List<ushort> pulses = new List<ushort>();

        /// <summary>
        /// SteamVR's TriggerHapticPulse makes the controller vibrate. This stub only appends the
        /// duration to pulses, which the host reads back.
        /// </summary>
        public void TriggerHapticPulse(ushort durationMicroSec, EVRButtonId buttonId) => pulses.Add(durationMicroSec);
    }
}

public class SteamVR_Camera : MonoBehaviour { public Transform origin, head, offset; }

public static class SteamVR_Render
{
    static SteamVR_Camera top;

    public static SteamVR_Camera Top()
    {
        if (!top)
        {
            var origin = new GameObject("[CameraRig]");
            var head = new GameObject("Camera (head)");
            var offset = new GameObject("Camera (offset)");
            head.transform.SetParent(origin.transform);
            offset.transform.SetParent(origin.transform);
            top = head.AddComponent<SteamVR_Camera>();
            (top.origin, top.head, top.offset) = (origin.transform, head.transform, offset.transform);
        }
        return top;
    }
}
