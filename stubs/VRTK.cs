// Stand-in for VRTK (the pointer toolkit), written from this project's calls; not VRTK's code.
using System.Collections.Generic;
using UnityEngine;

namespace VRTK
{
    public class VRTK_ControllerActions : MonoBehaviour
    {
        public readonly List<ushort> pulses = new List<ushort>();
        public void TriggerHapticPulse(ushort strength) => pulses.Add(strength);
    }

    public struct DestinationMarkerEventArgs { public Transform target; }

    public delegate void DestinationMarkerEventHandler(object sender, DestinationMarkerEventArgs e);

    public class VRTK_SimplePointer : MonoBehaviour
    {
        public GameObject pointerObject;
        public float pointerLength = 100f;
        public event DestinationMarkerEventHandler DestinationMarkerEnter, DestinationMarkerExit;
        Transform current;

        // Casts along the controller's forward while the beam is active, reports what it comes
        // onto and leaves, and stretches the beam to the hit.
        void Update()
        {
            RaycastHit hit = default;
            bool active = pointerObject.activeSelf;
            if (active) Physics.Raycast(new Ray(transform.position, transform.forward), out hit, pointerLength);
            if (hit.transform != current)
            {
                if (current) DestinationMarkerExit?.Invoke(this, new DestinationMarkerEventArgs { target = current });
                current = hit.transform;
                if (current) DestinationMarkerEnter?.Invoke(this, new DestinationMarkerEventArgs { target = current });
            }
            if (active) pointerObject.transform.localScale.z = current ? hit.distance : pointerLength;
        }
    }

    public class VRTK_UICanvas : MonoBehaviour { }
}
