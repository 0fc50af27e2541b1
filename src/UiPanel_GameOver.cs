/*
 * Shows the final score when opened, saves it as the high score when it beats the old one, and
 * reports it to the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPanel_GameOver : MUI.MView<UiPanelType> {

    public override UiPanelType Type
    {
        get
        {
            return UiPanelType.GameOver;
        }
    }

    public Text finalScoreLabel;
    public GameObject highscoreObj;

    public override void Show() {

        base.Show();

        int finalScore = GameManager.Instance.score;
        finalScoreLabel.text = finalScore.ToString();

        // The test is strictly greater, so tying the high score does not show the new-record
        // marker.
        if(finalScore > GameManager.Instance.highScore)
        {
            GameManager.Instance.highScore = finalScore;
            PlayerPrefs.SetInt("_highscore", finalScore);
            highscoreObj.SetActive(true);
        }
        else
        {
            highscoreObj.SetActive(false);
        }

        // The score is reported on every game over, but ReportScore sends it only when the player
        // is signed in.
        SocialManager.Instance.ReportScore(finalScore);
    }

    public void OnButtonCancel()
    {
        GameManager.Instance.CancelGame();
    }
}
