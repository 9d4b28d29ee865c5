/*
 * Holds one compile-time constant: 100 is the minimum length for leaderboard eligibility.
 */
namespace Configs
{
    public static class LeaderboardConfig
    {
        public const int MinimumEligibleLength = 100;
    }
}
