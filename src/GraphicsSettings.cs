/*
 * Builds the static list of distinct screen sizes and swaps the main camera's post-processing
 * profile for the active scene by graphics level. Awake fills both the resolution list and a
 * scene-name lookup built from postProcessingStacks. setResolution and updateSceneGraphics
 * therefore need an Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public struct ScreenResolution {
    public int width;
    public int height;
    public string label;
    public ScreenResolution(int _width, int _height) {
        this.width = _width;
        this.height = _height;
        this.label = string.Format("{0}x{1}", _width, _height);
    }
}

public class GraphicsSettings : MonoBehaviour
{
    public static ScreenResolution[] resolutions;

    private Dictionary<string, ScenePostProcessing> graphicsMap;

    bool[] isLightsOn = new bool[] { true, false, false, false, false, false };

    public PostProcessingStacks postProcessingStacks;

    void Awake() {
        loadOptions();
        graphicsMap = new Dictionary<string, ScenePostProcessing>();
        foreach (var sceneProcessing in postProcessingStacks.stacks) {
            // Dictionary.Add throws on a repeated key, so each scene may appear only once in the
            // stacks asset.
            graphicsMap.Add(sceneProcessing.sceneBuildName, sceneProcessing); 
        }
    }

    private void loadOptions() {
        // Screen.resolutions can list one size several times at different refresh rates. The
        // struct compares by its fields, so the set keeps one entry per width and height.
        var uniques = new HashSet<ScreenResolution>();
        foreach (Resolution res in Screen.resolutions) {
            var option = new ScreenResolution(res.width, res.height);
            if (!uniques.Contains(option)) {
                uniques.Add(option);
            }
        }
        GraphicsSettings.resolutions = new ScreenResolution[uniques.Count];
        var options = new List<ScreenResolution>(uniques);
        options.Reverse();
        GraphicsSettings.resolutions = options.ToArray();
    }

    public static void setResolution(int index) {
        // The index points into the reversed list built in loadOptions and comes from the saved
        // resolutionLevel.
        ScreenResolution resolution = resolutions[index];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }


    public void updateSceneGraphics(int graphicsLevel) {
        var curScene = SceneManager.GetActiveScene().name;
        // Scenes without an entry, or without a main camera, keep their current profile.
        if (graphicsMap.ContainsKey(curScene) && Camera.main) {
            var profiles = graphicsMap[curScene].profiles;
            // Levels beyond the scene's profiles are clamped: with 3 profiles, level 5 uses
            // profile 2 and level -1 uses profile 0.
            var boundedGraphicsLevel = Mathf.Clamp(graphicsLevel, 0, profiles.Length - 1);
            var profile = profiles[boundedGraphicsLevel];
            Camera.main.GetComponent<PostProcessingBehaviour>().profile = profile;
        }
    }
}
