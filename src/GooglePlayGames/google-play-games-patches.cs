using Com.Google.Android.Gms.Common.Api;
using GooglePlayGames;
using System;
using GooglePlayGames.BasicApi;

using Com.Google.Android.Gms.Games.Stats;

#region LOAD PLAYER STATS

namespace GooglePlayGames
{
    /// <summary>
    /// Platform hooks the plugin expects: platform config, token client, player stats loading and
    /// popup placement.
    /// </summary>
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);
        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
        /// <summary>
        /// Gravity values are edge flags that can be combined, e.g. TOP | CENTER_HORIZONTAL = 49.
        /// </summary>
        void SetGravityForPopups(System.IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
    }
}

#endregion

#region REPORT PROGRESS

namespace GooglePlayGames
{
    /// <summary>
    /// Callback receives whether the progress report succeeded.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Specifies whether a given DataManager operation (such as
    /// LoadAchievements, Load a Snapshot, LoadMatchData)
    /// will attempt to use the network to retrieve
    /// up-to-date data (the default mode), or whether it will return
    /// cached data only (if we currently have cached data for
    /// the given resource).
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// The DataManager will try reading from cache first. If not in cache (
        /// or expired) will read from Network.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// The data will be read from Network, not Cache
        /// </summary>
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// Alert popup positioning options
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// The "top" Edge.
        /// </summary>
        TOP = 48,

        /// <summary>
        /// The "bottom" Edge.
        /// </summary>
        BOTTOM = 80,

        /// <summary>
        /// The "left" Edge.
        /// </summary>
        LEFT = 3,

        /// <summary>
        /// The "right" Edge.
        /// </summary>
        RIGHT = 5,

        /// <summary>
        /// The centre point on a given Edge.
        /// </summary>
        CENTER_HORIZONTAL = 1,
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Result of a stats load; getStatus tells success before getPlayerStats is used.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }

    public interface Stats
    {
        /// <summary>
        /// The bool argument is passed straight through to the Android stats load.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Invoked once with the finished result of a pending call.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}

#endregion
