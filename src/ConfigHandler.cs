using System;
using System.IO;
using UnityEngine;

public class ConfigHandler : MonoBehaviour
{
    public static PlayerConfig Config;
    private static ConfigHandler _script;
    private static string _saveFilePath;

    void Awake()
    {
        if (!_script)
        {
            DontDestroyOnLoad(gameObject);
            _script = this;
            LoadConfig();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void LoadConfig()
    {
        _saveFilePath = Path.Combine(CareerProgress.SaveDirectoryHandler.GetGameDataRoot(), "player.config");
        Debug.Log(string.Format("Attempting to load config file at {0}", _saveFilePath));
        try
        {
            string jsonString = File.ReadAllText(_saveFilePath);
            Config = jsonString != "" ? JsonUtility.FromJson<PlayerConfig>(jsonString) : DefaultConfig();
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot load player config.");
            Debug.LogError(e);
            Config = DefaultConfig();
        }
    }

    public static void saveConfig()
    {
        try
        {
            var jsonString = JsonUtility.ToJson(Config);
            File.WriteAllText(_saveFilePath, jsonString);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    private static PlayerConfig DefaultConfig()
    {
        if (!File.Exists(_saveFilePath))
        {
            File.WriteAllText(_saveFilePath, JsonUtility.ToJson(new PlayerConfig()));
        }

        return new PlayerConfig();
    }

}
