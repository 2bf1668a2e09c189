using UnityEngine;

//The right controller's tutorial canvas
public class VRTutorial : MonoBehaviour
{
    [HideInInspector]
    public VRControllerFishingRight controller;
}
