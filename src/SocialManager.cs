using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : MSingleton<SocialManager>
{
    // Start is called before the first frame update
    void Start()
    {
        // use this line to debug.
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Play Games platform. This will make it the default
        // implementation of Social.Active
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => {
            Debug.Log("Authenticate: success=" + success);
        });
    }


    public void ReportScore(int score)
    {
        if(Social.localUser.authenticated)
        {
            string leaderboardID = string.Empty;
#if UNITY_ANDROID
            leaderboardID = GPGSIds.leaderboard_top_players;
#elif UNITY_IPHONE || UNITY_IOS
            leaderboardID = "leaderboard";
#endif

            Social.ReportScore(score, leaderboardID, (bool success) => {
                Debug.Log("Push Score: success=" + success);
            });
        }
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

}
