/*
 * Type-free base that lets a view open or close a nested controller's panels without knowing the
 * panel type.
 */
using UnityEngine;

namespace MUI {
    public abstract class MBaseController : MonoBehaviour {

        public bool showDefaultPanel = false;
        public abstract MBaseView CurrentView { get; set; }

        public abstract MBaseView ShowDefaultPanel ();
        public abstract MBaseView HideCurrentPanel ();
    }

}
