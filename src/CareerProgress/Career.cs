/*
 * Persistent singleton that holds the player's career and local scores. The first instance's Awake
 * loads both from the save folder: the career from its own file (a missing or damaged file starts
 * a new career) and the per-map scores through MapScoreRepository. Paris by night shares the Paris
 * scores, as it shares their file. SaveCareer keeps and writes the new career and unlocks the
 * achievements its credits reach; InsertMapScore adds a round's record to its map and writes the
 * map's scores. Maps without a score file keep no local scores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CareerProgress
{
    public class Career : MonoBehaviour
    {
        public static Career Script;
        public static CareerData CareerData;
        public static LeaderboardData LeaderboardData;

        [SerializeField] private CreditBasedAchievements creditBasedAchievements;

        private const string CareerFileName = "career.save";
        private string _careerFilePath;
        private MapScoreRepository _mapScoreRepository;

        void Awake()
        {
            if (!Script)
            {
                DontDestroyOnLoad(gameObject);
                Script = this;

                string saveDirectory = SaveDirectoryHandler.GetGameDataRoot();
                _careerFilePath = Path.Combine(saveDirectory, CareerFileName);
                _mapScoreRepository = new MapScoreRepository(saveDirectory);

                LeaderboardData = new LeaderboardData(_mapScoreRepository.LoadAllMaps());
                LeaderboardData.LocalScores[MapNames.Map.PARIS_NIGHT] = LeaderboardData.LocalScores[MapNames.Map.PARIS];
                CareerData = LoadCareer();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void SaveCareer(CareerData careerData)
        {
            CareerData = careerData;
            try
            {
                File.WriteAllText(_careerFilePath, JsonUtility.ToJson(careerData));
            }
            catch (Exception e)
            {
                Debug.LogError("Cannot save career.");
                Debug.LogError(e);
            }

            creditBasedAchievements.checkAchievements(careerData.credits);
        }

        public void InsertMapScore(MapNames.Map map, LeaderboardRecordData record)
        {
            List<LeaderboardRecordData> scores;
            if (!LeaderboardData.LocalScores.TryGetValue(map, out scores))
            {
                return;
            }

            scores.Add(record);
            scores.Sort();
            _mapScoreRepository.SaveMapScores(map, scores);
        }

        private CareerData LoadCareer()
        {
            Debug.Log(string.Format("Attempting to load career at {0}", _careerFilePath));
            if (!File.Exists(_careerFilePath))
            {
                CareerData newCareer = NewCareer();
                File.WriteAllText(_careerFilePath, JsonUtility.ToJson(newCareer));
                return newCareer;
            }

            try
            {
                CareerData careerData = JsonUtility.FromJson<CareerData>(File.ReadAllText(_careerFilePath));
                if (careerData != null)
                {
                    return careerData;
                }
                Debug.LogError("corrupted career file. Starting a new career.");
            }
            catch (Exception e)
            {
                Debug.LogError("Cannot load career. Starting a new career.");
                Debug.LogError(e);
            }
            return NewCareer();
        }

        private static CareerData NewCareer()
        {
            return new CareerData("", new List<BusNames.BusName>(), new List<MapNames.Map>(), 0, 0);
        }
    }
}
