/*
 * Main menu that refreshes the high score on each show and forwards the start, leaderboard and
 * mute buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPanel_Menu : MUI.MView<UiPanelType> {
    
    public Image muteImage;
    public Sprite[] soundStatusSprites;
    public Text higscoreLabel;

    public override UiPanelType Type {
        get {
            return UiPanelType.Menu;
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Show() {

        base.Show();

        higscoreLabel.text = GameManager.Instance.highScore.ToString();
    }

    public void OnButtonStart () {
        GameManager.Instance.StartGame ();
    }

    public void OnButtonLeaderboard()
    {
        SocialManager.Instance.ShowLeaderboard();
    }

    public void OnButtonMute() {
        // OnOffSounds returns true when sound is now off, so sprite 0 is the muted look and sprite
        // 1 the unmuted one; the array needs both.
        if (SoundManager.OnOffSounds ())
        {
            muteImage.sprite = soundStatusSprites[0];
        }
        else
        {
            muteImage.sprite = soundStatusSprites[1];
        }
    }

}
