using ZStart.Core.Enum;

namespace ZStart.Core.Util
{
    /// <summary>
    /// Layer masks of the scene layers: a layer's number is its LayerMaskType value.
    /// </summary>
    public static class LayerMaskUtil
    {
        /// <summary>
        /// The mask that raycasts and overlap queries take to hit that layer only.
        /// </summary>
        public static int GetRaycastLayer(LayerMaskType layer)
        {
            return 1 << (int)layer;
        }

        /// <summary>
        /// The mask of all the given layers; none gives an empty mask.
        /// </summary>
        public static int GetRaycastLayer(LayerMaskType[] layers)
        {
            int mask = 0;
            if (layers == null) return mask;
            for (int i = 0; i < layers.Length; i++)
            {
                mask |= GetRaycastLayer(layers[i]);
            }
            return mask;
        }
    }
}
