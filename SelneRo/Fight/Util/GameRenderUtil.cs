/*
 * Pushes sort orders onto every RenderLayerTool under a transform, including one on the transform
 * itself. The target is either a RoleAction's animator sort order or a given number.
 */
using UnityEngine;
using ZStart.Core.Enum;
using SelneRo.Fight.Common;

namespace SelneRo.Fight.Util
{
    public class GameRenderUtil
    {
        private GameRenderUtil() { }
        /// <summary>
        /// 更新渲染层次
        /// </summary>
        /// <param name="force">以target的渲染层次强行覆盖source中所有子节点的渲染层次</param>
        public static void UpdateSortLayer(Transform source, RoleAction target, bool force)
        {
            if (source == null || target == null)
                return;

            // With force, every child gets sort and the Effect layer type. Without force, only
            // children whose order is above sort are lowered, and none is raised. Example: with a
            // target order of 10, children at 12 and 8 end at 10 and 8.
            int sort = target.anim.sortOrder;
            RenderLayerTool[] childRenders = source.GetComponentsInChildren<RenderLayerTool>();
            for (int i = 0; i < childRenders.Length; i++)
            {
                if (force)
                {
                    childRenders[i].UpdateLayers(sort, LayerMaskType.Effect);
                }
                else
                {
                    if (childRenders[i].sortOrder > sort)
                        childRenders[i].UpdateLayers(sort, LayerMaskType.Effect);
                }
            }
        }

        /// <summary>
        /// 更新渲染层次
        /// </summary>
        public static void UpdateSortLayer(Transform source, int sort)
        {
            if (source == null)
                return;

            RenderLayerTool[] childRenders = source.GetComponentsInChildren<RenderLayerTool>();
            for (int i = 0; i < childRenders.Length; i++)
            {
                // Uses the single-argument UpdateLayers, so no Effect layer type is passed here.
                childRenders[i].UpdateLayers(sort);
            }
        }
    }
}
