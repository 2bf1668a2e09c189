/*
 * Exposes the pointer's root, body and tip objects as references for other components.
 */
using UnityEngine;

public class PointerHolder : MonoBehaviour {
	public GameObject pointerRoot, pointer, pointerTip;
}
