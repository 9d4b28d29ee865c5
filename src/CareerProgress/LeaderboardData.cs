/*
 * The player's own scores on this machine, one list per map, best first. Every finished round adds
 * a record, so the number of records on a map is how often it was played.
 */
using System.Collections.Generic;

namespace CareerProgress
{
    public class LeaderboardData
    {
        public Dictionary<MapNames.Map, List<LeaderboardRecordData>> LocalScores;

        public LeaderboardData(Dictionary<MapNames.Map, List<LeaderboardRecordData>> localScores)
        {
            LocalScores = localScores;
        }

        // 0 when the map has no score yet
        public int GetBestBusLength(MapNames.Map map)
        {
            int best = 0;
            List<LeaderboardRecordData> scores;
            if (LocalScores.TryGetValue(map, out scores))
            {
                foreach (LeaderboardRecordData score in scores)
                {
                    best = score.length > best ? score.length : best;
                }
            }
            return best;
        }

        public int GetPlayCount(MapNames.Map map)
        {
            List<LeaderboardRecordData> scores;
            return LocalScores.TryGetValue(map, out scores) ? scores.Count : 0;
        }
    }
}
