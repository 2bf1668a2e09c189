using UnityEngine;
using System.Collections;
using VRTK;
using UnityEngine.UI;
using IceEngine;

//Holds logic for the left controller, the fishing rod
public class VRControllerFishingLeft : VRControllerBase
{
    /// <summary>
    /// Frames in the height window. At 60 fps the sum covers about one second.
    /// </summary>
    private const int ARRAY_SIZE = 60;
    
    [SerializeField]
    private FishingScene scene;
    
    [SerializeField]
    private LineControllerVR lineController;

    //Controller model that displays when rod isn't enabled
    [SerializeField]
    private GameObject model;
    
    private UserPlayerFishingLogic player;

    [SerializeField]
    private GameObject debugCanvas;
    [SerializeField]
    private Text teksti;

    //Controller's gameobject
    [SerializeField]
    private GameObject handle;

    //Height change
    private float[] heightChange = new float[ARRAY_SIZE];
    private int currentHeightIndex = 0;
    private float prevHeight;
    private float heightChangeTotal = 0;

    public float scrollSpeed = 0.1f;

    private bool touchingPad;

    private GameObject rod; //Rod object

    protected override void Start() {
        base.Start();

        //On scene load, hide our controller model and debug canvas 
        model.SetActive(false);
        debugCanvas.SetActive(false);

        // Read once here, so a later replacement of scene.playerLogic is not picked up.
        player = scene.playerLogic;

        //Add trigger clicked and state changed events
        trackedController.TriggerClicked += OnTrigger;
        
        //Store previous height
        prevHeight = transform.position.y;

        //Init height change array to zeros
        for (int i = 0; i < ARRAY_SIZE; ++i)
            heightChange[i] = 0;

        trackedController.PadClicked += TouchStart;
        trackedController.PadUnclicked += TouchEnd;

        //Set display state for trigger tooltip
        SetTooltip(Tooltip.Trigger, true);

        //Listen for rod state events
        FishingScene.rodStateChanged += RodStateChanged;

        StartCoroutine(SetHandleLayer());
    }

    /// <summary>
    /// The VRDrillHandle layer must exist, since NameToLayer returns -1 otherwise. The layer is set
    /// two frames after Start.
    /// </summary>
    private IEnumerator SetHandleLayer() {
        yield return null;
        yield return null;

        handle.layer = LayerMask.NameToLayer("VRDrillHandle");
    }

    //On destroy, remove our events to save us from a lot of errors
    protected override void OnDestroy() {
        base.OnDestroy();

        //Check if gone
        if (trackedController) {
            trackedController.TriggerClicked -= OnTrigger;
            trackedController.PadClicked -= TouchStart;
            trackedController.PadUnclicked -= TouchEnd;
        }

        //Remove rod state change
        FishingScene.rodStateChanged -= RodStateChanged;
    }

    //Called on pad click
    private void TouchStart(object sender, ClickedEventArgs e) {
        // Handlers stay subscribed while the object is inactive, so presses made then are ignored.
        if (!gameObject.activeInHierarchy)
            return;

        touchingPad = true;

        if (uiController.padDownTooltip && uiController.padDownTooltip.activeSelf)
            SetTooltip(Tooltip.PadDown, false);
    }

    //Called on pad release
    private void TouchEnd(object sender, ClickedEventArgs e) {
        touchingPad = false;
    }

    //Update function
    private void Update() {
        //Add current height change to array
        heightChange[currentHeightIndex] = transform.position.y - prevHeight;

        //Increment array index
        currentHeightIndex++;

        //Store current height for next frame's change calculation
        prevHeight = transform.position.y;

        //If array index beyond size, reset
        if (currentHeightIndex >= ARRAY_SIZE) {
            // Ring buffer: the slot written next frame holds the oldest delta.
            currentHeightIndex = 0;
        }

        //Get total accumulated height change
        heightChangeTotal = 0;
        // The sum is the net rise over the window, so moving down and back up cancels out. A lift
        // pull-up needs more than 0.2 m of it, the rod down, an idle line and a FishTimer of at
        // least 1.75.
        for (int i = 0; i < ARRAY_SIZE; ++i) {
            heightChangeTotal += heightChange[i];
        }

        //If the total accumulated height change is above theshold for up and 
        //we're down, pull up (calls PlayerFishingLogic.PullUp())
        if (heightChangeTotal > 0.2f && player.MyRodState == PlayerFishingLogic.RodState.Down && !lineController.isBusy) {
            //Check timer
            if (player.FishTimer >= 1.75f) {
                //Pull up
                player.PullUp();
                //Notify depth meter of our action
                scene.depthMeter.PullUp();
            }
        }

        if (touchingPad) {
            // Only the sign is used, so the indicator moves scrollSpeed per second however far the
            // pad is pressed. Pad up moves it negative, and a Y of exactly 0 counts as positive.
            float dir = -trackedController.controllerState.rAxis0.y;
            
            scene.MoveDepthIndicator(Mathf.Sign(dir) * Time.deltaTime * scrollSpeed);
        }
    }

    //Called on trigger
    private void OnTrigger(object sender, ClickedEventArgs e) {
        //HACK: If we're on pause, don't activate
        if (!gameObject.activeInHierarchy)
            return;

        if (lineController.isBusy)
            return;

        if (scene.InDrillAnimation)
            return;

        //On trigger, set toolip for trigger off
        if (uiController.triggerTooltip && uiController.triggerTooltip.activeSelf)
        {
            // The first trigger press swaps the trigger hint for the pad hint.
            SetTooltip(Tooltip.Trigger, false);
            SetTooltip(Tooltip.PadDown, true);
        }

        switch (player.MyRodState) {
            // A true RemoveFish consumes the press. Otherwise a busy scene, a detail window and
            // the equipment panel each take priority over lowering the jig.
            case PlayerFishingLogic.RodState.Up:
                //Put up: if we have a fish, remove it first
                if (!scene.RemoveFish()) {
                    //Check if busy, if busy, then we're in some pop-up and trigger
                    //should be used only for pop-ups
                    if (scene.IsBusy)
                        break;

                    //Check for any menu
                    ShopItemDetailWindow found = ScreenManager.Instance.PeekScene(false).transform.GetComponentFromChildrenRecursive<ShopItemDetailWindow>();
                    // A detail window on the top scene is closed by popping that scene.
                    if (found ) {
                        ScreenManager.Instance.Back();
                    }
                    //Check equipment panel
                    else if (EquipmentPanel.PanelDisplaying) {
                        EquipmentPanel.PanelOpen(null);
                    }
                    else {
                        //Put down jig
                        lineController.PutDown(player);
                        scene.JigControls.PutDown();

                        player.SetFishGotAwayTime(-1);
                        player.PutDown(scene.rodMovement.MetersPerSecond, player.HookDepth);
                    }
                }
                break;
            case PlayerFishingLogic.RodState.Down:
                //Pull up
                player.PullUp();
                //Notify depth meter of our action
                scene.depthMeter.PullUp();
                break;
        }
    }

    //Set tooltip based on current rod state
    private void RodStateChanged(PlayerFishingLogic.RodState state)
    {
        switch (state)
        {
            case PlayerFishingLogic.RodState.Down:
                uiController.trigger.GetComponentInChildren<TextMesh>().text = Translate.String("#CONTROLLER_RAISE_JIG");
                uiController.trigger.SetActive(true);
                break;
            case PlayerFishingLogic.RodState.Up:
                string toolTip = "#CONTROLLER_LOWER_JIG";

                // With a fish hanging, the trigger in the Up state releases the fish, so the hint
                // says so.
                if (scene.HasFishHanging)
                    toolTip = "#RELEASE_FISH";

                uiController.trigger.GetComponentInChildren<TextMesh>().text = Translate.String(toolTip);
                uiController.trigger.SetActive(true);
                break;
            default:
                uiController.trigger.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Must be called before HideRod or ShowRod, which use rod without a check.
    /// </summary>
    public void SetRod(GameObject rod) {
        this.rod = rod;
    }

    //Hide rod gameobject, if any and enable controller only, used when drilling
    public void HideRod() {
        UI.SetActive(false);
        rod.SetActive(false);
        model.SetActive(true);
    }

    //opposite of that
    public void ShowRod() {
        UI.SetActive(true);
        rod.SetActive(true);
        model.SetActive(false);
    }
}
