using System;
using UnityEngine;

//A player's rod and jig: the jig sinks to the hook depth, where a fish may bite
public class PlayerFishingLogic : MonoBehaviour
{
    public enum RodState
    {
        Up,
        Down
    }

    //Seconds at depth before a fish bites, and how long it holds on after
    [SerializeField]
    private float biteTime = 3f;
    [SerializeField]
    private float holdTime = 3f;

    //The fish that comes up on the jig, and the jig it hangs from
    [SerializeField]
    private GameObject fishPrefab;
    [SerializeField]
    private Transform jig;

    private float metersPerSecond;
    private float gotAwayTime = -1;
    private float timeAtDepth;

    public float HookDepth;
    [HideInInspector]
    public GameObject HangingFish;

    public RodState MyRodState { get; private set; }
    public float JigDepth { get; private set; }
    //Seconds since the jig went down
    public float FishTimer { get; private set; }
    public bool FishOnHook { get; private set; }
    public bool FishGotAway { get; private set; }

    public void PutDown(float metersPerSecond, float depth) {
        this.metersPerSecond = metersPerSecond;
        HookDepth = depth;
        FishTimer = 0;
        timeAtDepth = 0;
        FishGotAway = false;
        SetState(RodState.Down);
    }

    //The jig comes up, and a fish on the hook with it
    public void PullUp() {
        JigDepth = 0;
        if (FishOnHook) {
            FishOnHook = false;
            HangingFish = Instantiate(fishPrefab);
            HangingFish.transform.SetParent(jig, false);
        }
        SetState(RodState.Up);
    }

    //In FishTimer seconds; -1 for never
    public void SetFishGotAwayTime(float time) {
        gotAwayTime = time;
    }

    private void Update() {
        if (MyRodState != RodState.Down)
            return;

        FishTimer += Time.deltaTime;
        JigDepth = Math.Min(HookDepth, JigDepth + metersPerSecond * Time.deltaTime);
        if (JigDepth >= HookDepth)
            timeAtDepth += Time.deltaTime;

        if (FishOnHook && gotAwayTime >= 0 && FishTimer >= gotAwayTime) {
            FishOnHook = false;
            FishGotAway = true;
        }
        else if (!FishOnHook && !FishGotAway && timeAtDepth >= biteTime) {
            FishOnHook = true;
            gotAwayTime = FishTimer + holdTime;
        }
    }

    private void SetState(RodState state) {
        MyRodState = state;
        RodStateChanged();
    }

    protected virtual void RodStateChanged() {}
}
