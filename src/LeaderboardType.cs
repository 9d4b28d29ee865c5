/// <summary>
/// Names three leaderboard scopes: all-time, weekly and personal rankings.
/// </summary>
public enum LeaderboardType
{
    ALL_TIME,
    WEEKLY,
    PERSONAL
}
