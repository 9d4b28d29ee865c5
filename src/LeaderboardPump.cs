/*
 * Reads leaderboard records from JSON into DreamLoRecord lists and submits them again, one at a
 * time, through client.saveScore for a given map. Before each call, submitRecords waits until the
 * client has no network call running. It then waits for that call's callback before moving on, so
 * only one submission is in flight at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class LeaderboardPump : MonoBehaviour {
    public ZenritroClient client;
    public TextAsset scores;
    void Start() {
    }

    IEnumerator submitRecords(List<DreamLoRecord> records, MapNames.Map map) {
        Debug.Log(string.Format("submitting {0} records", records.Count));
        foreach (var record in records) {
            yield return new WaitUntil(() => !client.isNetworkCall);
            string response = "";
            // int.Parse throws on a non-numeric score or seconds field, which ends the coroutine.
            var coroutine = client.saveScore(int.Parse(record.score), record.name, int.Parse(record.seconds), map, (resp) => {
                response = resp;
            });
            StartCoroutine(coroutine);
            // The loop moves to the next record only after the callback has set a non-empty
            // response.
            yield return new WaitUntil(() => response != "");
            Debug.Log(string.Format("{0} - {1} - {2}", record.score, record.name, record.seconds));
        }
    }


    List<DreamLoRecord> parseLeaderboard(String dataAsJson) {
        var data = JSON.Parse(dataAsJson);
        var node = data["dreamlo"]["leaderboard"]["entry"][0];
        var count = 0;
        List<DreamLoRecord> records = new List<DreamLoRecord>();

        // A single entry is an object rather than an array. Indexing an object with [0] gives its
        // first value, which is the name node when name comes first, so the whole entry is read as
        // one record.
        if (data["dreamlo"]["leaderboard"]["entry"][0] == data["dreamlo"]["leaderboard"]["entry"]["name"]) {
            Debug.Log("leaderboard is empty: ");
            var record = JsonUtility.FromJson<DreamLoRecord>(data["dreamlo"]["leaderboard"]["entry"].ToString());
            records.Add(record);
        } else {
            // The loop ends when the index runs past the entry array.
            while (node != null) {
                var record = JsonUtility.FromJson<DreamLoRecord>(node.ToString());
                records.Add(record);
                count++;
                node = data["dreamlo"]["leaderboard"]["entry"][count];
                // A record with a score below 50 is still added before reading stops; e.g. scores
                // 80, 60, 40, 30 yield 80, 60 and 40.
                if (int.Parse(record.score) < 50) {
                    break;
                }
            }
        }
        return records;
    }
}
