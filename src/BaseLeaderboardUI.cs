/*
 * Parses a leaderboard text response into record data and builds a ten-row UI table from it.
 * parseLeaderboard appends records to a caller-owned list, generateLeaderboard instantiates and
 * fills prefab rows under a container, and clearExistingLeaderboard destroys that container's
 * children.
 */
using System.Collections.Generic;
using UnityEngine;


public class BaseLeaderboardUI : MonoBehaviour {

    /// <summary>
    /// Always returns exactly ten rows, filled in list order: with 4 records, 4 rows are filled and
    /// 6 are left blank, and any records past the tenth are dropped.
    /// </summary>
    public static List<LeaderboardRecord> generateLeaderboard(List<LeaderboardRecordData> data, LeaderboardRecord prefab, Transform container) {

        LeaderboardRecordData[] sortedRecords = data.ToArray();

        int count = Mathf.Min(10, sortedRecords.Length);

        List<LeaderboardRecord> UIrecords = new List<LeaderboardRecord>();

        for (int i = 0; i < count; i++) {
            LeaderboardRecord row = AddRecordToContainer(prefab, container);
            UIrecords.Add(row);
            string time = formatTime(sortedRecords[i].time);
            row.populateValues(time, sortedRecords[i].name, sortedRecords[i].length.ToString());
        }

        for (int i = 0; i < (10 - count); i++) {
            LeaderboardRecord row = AddRecordToContainer(prefab, container);
            UIrecords.Add(row);

            row.populateValues("", "", "");
        }

        return UIrecords;
    }


    private static LeaderboardRecord AddRecordToContainer(LeaderboardRecord prefab, Transform container) {
        LeaderboardRecord row = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        row.gameObject.SetActive(true);

        // there's no way to instantiate it under an object and preserve its local position.
        // https://answers.unity.com/questions/651874/can-you-instantiate-a-gameobject-as-a-child-with-p.html
        row.transform.SetParent(container, false);

        return row;
    }

    public static void parseLeaderboard(List<LeaderboardRecordData> records, string response) {
        // Trimming first stops a trailing newline from producing an empty last line.
        string[] rawRecords = response.TrimEnd().Split('\n');
        //skip the first two 'rows' these are for devs debugging and <title>,<game_id>,<map>,<bus>,<region>,<token>

        for (int i = 2; i < rawRecords.Length; i++) {
            // parse out each line
            string[] rawRecord = rawRecords[i].Split(',');
            // A line "12,racer|35,EU" gives length 12, name "racer", condition "35" and region
            // "EU"; without a "|" part the condition is empty.
            string[] nameMeta = rawRecord[1].Split('|');

            string len = rawRecord[0];
            string region = rawRecord[2];
            string name = nameMeta[0];
            string condition = nameMeta.Length > 1 ? nameMeta[1] : "";

            // due to our way of tracking failures and restarts, the restarts coded as 999
            int time;
            if (!int.TryParse(condition, out time)) {
                time = 999;
            }

            LeaderboardRecordData record = new LeaderboardRecordData(name, time, region, int.Parse(len));

            records.Add(record);
        }
    }

    public static void clearExistingLeaderboard(Transform container) {
        // Destroy is deferred to the end of the frame, so removing children while enumerating the
        // container does not disturb the loop.
        foreach (Transform child in container) {
            GameObject.Destroy(child.gameObject);
        }
    }

    // convert to time, 00:00
    private static string formatTime(float time) {
        // Fractions are truncated: 125.7 becomes 125, which is 2 minutes and 5 seconds, shown as
        // "02:05".
        int timeInt = (int)time;
        int seconds = timeInt % 60;
        return formatTimeHelper(timeInt / 60) + ":" + formatTimeHelper(seconds);
    }

    // unit helper, turn mm, ss to 00,00 format
    private static string formatTimeHelper(int num) {
        // Values below 10 get a leading zero, so 7 becomes "07"; values of 100 or more keep all
        // three digits.
        if (num == 0) {
            return "00";
        } else if (num < 10) {
            return "0" + num;
        } else {
            return "" + num;
        }
    }




}
