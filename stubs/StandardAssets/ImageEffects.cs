// Stand-in for the Standard Assets' ImageEffects (UnityStandardAssets.ImageEffects). The game only
// has a `using` of this namespace and no effect is used, so it holds one empty placeholder type
// that makes the namespace exist.
namespace UnityStandardAssets.ImageEffects
{
    public static class ImageEffectsPlaceholder
    {
    }
}
