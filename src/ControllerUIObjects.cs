/*
 * Holds references to a controller's input parts and tooltips for other code, and hides the
 * assigned model on wake.
 */
using UnityEngine;
using Valve.VR;

public class ControllerUIObjects : MonoBehaviour {
    [SerializeField] GameObject model;
    public GameObject trigger, trackpad, menubutton, extra;
    [Header("Tooltips")]
    public GameObject triggerTooltip;
    public GameObject padDownTooltip, padUpTooltip, menuTooltip;

    void Awake() {
        if (model) model.SetActive(false);
    }
}
