/*
 * Keeps one instance alive across scene loads, and saveScreenshot writes a PNG whose file name is
 * built from the current local time.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenshotHandler : MonoBehaviour
{
    private static string filePath = "";
    private static ScreenshotHandler s_instance;

    private void Awake()
    {
        // Any later copy destroys its own GameObject, so the first instance stays the only one.
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
    }

    public static void saveScreenshot()
    {
        var dateFormat = "yyyy-dd-M--HH-mm-ss";
        var time = DateTime.Now.ToString(dateFormat);
        // filePath is used as a plain prefix with no separator added; the timestamp only goes down
        // to seconds, so two captures in the same second get the same name.
        ScreenCapture.CaptureScreenshot($"{filePath}{time}.png");
    }

    void sanityCheck()
    {
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }
    }
}
