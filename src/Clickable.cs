/*
 * Raises onClick when a raycast hit reports a click, ignoring the hit itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class Clickable : MonoBehaviour
{
    public UnityEvent onClick = new UnityEvent();

    public void Clicked(RaycastHit hit) {
        onClick.Invoke();
    }
}
