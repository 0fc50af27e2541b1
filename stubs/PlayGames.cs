// Stand-in for the Play Games sign-in and leaderboard plugin (GooglePlayGames), which cannot be had
// here: the local user signs in at once and scores are kept in memory. The other types are empty;
// the project's plugin files only name them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static void Activate() => Social.Active = new PlayGamesPlatform();

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            best[board] = Math.Max(score, best.GetValueOrDefault(board));
            callback(true);
        }

        public void ShowLeaderboardUI() => Debug.Log("Leaderboard: " + string.Join(", ", best.Select(p => p.Key + " " + p.Value)));
    }

    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { }
    public enum CommonStatusCodes { }
    public class PlayerStats { }
    public struct PlayGamesClientConfiguration { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
