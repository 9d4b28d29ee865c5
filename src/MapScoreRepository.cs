/*
 * Persists per-map leaderboard records as JSON files in one save directory. Each map has its own
 * file name from fileNames. LoadAllMaps walks every map in that table. For each one, sanityCheck
 * makes sure the directory and file exist and parses the file, resetting it to an empty record set
 * when parsing fails; GetMapScores then sorts the records into a list. SaveMapScores sorts a copy
 * of the given scores and overwrites that map's file. Both paths sort with Array.Sort, so
 * LeaderboardRecordData's own comparison decides the order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

// handles the saving of scores to a file. There is one file per map

public class MapScoreRepository
{
    private readonly string _saveDirectory;
    
    //hide real file names from players
    private Dictionary<MapNames.Map, string> fileNames = new Dictionary<MapNames.Map, string>
    {
        {MapNames.Map.PARIS,        "cGFyaXM=.save"},
        {MapNames.Map.SUBURBS,      "c3VidXJi.save"},
        {MapNames.Map.MIAMI,        "bWlhbWk=.save"},
        {MapNames.Map.MUSEUM,       "YWJzdHJhY3Q=.save"},
        {MapNames.Map.RING,         "cmluZw==.save"},
        {MapNames.Map.CORIOLIS,     "bba4000eadb593568d2be0dd09ed29b2.save"},
        {MapNames.Map.ENDLESS,      "e150616b3c0801e894e0cc6274f84a3e.save"},
        {MapNames.Map.PARIS_NIGHT,  "cGFyaXM=.save"},
        {MapNames.Map.SEATTLE,      "c2VhdHRsZQ==.save"},
        {MapNames.Map.INTERSECT,    "aW50ZXJzZWN0.save"},
        {MapNames.Map.DORM,         "c3RvdmV0b3BocQ==.save"},
        {MapNames.Map.CAVE,        "YWVyaWFsY2F2ZQ==.save"}
    };
    
    public MapScoreRepository(string saveDirectory)
    {
        _saveDirectory = saveDirectory;
    }

    //load all maps
    public Dictionary<MapNames.Map, List<LeaderboardRecordData>> LoadAllMaps()
    {
        Dictionary<MapNames.Map, List<LeaderboardRecordData>> scores = new Dictionary<MapNames.Map, List<LeaderboardRecordData>>();

        // Loading can create the directory and empty files as a side effect. SaveMapScores writes
        // without creating the directory, so loading should run first.
        foreach (MapNames.Map map in fileNames.Keys)
        {
            string saveFilePath = Path.Combine(_saveDirectory, fileNames[map]);
            scores[map] = GetMapScores(_saveDirectory, saveFilePath);
        }
        return scores;
    }

    //load map
    private List<LeaderboardRecordData> GetMapScores(string directory, string saveFilePath)
    {
        //load saved scores for map
        LeaderboardRecordData[] savedScores = sanityCheck(directory,saveFilePath); //makes sure there is a save file

        //now ready to return
        List<LeaderboardRecordData> mapScoreList = new List<LeaderboardRecordData>();

        //if empty, return empty
        if (savedScores.Length == 0)
        {
            return mapScoreList;
        }
        else
        {
            Array.Sort(savedScores); //ordering all scores
            foreach (LeaderboardRecordData score in savedScores)
            {
                mapScoreList.Add(score);
            }
            return mapScoreList;
        }
    }




    //save map
    public List<LeaderboardRecordData> SaveMapScores(MapNames.Map map, List<LeaderboardRecordData> scores)
    {
        // Sorting happens on a new array, so the caller's list keeps its order; the sorted array
        // is what gets written and returned.
        LeaderboardRecordData[] converted = scores.ToArray();
        Array.Sort(converted); //ordering all scores
        string scoreData = JsonHelper.ToJson(converted);

        string saveFilePath = Path.Combine(_saveDirectory, fileNames[map]);
        File.WriteAllText(saveFilePath, scoreData);



        return converted.ToList();
    } 


    private LeaderboardRecordData[] sanityCheck(string saveDirectory, string saveFilePath)
    {
        if (!Directory.Exists(saveDirectory))
        {
            Debug.Log("no data directory. recreating directory");
            Directory.CreateDirectory(saveDirectory);
        }

        if (!File.Exists(saveFilePath))
        {
            Debug.Log(string.Format("Missing save at {0}. Recreating file.", saveFilePath));
            File.WriteAllText(saveFilePath, JsonUtility.ToJson(new List<LeaderboardRecordData>()));
        }
        
        // Any exception while reading or parsing lands in the catch. The catch replaces the file
        // with an empty record set, so a damaged file loses its scores instead of stopping the
        // load of the other maps.
        try
        {
            string scoreData = File.ReadAllText(saveFilePath);

            LeaderboardRecordData[] savedScores = JsonHelper.FromJson<LeaderboardRecordData>(scoreData);

            //return empty if no lb
            if (scoreData == "{}")
            {
                return new LeaderboardRecordData[0];
            }
            
            //if file is corrupted
            if (savedScores == null)
            {
                Debug.LogError("corrupted save file. error code: 100");
                File.WriteAllText(saveFilePath, JsonUtility.ToJson(new List<LeaderboardRecordData>()));
                savedScores = new LeaderboardRecordData[0];
            }

            return savedScores;
        }
        catch
        {
            Debug.LogError("corrupted save file. error code: 40");
            File.WriteAllText(saveFilePath, JsonUtility.ToJson(new List<LeaderboardRecordData>()));
            return new LeaderboardRecordData[0];

        }
    }



    


}
