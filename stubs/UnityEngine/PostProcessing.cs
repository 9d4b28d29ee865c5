// Stand-in for Unity's Post-Processing Stack (v1): a profile asset and the camera component that
// uses one. Nothing is drawn; the behaviour keeps the profile that the game assigns.
namespace UnityEngine.PostProcessing {
    public class PostProcessingProfile : ScriptableObject { }

    public class PostProcessingBehaviour : MonoBehaviour {
        public PostProcessingProfile profile;
    }
}
