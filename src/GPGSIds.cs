/// <summary>
/// Defines a single string constant for the top-players leaderboard.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_top_players = "YOUR_LEADERBOARD_ID";
}
