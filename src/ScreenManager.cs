/*
 * Keeps a stack of screens in a list whose last entry is the top, each instantiated from a
 * Resources prefab and parented under the manager. Pushing deactivates the old top before the new
 * screen opens and activates. Popping destroys the top, then reactivates the one beneath.
 * Replacing waits a frame, closes the top and opens the new one, with Transition true meanwhile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

namespace IceEngine
{
    //A stack of screens, instantiated from Resources under the manager
    public class ScreenManager : MonoBehaviour
    {
        public static ScreenManager Instance;

        private readonly List<GameScreen> screens = new List<GameScreen>();

        //True from a ReplaceScene call until the new screen is active
        public bool Transition { get; private set; }

        public EventSystem EventSystem {
            get { return GetComponent<EventSystem>(); }
        }

        private void Awake() {
            Instance = this;
            if (Configure.Instance.VR)
                gameObject.AddComponent<BackgroundVR>();
        }

        public void PushScene(string name) {
            if (screens.Count > 0)
                PeekScene(false).OnDeactivate();
            Open(name);
        }

        //The top screen is swapped for the named one a frame later
        public void ReplaceScene(string name) {
            Transition = true;
            StartCoroutine(Replace(name));
        }

        private IEnumerator Replace(string name) {
            yield return null;
            Close();
            Open(name);
            Transition = false;
        }

        public void PopScene() {
            Close();
            if (screens.Count > 0)
                PeekScene(false).OnActivate();
        }

        //The player's back action; the last screen stays
        public void Back() {
            if (screens.Count > 1)
                PopScene();
        }

        public GameScreen PeekScene(bool below) {
            // The below flag picks the screen under the top: with three screens it gives index 1,
            // and with one screen it gives -1, so null is returned.
            int index = screens.Count - (below ? 2 : 1);
            return index < 0 ? null : screens[index];
        }

        private void Open(string name) {
            GameObject screen = Instantiate(Resources.Load<GameObject>(name));
            screen.transform.SetParent(transform, false);
            screens.Add(screen.GetComponent<GameScreen>());
            PeekScene(false).OnActivate();
        }

        private void Close() {
            GameScreen top = PeekScene(false);
            // Removed before OnDeactivate runs, so during that call PeekScene(false) already
            // returns the screen beneath.
            screens.Remove(top);
            top.OnDeactivate();
            Destroy(top.gameObject);
        }
    }
}
