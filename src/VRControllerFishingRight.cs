using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRTK;
using UnityEngine.UI;
using IceEngine;

//Right controller logic for fishing scene, mainly used for raycasting on objects
public class VRControllerFishingRight : VRControllerBase
{
    private Clickable target;
    private HighlightObject targetHighlight;
    private VRTK_SimplePointer pointer;
    private FishHighlightPanel panel;

    //The controller's tutorial canvas
    [SerializeField]
    private GameObject tutorialCanvasPrefab;
    
    [SerializeField]
    private FishingScene scene;

    //Controller's handle game object
    [SerializeField]
    private GameObject handle;

    //Grab timer
    private float grabTimer;
    
    //The throwable object
    private ThrowableObject throwable;
    
    //Grabbed fish
    private FishHighlight grabbedFish;

    //To determine a position infront of camera for grabbed fish
    private Vector3 grabFishPosition
    {
        get
        {
            // 2.5 m ahead of and 1.8 m below the controller, along its own axes.
            return transform.position + transform.forward * 2.5f - transform.up * 1.8f;
        }
    }

    [SerializeField]
    private Button useLure; //use lure button
    [SerializeField]
    private Button refreshBait; //refresh bait button

    //Sets the highlight panel based on whose closer in raycast
    public void SetHighlightPanel(FishHighlightPanel panel)
    {
        this.panel = panel;
    }

    //On OnEnable, make sure raycaster is on (since we can disable for equip panel)
    void OnEnable()
    {
        //You'd want to check you have the pointer, a simply non-exist null reference :|
        if(pointer)
            pointer.pointerObject.SetActive(true);
    }

    //Start function
    protected override void Start() {
        //Do base start
        base.Start();

        //Get raycasting
        pointer = GetComponent<VRTK_SimplePointer>();
        
        //Bind to trigger events to trigger clicking of a clickable
        trackedController.TriggerClicked += OnTrigger;
        trackedController.TriggerUnclicked += OnUntrigger;
        trackedController.PadClicked += PadClicked;

        pointer.DestinationMarkerEnter += DoPointerIn;
        pointer.DestinationMarkerExit += DoPointerOut;

        //Init the controller's tutorial objects
        GameObject tutorialCanvasObj = Instantiate(tutorialCanvasPrefab);
        // With worldPositionStays false, the canvas keeps the prefab's local layout under the
        // controller.
        tutorialCanvasObj.transform.SetParent(transform, false);
        tutorialCanvasObj.GetComponent<VRTutorial>().controller = this;

        StartCoroutine(SetHandleLayer());
    }

    private IEnumerator SetHandleLayer() {
        yield return null;
        yield return null;

        handle.layer = LayerMask.NameToLayer("VRDrillHandle");
    }

    //On destroy, remove our events to save us from a lot of errors
    protected override void OnDestroy() {
        //Call base function
        base.OnDestroy();

        //Remove events only if we still have a trackedController
        //and pointer, otherwise error time
        if (trackedController) {
            trackedController.TriggerClicked -= OnTrigger;
            trackedController.TriggerUnclicked -= OnUntrigger;
            trackedController.PadClicked -= PadClicked;
        }
        if(pointer)
        {
            pointer.DestinationMarkerEnter -= DoPointerIn;
            pointer.DestinationMarkerExit -= DoPointerOut;
            // The pause handlers are only subscribed between HideUI and ShowUI.
            PauseScene.onPause -= OnPause;
            PauseScene.onUnpause -= OnUnpause;
        }
    }

    //Called on OnTrigger
    private void OnTrigger(object sender, ClickedEventArgs e) {
        if (!gameObject.activeInHierarchy)
            return;

        //If the scene was busy when dealing with fish, return
        if (scene.ReleaseFish())
            return;

        // ReleaseFish runs first even when hidden. A true result, or being hidden, ends the press
        // there.
        if (hidden)
            return;

        //If there is a target, click the target
        if (target != null)
        {
            RaycastHit hit;
            // The hit is cast again from the controller, not taken from the pointer event.
            GetRaycastHit(out hit);

            //Call target clicked event
            target.Clicked(hit);

            //Check if target is a fish
            grabbedFish = hit.transform.GetComponentInChildren<FishHighlight>();
            
            //If grabbed fish, teleport to us slowly and hide highlight panel and raycast
            if (grabbedFish)
            {
                // High drag while held. Release sets 0.05 so the fish falls slowly.
                grabbedFish.drag = 10f;
                panel.gameObject.SetActive(false);
                pointer.pointerObject.SetActive(false);
                UI.SetActive(false);
            }
            else
            {
                //Check if target has throwable object component, if so grab that
                throwable = hit.transform.GetComponent<ThrowableObject>();

                //If so, grab it!
                if (throwable)
                {
                    throwable.StartDrag(transform, hit.point, pointer.pointerObject);
                }
            }
            // Cleared so that another click needs a fresh pointer enter.
            target = null;
        }
    }

    //opposite of that
    private void OnUntrigger(object sender, ClickedEventArgs e) {
        if (hidden)
            return;
        
        //If not grabbed fish, nevermind because FixedUpdate handles moving physics
        //based things
        if (grabbedFish)
        {
            // A held fish takes priority, and a throwable is released only when no fish is held.
            grabbedFish.drag = 0.05f; //Slow falls plx

            //Return panel and raycasting
            panel.gameObject.SetActive(true);
            pointer.pointerObject.SetActive(true);
            UI.SetActive(true);
        }

        //OnUntrigger with a throwable object means letting it go, which calls a method in
        //ThrowableObject that destroys itself
        else if (throwable)
        {
            // Reached only when no fish is held.
            throwable.StopDrag();
            throwable = null;
        }

        //Careful with grabbed fish in release and that shizzle
        grabbedFish = null;
    }

    //While fish is being dragged, move it reaaal close to our goggles
    private void FixedUpdate()
    {
        if(grabbedFish)
        {
            //Increment grab timer
            grabTimer = Mathf.Clamp01(grabTimer + Time.fixedDeltaTime);

            Vector3 distToOffset = grabFishPosition - grabbedFish.transform.position;

            // Beyond 1 m the fish is pushed by velocity. Within 1 m it is pinned in place.
            if (distToOffset.magnitude > 1)
            {
                //Over 1 meter away, just teleport it fast
                distToOffset = distToOffset.normalized * 100 * grabTimer;

                // Speed scales with grabTimer, so 0.25 s into the grab the fish moves at 25 m/s
                // toward the spot.
                grabbedFish.velocity = distToOffset;
            }else
            {
                //The fish is close, so we'll just use MovePosition to anchor it to our goggles
                grabbedFish.MovePosition(grabFishPosition);
                grabbedFish.velocity = Vector3.zero;
            }
        }else
        {
            //If fish doesn't exist, zero everything
            grabTimer = 0;
        }
    }

    private void PadClicked(object sender, ClickedEventArgs e) {
        if (!gameObject.activeInHierarchy)
            return;

        // Unsigned angle from +x, 0 to 180. The 60 to 120 band keeps presses near the vertical
        // axis: (0.2, 0.9) is about 77 degrees and at the top, so it refreshes bait. Presses
        // within 0.1 of the center height are ignored.
        float angle = Vector2.Angle(new Vector2(e.padX, e.padY), new Vector2(1, 0));
        if (angle > 60 && angle < 120) {
            if (e.padY > 0.1f) {
                // Fires the button's click handler directly with a fresh event.
                refreshBait.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(ScreenManager.Instance.EventSystem));
            }
            else if (e.padY < -0.1f) {
                useLure.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(ScreenManager.Instance.EventSystem));
            }
        }
    }

    //Hide ui on pause, and show on pause end
    private void OnPause()
    {
        // Pausing shows the UI even when hidden. Unpausing restores the hidden state.
        SetUIActive(true);
    }
    private void OnUnpause()
    {
        SetUIActive(!hidden);
    }

    //Hide the goggle controller and the raycasting so they don't disturb players during tutorial
    bool hidden; //Whether to hide UI or not (for pause state handling)
    public void HideUI()
    {
        hidden = true;
        // Subscribed only while hidden, and ShowUI removes them again.
        PauseScene.onPause += OnPause;
        PauseScene.onUnpause += OnUnpause;
        SetUIActive(false);
    }

    //Show it back, restore events obviously
    public void ShowUI()
    {
        hidden = false;
        PauseScene.onPause -= OnPause;
        PauseScene.onUnpause -= OnUnpause;
        SetUIActive(true);
    }

    //Set UI object and raycasting active
    private void SetUIActive(bool active)
    {
        // panel may still be unset here, but UI and pointer must exist.
        if (panel)
            panel.gameObject.SetActive(active);
        UI.SetActive(active);
        pointer.pointerObject.SetActive(active);
    }

    //Callback for marker's entering an object
    void DoPointerIn(object sender, DestinationMarkerEventArgs e) {
        //If this controller is disabled, return
        if (!gameObject.activeInHierarchy)
            return;

        //Get the clickable we're pointing at
        Clickable clickable = e.target.GetComponent<Clickable>();
        // Only the target and its direct parent are searched for a Clickable.
        if (clickable == null && e.target.parent)
            clickable = e.target.parent.GetComponent<Clickable>();
        //If any, set as target
        if (clickable != null) {
            target = clickable;
        }

        //Highlight shizzle
        HighlightObject highlight = e.target.GetComponentFromChildrenRecursive<HighlightObject>();
        //If there's no highlight object, stop highlighting the current target
        if (!highlight) {
            // The highlight is searched recursively below the target. With none found, the old
            // highlight is cleared.
            if(targetHighlight)
            {
                targetHighlight.OnMouseExit();
                targetHighlight = null;
            }
                
            return;
        }

        //If target is same, nevermind
        if (highlight == targetHighlight)
            return;

        //Otherwise, different object, so first stop highlighting current
        //target
        if (targetHighlight)
            targetHighlight.OnMouseExit();

        //Set new target and call highlight
        targetHighlight = highlight;
        // Reached only for a new object, so OnMouseEnter is not repeated for the same one.
        targetHighlight.OnMouseEnter();
    }

    //Callback for marker's exit on an object
    void DoPointerOut(object sender, DestinationMarkerEventArgs e) {
        //If we were point at a clickable, stop
        if (target != null) {
            // Any exit clears both the target and the highlight.
            target = null;
        }

        //Stop highlighting the current target
        if(targetHighlight != null)
        {
            targetHighlight.OnMouseExit();
            targetHighlight = null;
        }
    }
}
