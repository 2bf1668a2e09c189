/*
 * Moves the SteamVR camera rig onto a spot, copying its position, rotation and world scale, then
 * raises onTeleport.
 */
using System;
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public static event Action onTeleport;

    //Moves the camera rig onto the spot
    public void Teleport(Transform spot)
    {
        Transform rig = SteamVR_Render.Top().origin;
        rig.position = spot.position;
        rig.rotation = spot.rotation;
        rig.localScale = spot.lossyScale;
        if (onTeleport != null)
            onTeleport();
    }
}
