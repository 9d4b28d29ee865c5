/*
 * Fills the leaderboard list from the repository query that matches the form's type and map,
 * replacing the records shown before.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuLeaderboardUI : BaseLeaderboardUI
{
  public LeaderboardRecord recordPrefab;
  public Transform content;
  private List<LeaderboardRecord> records;

  private void Awake()
  {
    records = new List<LeaderboardRecord>();
  }

  public void generateLeaderboard(LeaderBoardForm form)
  {
    List<LeaderboardRecordData> results = new List<LeaderboardRecordData>();
    switch (form.type)
    {
      case LeaderboardType.ALL_TIME:
        results = GameMaster.LeaderboardRepository.getAllRecords(form.map);
        break;
      case LeaderboardType.PERSONAL:
        results = GameMaster.LeaderboardRepository.getPersonalRecords(form.map);
        break;
      case LeaderboardType.WEEKLY:
        results = GameMaster.LeaderboardRepository.getWeeklyRecords(form.map);
        break;
    }
    // Old rows are removed before the null check, so a null result leaves the board empty rather
    // than stale. A type with no case yields an empty list.
    removeRecords();
    if (results == null)
    {
      return;
    }
    records = generateLeaderboard(results, recordPrefab, content);
  }

  private void removeRecords()
  {
    for (int i = 0; i < records.Count; i++)
    {
      Destroy(records[i].gameObject);
    }
    records = new List<LeaderboardRecord>();
  }
}
