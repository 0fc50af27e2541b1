/*
 * Owns views keyed by a panel type and keeps at most one open. It switches through a coroutine
 * that hides the current view, waits for its transition, then shows the requested view and waits
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MUI {

    public abstract class MController<T> : MBaseController {

        private MBaseView _currentView;
        public override MBaseView CurrentView { get { return _currentView; } set { _currentView = value; } }

        public MBaseView[] ViewReferences = null;
        public List<MView<T>> panels = new List<MView<T>> ();
        public T defaultPanel;

        /// <summary>
        /// Every entry is hidden at once, so play starts with no visible view and no current one.
        /// </summary>
        public virtual void Awake () {
            foreach (var panel in ViewReferences) {
                panels.Add (panel as MView<T>);
                panel.HideImmediately ();
            }

            _currentView = null;
        }

        public virtual void SwitchPanel (T panelToOpen) {
            var panelObject = GetPanel (panelToOpen);
            // Asking for the panel that is already current does nothing, even while it is still
            // showing, because it becomes current as soon as its show starts.
            if (_currentView == panelObject) {
                return;
            }

            // Started by name so the coroutine can be stopped by name too; a switch still running
            // is stopped, so only the latest panel opens.
            StopCoroutine ("SwitchPanelOverTime");
            StartCoroutine ("SwitchPanelOverTime", panelObject);
        }

        IEnumerator SwitchPanelOverTime (MBaseView newView) {
            if (_currentView != null) {
                _currentView.Hide ();
                while (_currentView.isInTransition) {
                    yield return null;
                }

                _currentView = null;

            }

            _currentView = newView;
            _currentView.Show ();

            while (_currentView.isInTransition) {
                yield return null;
            }
        }

        private MView<T> GetPanel (T panelType) {
            // There can be at most one panel per type: SingleOrDefault throws on duplicates and
            // yields null when none matches.
            return panels.SingleOrDefault (o => EqualityComparer<T>.Default.Equals (o.Type, panelType));
        }

        /// <summary>
        /// Leaves CurrentView set and returns the hiding view, so the caller can wait on it and
        /// then clear CurrentView itself, as MView.HideOverTime does.
        /// </summary>
        public override MBaseView HideCurrentPanel () {
            if (_currentView != null) {
                _currentView.Hide ();
                return _currentView;
            }

            return null;
        }

        public override MBaseView ShowDefaultPanel () {
            SwitchPanel (defaultPanel);
            return GetPanel (defaultPanel);
        }

    }

}
