/*
 * Stretches a child line to the laser's z scale every frame, and resets its width at start and
 * after each camera teleport.
 */
using UnityEngine;

public class LaserPointer : MonoBehaviour {
    private LineRenderer line;
    [SerializeField] private Transform laser;
    [SerializeField] private float startWidth;

    void Start() {
        line = transform.GetComponentFromChildrenRecursive<LineRenderer>();
        FollowCamera.onTeleport += Resize;
        Resize();
    }
    void OnDestroy() {
        FollowCamera.onTeleport -= Resize;
    }
    void Update() {
        line.SetPosition(1, Vector3.forward * laser.localScale.z);
    }
    void Resize() {
        // Width follows the rig offset's world Y scale, so a start width of 0.01 at scale 2 gives
        // 0.02.
        float width = startWidth * SteamVR_Render.Top().offset.lossyScale.y;
        line.SetWidth(width, width);
    }
}
