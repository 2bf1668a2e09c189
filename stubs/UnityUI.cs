// Stand-in for Unity's UI, events and event system, written from this project's calls; not
// Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }

        // A cloned object's event calls the clones of the objects that the original's called.
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = new UnityEvent();
            copy.calls.AddRange(calls.Select(c => c.Target is Object o && map.TryGetValue(o, out Object clone)
                ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), clone, c.Method) : c));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData { public PointerEventData(EventSystem eventSystem) { } }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class Text : MonoBehaviour { public string text; }
}

namespace UnityEngine.Networking
{
    internal class Placeholder { }
}
