/*
 * Plays the Animator states named Show and Hide. isInTransition stays true until OnTransitionDone
 * is called, and MView waits on that flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MUI {
    public class MTransition : MonoBehaviour {

        [HideInInspector]
        public bool isInTransition = false;
        private Animator _animator;

        public virtual void Awake () {
            _animator = GetComponent<Animator> ();
        }

        public virtual void Show () {
            isInTransition = true;
            // Layer 0 at normalized time 0 restarts the state even if it is already playing.
            _animator.Play ("Show", 0, 0);
        }

        public virtual void Hide () {
            isInTransition = true;
            _animator.Play ("Hide", 0, 0);

        }


        public void OnTransitionDone () {
            isInTransition = false;
        }

    }

}
