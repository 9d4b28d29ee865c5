namespace Configs
{
    public static class GameOverMessageConfig
    {
        // shown instead of "SCORE SUBMITTED" when the bus was too short to go on the leaderboard
        public static readonly string NiceTryMsg =
            "NICE TRY! GROW PAST " + LeaderboardConfig.MinimumEligibleLength + " TO SUBMIT";
    }
}
