/*
 * Contract for animated views: callers start Show or Hide, then poll isInTransition until the
 * transition ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MUI {
    public abstract class MBaseView : MonoBehaviour {

        [HideInInspector]
        public bool isInTransition = false;

        public abstract void Show ();
        public abstract void OnShowed ();

        public abstract void Hide ();
        public abstract void OnHided ();

        public abstract void HideImmediately ();

    }

}
