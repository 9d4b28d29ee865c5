/*
 * These member names are used as Steam achievement API names through ToString in
 * SteamAchievementHandler.setAchievement.
 */
using UnityEngine;
namespace SteamAchievements {
public class SteamAchievements : MonoBehaviour
{
    public enum Achievements
    {
        FIRST_LAUNCH,
        THREE_EVENT_DAYS_STREAK,
        VISIT_HAINING,
        VISIT_MACRAO,
        VISIT_MALAYSIA,
        VISIT_TAIPEI,
        VISIT_MARSALING,
        FIVE_STAR_DRIVER,
        MONEYBAGS,
        REGULAR_DRIVER,
        FIRST_LOITERER
    }
}
}
