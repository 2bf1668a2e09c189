/*
 * Stores references to the right and left controller objects for other components to read.
 */
using UnityEngine;

public class VRControllerHolder : MonoBehaviour {
    public GameObject controllerRight;
    public GameObject controllerLeft;
}
