/*
 * Exposes itself through the static script, set in Awake. checkSteamAchievements always grants the
 * first-game achievement, then the bus-count thresholds, which add up: 320 buses grants both the
 * 150 and the 300 achievements.
 */
using UnityEngine;

public class AchievementHandler : MonoBehaviour
{

    public static AchievementHandler script;
    private void Awake()
    {
        script = this;


    }

    public void checkSteamAchievements()
    {
        SteamAchievementHandler.setAchievement(SteamAchievements.Achievements.FIRST_GAME);

        //cache bus count 
        int busCount = ScoreHandler.script.busCount();

        if (busCount >= 150)
        {
            SteamAchievementHandler.setAchievement(SteamAchievements.Achievements.GET_150);
        }
        if(busCount >= 300)
        {
            SteamAchievementHandler.setAchievement(SteamAchievements.Achievements.GET_300);
        }
        if (busCount >= 420)
        {
            SteamAchievementHandler.setAchievement(SteamAchievements.Achievements.GET_420);
        }
    }
}
