// Plain stand-in for the blur image effect of the Unity engine's standard assets: it blurs
// nothing and is only switched on and off.
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
