/*
 * Holds all-time and weekly leaderboard records per map, reads the player's local scores, and
 * submits new scores. fetchLeaderboards starts one coroutine per map; each fetches the all-time
 * list, then the weekly list, parses both, stores them and bumps a counter. initialized turns true
 * once every map has reported. The getters return null for a map with no entry, and isSubmitting
 * is true while a score upload runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeaderboardRepository : MonoBehaviour
{
    public ZenritroClient client;
    public bool isSubmitting;
    public BaseLeaderboardUI shared;
    public bool initialized;
    private int loadedDataCount;
    public Dictionary<MapNames.Map, List<LeaderboardRecordData>> allDatas;
    public Dictionary<MapNames.Map, List<LeaderboardRecordData>> weeklyDatas;
    /// <summary>
    /// Keys of allDatas, fixed in Awake; this is the set of maps that get fetched.
    /// </summary>
    private MapNames.Map[] maps;

	private void Awake()
	{
        allDatas = leaderboardMap();
        weeklyDatas = leaderboardMap();
        // PARIS_NIGHT starts out pointing at the same lists as PARIS, so both maps read identical
        // records until loadLeaderboard stores separate lists for each.
        allDatas.Add(MapNames.Map.PARIS_NIGHT, allDatas[MapNames.Map.PARIS]);
        weeklyDatas.Add(MapNames.Map.PARIS_NIGHT, weeklyDatas[MapNames.Map.PARIS]);
        // Taken after PARIS_NIGHT is added, so that map is fetched too: twelve maps in all.
        maps = allDatas.Keys.ToArray();
	}
	public void fetchLeaderboards()
	{   
            StartCoroutine(loadAllScores());
    }

    private Dictionary<MapNames.Map, List<LeaderboardRecordData>> leaderboardMap()
    {
        Dictionary<MapNames.Map, List<LeaderboardRecordData>> dict = new Dictionary<MapNames.Map, List<LeaderboardRecordData>>();
        dict.Add(MapNames.Map.PARIS, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.SUBURBS, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.MIAMI, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.MUSEUM, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.RING, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.CORIOLIS, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.ENDLESS, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.SEATTLE, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.INTERSECT, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.DORM, new List<LeaderboardRecordData>());
        dict.Add(MapNames.Map.CAVE, new List<LeaderboardRecordData>());
        return dict;
    }

    private IEnumerator loadAllScores()
    {
        foreach(MapNames.Map map in maps)
        {
            // Maps load concurrently, since each coroutine is started without waiting on it.
            StartCoroutine(loadLeaderboard(map));
        }
        // Completion is tracked by a count rather than per-map flags, so loadedDataCount must
        // reach exactly maps.Length.
        yield return new WaitUntil(() => loadedDataCount == maps.Length);
        initialized = true;
    }
    public IEnumerator loadLeaderboard(MapNames.Map map)
    {
        List<LeaderboardRecordData> allData = new List<LeaderboardRecordData>();
        List<LeaderboardRecordData> weeklyData = new List<LeaderboardRecordData>();
        string result = "";
        // The callback writes the response into result; on a failed request the client passes
        // "Network Error", and that text still goes to the parser.
        yield return StartCoroutine(client.getLeaderboardAll(map, delegate (string value){
            result = value;
        }));
        BaseLeaderboardUI.parseLeaderboard(allData, result);
        yield return StartCoroutine(client.getLeaderboardWeekly(map, delegate (string value){
            result = value;
        }));
        BaseLeaderboardUI.parseLeaderboard(weeklyData, result);
        // Lists are replaced whole only after both requests finish, so readers see either the old
        // list or the complete new one.
        allDatas[map] = allData;
        weeklyDatas[map] = weeklyData;
        loadedDataCount++;
    }
    public List<LeaderboardRecordData> getAllRecords(MapNames.Map map)
    {
        List<LeaderboardRecordData> data;
        allDatas.TryGetValue(map, out data);
        return data;
    }
    public List<LeaderboardRecordData> getWeeklyRecords(MapNames.Map map)
    {
        List<LeaderboardRecordData> data;
        weeklyDatas.TryGetValue(map, out data);
        return data;
    }
    public List<LeaderboardRecordData> getPersonalRecords(MapNames.Map map)
    {
        List<LeaderboardRecordData> data;
        CareerProgress.Career.LeaderboardData.LocalScores.TryGetValue(map, out data);
        return data;
    }
    public IEnumerator submitscore(int length, string name, int seconds, MapNames.Map map)
    {
		// Scores at or below the minimum length are not sent, and isSubmitting stays unchanged.
		if(length <= Configs.LeaderboardConfig.MinimumEligibleLength) yield break;
        Debug.Log("submitted score");
		isSubmitting = true;
		string result = "";
		var method = client.saveScore(length, name, seconds, map, delegate (string value) {
			result = value;
		});
		yield return StartCoroutine(method);
		// Success needs the text between the first '=' and the next one (or the end) to be exactly
		// "0": "x=0" succeeds, while "x=1" or "Network Error" take the error branch.
		string[] split = result.Split('=');
		if (split.Length < 2 || split[1] != "0")
		{
            Debug.Log(result);
            Debug.Log("Error submitting score. Your progress will be saved locally and uploaded at another time.");
		}
        else
        {
            SteamAchievementHandler.setAchievement(SteamAchievements.Achievements.FIRST_SUBMIT);
		}
		isSubmitting = false;
    }
}
