using System;
using System.Collections;
using UnityEngine;
using IceEngine;

//The fishing level: the hole drilled through the ice, the depth indicator and the fish on the jig
public class FishingScene : GameScreen
{
    public static Action<PlayerFishingLogic.RodState> rodStateChanged;

    public UserPlayerFishingLogic playerLogic;
    public DepthMeter depthMeter;
    public JigControls JigControls;
    public RodMovement rodMovement;

    [SerializeField]
    private VRControllerFishingLeft leftController;
    [SerializeField]
    private VRControllerFishingRight rightController;
    [SerializeField]
    private FishHighlightPanel fishPanel;
    [SerializeField]
    private GameObject rod;
    //Where a fish taken off the hook lies on the ice
    [SerializeField]
    private Transform fishOnIce;
    [SerializeField]
    private float iceThickness = 0.3f;
    [SerializeField]
    private float waterDepth = 10f;
    //Meters a second, without manual drilling
    [SerializeField]
    private float drillSpeed = 0.1f;

    //Written by the drill handles
    [HideInInspector]
    public bool handle1;
    [HideInInspector]
    public float lowerHandleRotation;
    [HideInInspector]
    public Vector3 lowerHandleTarget;

    public float DrilledDepth { get; private set; }
    public bool HoleDrilled { get; private set; }

    public bool InDrillAnimation {
        get { return !HoleDrilled; }
    }

    public bool HasFishHanging {
        get { return playerLogic.HangingFish != null; }
    }

    public bool IsBusy {
        get { return ScreenManager.Instance.PeekScene(false) is PauseScene; }
    }

    public override void Start() {
        base.Start();
        BackgroundVR background = ScreenManager.Instance.GetComponent<BackgroundVR>();
        if (background)
            background.Remove();
        rightController.SetHighlightPanel(fishPanel);
        leftController.SetRod(rod);
        StartCoroutine(Drill());
    }

    private IEnumerator Drill() {
        //A frame later, after the controllers' Start has hidden their models
        yield return null;
        leftController.HideRod();
        while (DrilledDepth < iceThickness) {
            if (!Configure.Instance.ManualDrilling)
                DrilledDepth += drillSpeed * Time.deltaTime;
            else if (handle1)
                DrilledDepth += lowerHandleRotation;
            yield return null;
        }
        HoleDrilled = true;
        leftController.ShowRod();
        AnnounceRodState();
    }

    public void MoveDepthIndicator(float delta) {
        playerLogic.HookDepth = Math.Clamp(playerLogic.HookDepth + delta, 0, waterDepth);
    }

    //A hanging fish is laid on the ice
    public bool RemoveFish() {
        GameObject fish = playerLogic.HangingFish;
        if (fish == null)
            return false;
        playerLogic.HangingFish = null;
        fish.transform.SetParent(transform);
        fish.transform.position = fishOnIce.position;
        AnnounceRodState();
        return true;
    }

    //A hanging fish is let go back into the hole
    public bool ReleaseFish() {
        GameObject fish = playerLogic.HangingFish;
        if (fish == null)
            return false;
        playerLogic.HangingFish = null;
        Destroy(fish);
        AnnounceRodState();
        return true;
    }

    private void AnnounceRodState() {
        if (rodStateChanged != null)
            rodStateChanged(playerLogic.MyRodState);
    }
}
