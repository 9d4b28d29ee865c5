/*
 * Asset that lists, for each scene build name, post-processing profiles indexed by graphics level.
 * GraphicsSettings looks these up by the active scene's name.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

[System.Serializable]
public class ScenePostProcessing {
        public string sceneBuildName;
        public PostProcessingProfile[] profiles;
}

[CreateAssetMenu(fileName = "PostProcessingStacks", menuName = "PostProcessingStacks")]
public class PostProcessingStacks : ScriptableObject
{
    public ScenePostProcessing[] stacks;
}
