/*
 * Fades a CanvasGroup in or out over real time and runs extra MTransitions one at a time. It also
 * opens or closes a nested controller's panel around its own show and hide. isInTransition is set
 * when Show or Hide starts and cleared by the coroutines, and MController polls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MUI {
    [RequireComponent (typeof (CanvasGroup))]
    public abstract class MView<T> : MBaseView {

        /// <summary>
        /// This is the key MController uses to find this panel, so it must be unique among one
        /// controller's panels.
        /// </summary>
        public abstract T Type { get; }

        public MBaseController subController;

        public float fadeinTime = 0.15f;
        public float fadeOutTime = 0.05f;

        /// <summary>
        /// HideImmediately can run before this Awake, for example from a controller's Awake, so it
        /// fetches the group itself when the field is null.
        /// </summary>
        private CanvasGroup _canvasGroup;

        public List<MTransition> additionalTransitions = new List<MTransition> ();

        public virtual void Awake () {
            _canvasGroup = GetComponent<CanvasGroup> ();
        }

        public override void Show () {

            // The object is activated first because a coroutine cannot start on an inactive
            // object.
            gameObject.SetActive (true);

            isInTransition = true;

            StartCoroutine ("ShowOverTime");
        }

        public IEnumerator ShowOverTime () {

            yield return StartCoroutine ("ShowAnimation");

            OnShowed ();

            isInTransition = false;

            // isInTransition is already false here, so a controller waiting on this view moves on
            // while the nested default panel is still opening.
            if (subController != null && subController.showDefaultPanel) {
                MBaseView subPanel = subController.ShowDefaultPanel ();

                while (subPanel.isInTransition) {
                    yield return null;
                }
            }

        }

        IEnumerator ShowAnimation () {
            float startTime = Time.realtimeSinceStartup;
            float startAlpha = _canvasGroup.alpha;
            float targetAlpha = 1.0f;

            // Real time keeps the fade running when timeScale is 0. For example, with fadeinTime
            // 0.15 and a starting alpha of 0, alpha is 0.5 after 0.075 s.
            while (Time.realtimeSinceStartup < startTime + fadeinTime) {
                _canvasGroup.alpha = Mathf.Lerp (startAlpha, targetAlpha, (Time.realtimeSinceStartup - startTime) / fadeinTime);
                yield return null;
            }

            _canvasGroup.alpha = targetAlpha;
            _canvasGroup.interactable = true;

            // Each extra transition starts only after the previous one reports done.
            foreach (var animatedObject in additionalTransitions) {
                animatedObject.Show ();
                while (animatedObject.isInTransition) {

                    yield return null;
                }
            }

        }

        public override void OnShowed () {
        }

        public override void Hide () {
            isInTransition = true;

            StartCoroutine ("HideOverTime");
        }

        public IEnumerator HideOverTime () {

            // The nested panel closes before this view fades. HideCurrentPanel leaves CurrentView
            // set, so it is cleared here.
            if (subController != null) {
                MBaseView subView = subController.HideCurrentPanel ();
                if (subView != null) {
                    // Wait for transition to end
                    while (subView.isInTransition) {
                        yield return null;
                    }

                    subController.CurrentView = null;
                }
            }

            yield return StartCoroutine ("HideAnimation");

            OnHided ();
        }

        IEnumerator HideAnimation () {
            // Input is cut before anything animates, the reverse of showing, where input comes
            // back only after the fade.
            _canvasGroup.interactable = false;

            foreach (var animatedObject in additionalTransitions) {
                animatedObject.Hide ();
                while (animatedObject.isInTransition) {
                    yield return null;
                }
            }

            float startTime = Time.realtimeSinceStartup;
            float startAlpha = _canvasGroup.alpha;
            float targetAlpha = 0.0f;

            while (Time.realtimeSinceStartup < startTime + fadeOutTime) {
                _canvasGroup.alpha = Mathf.Lerp (startAlpha, targetAlpha, (Time.realtimeSinceStartup - startTime) / fadeOutTime);
                yield return null;
            }

            _canvasGroup.alpha = targetAlpha;
            _canvasGroup.interactable = false;
        }

        public override void OnHided () {
            gameObject.SetActive (false);
            isInTransition = false;
        }

        /// <summary>
        /// Stops any running show or hide so it cannot change alpha or the flag after this forced
        /// hide.
        /// </summary>
        public override void HideImmediately () {
            if (_canvasGroup == null) {
                _canvasGroup = GetComponent<CanvasGroup> ();
            }

            _canvasGroup.alpha = 0.0f;
            _canvasGroup.interactable = false;

            isInTransition = false;

            StopAllCoroutines ();

            gameObject.SetActive (false);
        }

    }

}
