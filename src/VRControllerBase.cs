using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Valve.VR;
using VRTK;
using IceEngine;

//MonoBehaviour script that all VR controllers derive from
public class VRControllerBase : MonoBehaviour
{

    public enum Tooltip
    {
        Trigger,
        PadDown,
        PadUp,
        Menu
    }

    /// <summary>
    /// Top of the haptic pulse range. Strength 0 to 1 maps onto it linearly, so 0.5 gives 1999.
    /// </summary>
    private const ushort MAX_VIBRATION_STR = 3999;

    //Controller UI Prefab for object above controller
    [SerializeField]
    protected GameObject UIObjectPrefab;

    //Reference to current ControllerActions
    [SerializeField]
    protected VRTK_ControllerActions controllerActions;

    //Reference to SteamTrackedController
    protected SteamVR_TrackedController trackedController;

    //Canvas object for controller
    [SerializeField, Header("Canvas object for controller")]
    private GameObject canvasPrefab;

    [SerializeField]
    protected float scale;
    protected GameObject canvas;
    protected GameObject uiObject;
    protected ControllerUIObjects uiController;
    //Offsets for controller canvas object that overlays onto the controller
    [SerializeField]
    protected Vector3 offset = new Vector3(0, 0.1f, 0);
    [SerializeField]
    protected Vector3 rotation = new Vector3(90, 0, 0);

    //Reference to SteamTrackedController
    public SteamVR_TrackedController TrackedController {
        get { return trackedController; }
    }

    //Reference to canvas object
    public GameObject Canvas {
        get { return canvas; }
    }

    //Reference to UI object above controller
    public GameObject UI {
        get { return uiObject; }
    }

    //Initialize objects
    private void Awake() {
        if (UIObjectPrefab) {
            uiObject = GameObject.Instantiate(UIObjectPrefab);
            uiObject.transform.parent = transform;
            uiObject.transform.localPosition = Vector3.zero;
            uiObject.transform.localRotation = Quaternion.identity;
            uiObject.transform.localScale = Vector3.one;
            
            uiController = uiObject.GetComponent<ControllerUIObjects>();
        }

        // All tooltips start hidden.
        InitTooltips();
        InitCanvasObject();
    }

    //Start function
    protected virtual void Start() {
        //Get SteamVR controller and add it if it doesn't exist
        trackedController = GetComponent<SteamVR_TrackedController>();
        // Non-null after this, so subclasses can subscribe to its events right after base.Start().
        if (!trackedController) {
            trackedController = gameObject.AddComponent<SteamVR_TrackedController>();
        }

        //Add an event listener for the menu button on our controller
        trackedController.MenuButtonClicked += OnMenuClicked;
    }

    //Called on controller's menu clicked button
    private void OnMenuClicked(object sender, ClickedEventArgs e) {
        //If we're transitioning between scenes, don't allow exiting
        if (ScreenManager.Instance.Transition)
            return;

        //Otherwise, pop scene
        ScreenManager.Instance.Back();
    }

    //Initialize tooltips
    private void InitTooltips() {
        //Empty texts for tooltips
        SetTooltip(Tooltip.Trigger, false);
        SetTooltip(Tooltip.Menu, false);
        SetTooltip(Tooltip.PadDown, false);
        SetTooltip(Tooltip.PadUp, false);
    }

    //Set tooltip for controller on/off
    public void SetTooltip(Tooltip tooltip, bool active) {
        GameObject obj = null;
        if (!uiController)
            return;

        switch (tooltip) {
            case Tooltip.Menu:
                obj = uiController.menuTooltip;
                break;
            case Tooltip.Trigger:
                obj = uiController.triggerTooltip;
                break;
            case Tooltip.PadDown:
                obj = uiController.padDownTooltip;
                break;
            case Tooltip.PadUp:
                obj = uiController.padUpTooltip;
                break;
        }

        // Tooltips not assigned in the UI prefab are skipped.
        if (!obj)
            return;

        obj.SetActive(active);
    }

    //Trigger haptic pulse with strength between 0-1 for length seconds
    public virtual void TriggerPulse(float strength, float length) {
        StartCoroutine(LongVibration(length, strength));
    }

    //Simulate vibration pulses
    public virtual void TriggerPulse(int vibrationCount, float vibrationLength, float gapLength, float strength) {
        StartCoroutine(LongVibration(vibrationCount, vibrationLength, gapLength, strength));
    }

    //Coroutine that trigger a burst of vibrations for length with strength
    private IEnumerator LongVibration( float length, float strength) {
        strength = Mathf.Clamp01(strength);
        ushort pulse = (ushort)Mathf.Lerp(0, MAX_VIBRATION_STR, strength);

        // Pulses once per frame until length seconds of frame time have passed. A length of zero
        // or less gives no pulse.
        for (float i = 0; i < length; i += Time.deltaTime) {
            SteamVR_Controller.Input((int)trackedController.controllerIndex).TriggerHapticPulse(pulse, EVRButtonId.k_EButton_Axis0);

            //If we have controller actions, trigger the controller
            if (controllerActions) {
                controllerActions.TriggerHapticPulse(pulse);
            }
            yield return null;
        }
    }

    //Simulate pauses in vibrations
    private IEnumerator LongVibration(int vibrationCount, float vibrationLength, float gapLength, float strength) {
        strength = Mathf.Clamp01(strength);
        WaitForSeconds gapWait = new WaitForSeconds(gapLength);

        for (int i = 0; i < vibrationCount; ++i) {
            // Gaps fall only between pulses, so 3 pulses of 0.2 s with 0.1 s gaps last about 0.8
            // s.
            if (i != 0)
                yield return gapWait;

            // Waits for the whole pulse to finish before the next gap.
            yield return StartCoroutine(LongVibration(vibrationLength, strength));
        }
    }

    //Initialize Canvas object
    protected virtual void InitCanvasObject()
    {
        if (canvasPrefab == null)
            return;

        //Object is there, instantiate
        canvas = Instantiate(canvasPrefab);
        canvas.layer = LayerMask.NameToLayer("UI");
        // Local position, rotation and scale are all set next, so the final pose is relative to
        // the controller whatever the world position here.
        canvas.transform.SetParent(transform, true);
        canvas.transform.localPosition = offset;
        canvas.transform.localRotation = Quaternion.Euler(rotation);
        canvas.SetActive(true);
        // Uniform scale. If scale is left at 0, the canvas collapses to nothing.
        canvas.transform.localScale = new Vector3(scale, scale, scale);
    }

    //Called when the controller is destroyed
    protected virtual void OnDestroy() {}

    //Get raycast hit
    protected virtual bool GetRaycastHit(out RaycastHit hit) {
        Ray r = new Ray(transform.position, transform.forward);
        // Casts 200 m along the controller's forward. Returns false and leaves hit at its default
        // when nothing is hit.
        return Physics.Raycast(r, out hit, 200f);
    }
    public VRTK_ControllerActions ControllerActions {
        get { return controllerActions; }
    }
}
