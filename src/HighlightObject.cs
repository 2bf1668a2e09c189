/*
 * Shows its highlight while the mouse pointer is over the object and hides it on leaving.
 */
using UnityEngine;

public class HighlightObject : MonoBehaviour
{
    [SerializeField]
    private GameObject highlight;

    public void OnMouseEnter() {
        highlight.SetActive(true);
    }

    public void OnMouseExit() {
        highlight.SetActive(false);
    }
}
