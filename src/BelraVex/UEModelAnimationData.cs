/*
 * Turns one table row into a read-only runtime record, resolving the layer name to a layer object
 * once in the constructor so later lookups need not resolve it again.
 */
namespace BelraVex
{
    /// <summary>
    /// 运行时一个动画的数据, 由动画表中的一项得到
    /// </summary>
    public class UEModelAnimationData
    {
        public UEModelAnimationData(UEModelAnimationClipData clip)
        {
            ClipName = clip.AnimDataClipName;
            AnimName = clip.AnimName;
            Layer = UEAnimationLayer.GetByName(clip.Layer);
            IsLoop = clip.IsLoop;
        }

        public string ClipName { get; private set; }
        public string AnimName { get; private set; }
        public UEAnimationLayer Layer { get; private set; }
        public bool IsLoop { get; private set; }

        /// <summary>
        /// 动画资源的名字, 用'&'分隔
        /// </summary>
        public string GetAnimNamePath()
        {
            return AnimName;
        }
    }
}
