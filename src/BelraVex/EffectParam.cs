/*
 * Describes an effect to create: its binding, placement, quality level and how long its asset
 * stays. It also holds the created UEEffect so that Destroy can remove it from the scene.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 特效等级: 低配少放特效, 预览用于界面
    /// </summary>
    public enum EffectLV
    {
        LESS = 0,
        NORMAL = 1,
        PREVIEW = 2,
    }

    /// <summary>
    /// 创建一个特效的参数; 创建后持有该特效, Destroy时把它删掉或放回池
    /// </summary>
    public class EffectParam
    {
        public EffectParam()
        {
            Rotation = Quaternion.identity;
            EffectLv = EffectLV.NORMAL;
            // Defaults are no rotation, the normal effect level, and the asset released once
            // unused.
            StayType = ASSET_STAY_TYPE.USE_LIFE;
        }

        public string Name { get; set; }
        public string BindPoint { get; set; }
        public bool FollowBindPoint { get; set; }
        public bool CanRelease { get; set; }
        public EffectLV EffectLv { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public ASSET_STAY_TYPE StayType { get; set; }

        /// <summary>
        /// Set inside the engine when the effect is created; null before that and after Destroy.
        /// </summary>
        internal UEEffect Effect { get; set; }

        public void Destroy()
        {
            if (Effect != null)
            {
                UEScene.RemoveSceneEffect(Effect);
                // Clearing the reference makes a second Destroy call do nothing.
                Effect = null;
            }
        }
    }
}
