/*
 * Holds a single shared float constant used as a layer depth.
 */
namespace Project.Utility
{
    public static class LayerConstants
    {
        public const float VisualSoundLayerDepth = -5f;
    }
}
