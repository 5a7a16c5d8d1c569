/*
 * Holds one material effect on an entity: UEMaterialType chooses the effect, and MaterialParam
 * carries its timing and flags, reading how far it has run from CurTime against TotalTime.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 材质效果的类型
    /// </summary>
    public enum UEMaterialType
    {
        GoldSilverRank = 0,     // 精英怪金银边
        CHILL = 1,              // 冰冻
        Shield = 2,             // 护盾
        Immune = 3,             // 免疫
        ReflectDamage = 4,      // 反伤
        Blink = 5,              // 闪烁
        Fade = 6,               // 淡入淡出
        NoMaterialFade = 7,     // 不换材质的淡入淡出
        Transparent = 8,        // 半透
        TransparentOneMinusAlpha = 9,
        Invincible = 10,        // 无敌闪烁
        Gray = 11,              // 变灰
        HighLight = 12,         // 高亮
        Dissolve = 13,          // 溶解
    }

    /// <summary>
    /// 一个材质效果: Continued的一直持续到StopMaterial, 否则TotalTime秒后结束
    /// </summary>
    public class MaterialParam
    {
        /// <summary>
        /// The entity is set here; every other property starts at its default, so MatType starts as
        /// GoldSilverRank and both times at 0.
        /// </summary>
        public MaterialParam(UEEntity entity)
        {
            Entity = entity;
        }

        public UEEntity Entity { get; set; }
        public UEMaterialType MatType { get; set; }
        public bool Continued { get; set; }
        public bool ReStart { get; set; }
        public float TotalTime { get; set; }
        public bool IsSilver { get; set; }
        // 结束时隐藏Entity
        public bool Hide { get; set; }

        // 已经过的时间
        public float CurTime { get; set; }

        /// <summary>
        /// 当前进度, 0到1
        /// </summary>
        public float Progress
        {
            // With TotalTime 2 and CurTime 0.5 this gives 0.25, and past the end it stays at 1; a
            // TotalTime of 0 or less reads as already finished.
            get { return TotalTime > 0 ? Mathf.Clamp01(CurTime / TotalTime) : 1.0f; }
        }
    }
}
