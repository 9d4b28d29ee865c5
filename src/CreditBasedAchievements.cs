/*
 * Unlocks achievements once the player's credits reach what a map or bus requires.
 * checkAchievements walks the configured map and bus prefab lists. For each entry that has a
 * mapped achievement and reports itself unlocked for the given credits, it asks the achievement
 * handler to set that achievement. Entries without a mapping are skipped, and already-earned
 * achievements are set again on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditBasedAchievements : MonoBehaviour {

    /// <summary>
    /// Maps without a key here never award anything. Prefabs are matched by their name field.
    /// </summary>
    private Dictionary<MapNames.Map, SteamAchievements.Achievements> mapAchievements = new Dictionary<MapNames.Map, SteamAchievements.Achievements>() {
        {MapNames.Map.SUBURBS, SteamAchievements.Achievements.UNLOCK_SUBURB},
        {MapNames.Map.MIAMI, SteamAchievements.Achievements.UNLOCK_MIAMI},
        {MapNames.Map.MUSEUM, SteamAchievements.Achievements.UNLOCK_MUSEUM},
        {MapNames.Map.RING, SteamAchievements.Achievements.UNLOCK_RING},
        {MapNames.Map.CORIOLIS, SteamAchievements.Achievements.UNLOCK_CORIOLIS},
        {MapNames.Map.ENDLESS, SteamAchievements.Achievements.UNLOCK_ENDLESS}
    };

    private Dictionary<BusNames.BusName, SteamAchievements.Achievements> busAchievements = new Dictionary<BusNames.BusName, SteamAchievements.Achievements>() {
        {BusNames.BusName.SCHOOL, SteamAchievements.Achievements.UNLOCK_SCHOOL},
        {BusNames.BusName.PARTY, SteamAchievements.Achievements.UNLOCK_PARTY},
        {BusNames.BusName.CLUSTERTRUCK, SteamAchievements.Achievements.UNLOCK_CLUSTER},
        {BusNames.BusName.DRAGON, SteamAchievements.Achievements.UNLOCK_DRAGON}
    };

    public BusPrefabs busPrefabs;
    public ScenePrefabConfigs scenePrefabConfigs;
	// Use this for initialization
	void Start () {
		
	}

    public void checkAchievements(int playerCredits)
    {
        this.checkMapAchievements(playerCredits);
        this.checkBusAchievements(playerCredits);
    }

    void checkMapAchievements(int playerCredits)
    {
        foreach(ScenePrefabConfig prefab in this.scenePrefabConfigs.prefabs)
        {
            // Checking the key before indexing avoids a KeyNotFoundException for configured maps
            // that have no achievement.
            if(this.mapAchievements.ContainsKey(prefab.name) && prefab.IsUnlocked(playerCredits))
            {
                SteamAchievementHandler.setAchievement(this.mapAchievements[prefab.name]);
            }
        }
    }

    void checkBusAchievements(int playerCredits)
    {
        foreach (BusPrefab prefab in this.busPrefabs.prefabs)
        {
            // Bus prefabs follow the same rule, matched by name against the bus table.
            if (this.busAchievements.ContainsKey(prefab.name) && prefab.isUnlocked(playerCredits))
            {
                SteamAchievementHandler.setAchievement(this.busAchievements[prefab.name]);
            }
        }
    }
}
