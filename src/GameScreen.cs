using UnityEngine;

namespace IceEngine
{
    //Base of every screen; ScreenManager calls OnActivate and OnDeactivate, Unity calls Start
    public class GameScreen : MonoBehaviour
    {
        public virtual void Start() {}

        public virtual void OnActivate() {}

        public virtual void OnDeactivate() {}
    }
}
