/*
 * Defines the action and animation layer enums, the mixing mode, the frame length used for action
 * time, and display names for the layers. The name tables are keyed by each layer's ToString text.
 * Lookups must therefore use the enum name for UEACTIONLAYER and the Name for UEAnimationLayer.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 动作逻辑层, 每层一个动作通道; 存盘时写成int
    /// </summary>
    public enum UEACTIONLAYER
    {
        STANDBY_LAYER = 0,      // 待机
        MOVE_LAYER = 1,         // 移动
        ACTION_LAYER = 2,       // 普通动作
        SKILL_LAYER = 3,        // 技能
        DEATH_LAYER = 4,        // 死亡
    }

    /// <summary>
    /// 动画的骨骼混合方式
    /// </summary>
    public enum UEActionMixType
    {
        None = 0,
        UpMix = 1,      // 上半身
        DownMix = 2,    // 下半身
    }

    /// <summary>
    /// 动作相关的常量和显示名
    /// </summary>
    public class UEActionDef
    {
        // 动作时间的最小单位(秒), 一帧
        public const float TIME_PRECISION = 1.0f / 30.0f;

        /// <summary>
        /// Keys are enum names such as "STANDBY_LAYER".
        /// </summary>
        public static readonly Dictionary<string, string> ActionLayerType = new Dictionary<string, string>
        {
            { UEACTIONLAYER.STANDBY_LAYER.ToString(), "待机层" },
            { UEACTIONLAYER.MOVE_LAYER.ToString(), "移动层" },
            { UEACTIONLAYER.ACTION_LAYER.ToString(), "动作层" },
            { UEACTIONLAYER.SKILL_LAYER.ToString(), "技能层" },
            { UEACTIONLAYER.DEATH_LAYER.ToString(), "死亡层" },
        };

        /// <summary>
        /// Keys are layer names such as "Base", because UEAnimationLayer.ToString returns Name.
        /// </summary>
        public static readonly Dictionary<string, string> AnimationLayerType = new Dictionary<string, string>
        {
            { UEAnimationLayer.None.ToString(), "无" },
            { UEAnimationLayer.Base.ToString(), "基础层" },
            { UEAnimationLayer.Move.ToString(), "移动层" },
            { UEAnimationLayer.Action.ToString(), "动作层" },
            { UEAnimationLayer.Skill.ToString(), "技能层" },
            { UEAnimationLayer.Death.ToString(), "死亡层" },
        };

        /// <summary>
        /// 把时间修正到整帧, 如1.01秒得到1.0秒; 负数为0
        /// </summary>
        public static float FixCorrectTime(float time)
        {
            if (time <= 0)
            {
                return 0;
            }
            // Rounds to the nearest whole frame. For example, 1.01 divided by 1/30 is 30.3, which
            // rounds to 30 and gives 1.0. Math.Round rounds exact halves to the even frame.
            return (float)Math.Round(time / TIME_PRECISION) * TIME_PRECISION;
        }
    }
}
