/*
 * Routes game state changes to the UI, player, obstacles and animator, keeps the score, and
 * announces each change through the static onScoreChanged event. Pausing sets the time scale to 0,
 * which freezes movement and draining driven by deltaTime.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GameManager : MSingleton<GameManager>
{
    public UiManager ui;
    public Animator anim;
    public PlayerController player;
    public ObstacleManager obstacleManager;

    public static System.Action<int> onScoreChanged;

    public int highScore;
    public int score;

    private void Start()
    {
        Application.targetFrameRate = 60;

        // Only read here; it is stored under the _highscore key with a default of 0.
        highScore = PlayerPrefs.GetInt("_highscore", 0);
    }

    public void AddScore(int s)
    {
        score += s;

        if (onScoreChanged != null)
        {
            onScoreChanged(score);
        }
    }

    public void StartGame()
    {
        ui.OnGameStarted();
        player.OnGameStarted();
        anim.SetBool("InGame", true);
    }

    public void CancelGame()
    {
        ui.OnGameCanceled();
        player.OnGameCanceled();
        obstacleManager.Reset();
        anim.SetBool("InGame", false);
        // Restores normal time in case the game was canceled while paused.
        Time.timeScale = 1;

        score = 0;
        onScoreChanged(0);

        AdManager.Instance.ShowAd();
    }

    public void GameOver()
    {
        ui.OnGameOver();
    }

    public void PauseGame()
    {
        ui.OnGamePaused();
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        ui.OnGameResumed();
        Time.timeScale = 1;
    }
}
