/*
 * The player's career as saved between sessions: the player's name, the buses and maps unlocked,
 * the credits earned over all rounds (each round adds its score) and the number of rounds played.
 */
using System;
using System.Collections.Generic;

namespace CareerProgress
{
    [Serializable]
    public class CareerData
    {
        public string name;
        public List<BusNames.BusName> unlockedBuses;
        public List<MapNames.Map> unlockedMaps;
        public int credits;
        public int playCount;

        public CareerData(string name, List<BusNames.BusName> unlockedBuses, List<MapNames.Map> unlockedMaps, int credits, int playCount)
        {
            this.name = name;
            this.unlockedBuses = unlockedBuses;
            this.unlockedMaps = unlockedMaps;
            this.credits = credits;
            this.playCount = playCount;
        }
    }
}
