// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
// The image effects draw nothing here; their state is whether they are enabled.
namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : UnityEngine.MonoBehaviour { }

    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour { }
}
