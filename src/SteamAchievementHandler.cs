/*
 * Unlocks Steam achievements named by the Achievements enum. The first instance claims s_instance,
 * and when it is enabled with Steam running it registers a stats callback and requests the current
 * stats. Start unlocks FIRST_LAUNCH. Each Steam call is skipped while SteamManager is not
 * initialized.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievementHandler : MonoBehaviour
{
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    private static SteamAchievementHandler s_instance;

    /// <summary>
    /// Reading Instance with no live instance creates a new GameObject carrying this component.
    /// </summary>
    private static SteamAchievementHandler Instance => 
            s_instance == null ? 
            new GameObject("SteamAchievementHandler").AddComponent<SteamAchievementHandler>() : 
            s_instance;

    private void OnEnable()
    {
        if (!SteamManager.Initialized) return;
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnReceiveStats);
        SteamUserStats.RequestCurrentStats();
    }

    public static bool setAchievement(SteamAchievements.Achievements achievement)
    {
        if (!SteamManager.Initialized) return false;
        // The enum member's name is used as the achievement's API name, so members must match
        // Steam's IDs exactly.
        var didUpdate = SteamUserStats.SetAchievement(achievement.ToString());
        var isSaved = false;
        if (didUpdate)
        {
            // Stats are stored only after the set succeeds; the method returns true only if both
            // the set and the store succeed.
            isSaved = SteamUserStats.StoreStats();
        }

        return isSaved;
    }
    private void OnReceiveStats(UserStatsReceived_t pCallback)
    {
    }

    void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        s_instance = this;
    }

    private void Start()
    {
        setAchievement(SteamAchievements.Achievements.FIRST_LAUNCH);
    }
}
