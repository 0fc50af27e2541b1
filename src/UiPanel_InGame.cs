/*
 * Keeps the score label in step with GameManager's score event and forwards the pause button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPanel_InGame : MUI.MView<UiPanelType> {

    public override UiPanelType Type
    {
        get
        {
            return UiPanelType.InGame;
        }
    }

    public Text scoreLabel;

    public override void Awake() {

        base.Awake();

        // Subscribed in Awake and removed in OnDestroy, so the label updates even while the panel
        // is hidden and the static event lets go of a destroyed panel.
        GameManager.onScoreChanged += OnScoreUpdated;
    }

    void OnScoreUpdated (int value)
    {
        scoreLabel.text = value.ToString();
    }

    public void OnButtonPause()
    {
        GameManager.Instance.PauseGame();
    }

    void OnDestroy()
    {
        GameManager.onScoreChanged -= OnScoreUpdated;
    }

}
