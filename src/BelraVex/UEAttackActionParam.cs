/*
 * Settings for one attack action, filled in by the caller before
 * UEAttackActionMan.AddAttackAction; the constructor gives normal effect level and load priority
 * and a USE_LIFE stay type.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 播放一个攻击动作(从施法者飞向目标的特效)的参数
    /// </summary>
    public class UEAttackActionParam
    {
        public UEAttackActionParam()
        {
            EffectLv = EffectLV.NORMAL;
            Priority = LOADPRIORITY.NORMAL;
            StayType = ASSET_STAY_TYPE.USE_LIFE;
        }

        public string AttName { get; set; }
        public long CastEntityID { get; set; }
        public long TargetEntityID { get; set; }
        /// <summary>
        /// Used as the flight's end when the target entity can't be found, and as its start when
        /// the caster can't.
        /// </summary>
        public Vector3 TargetPos { get; set; }
        public Vector3 BeginTargetPos { get; set; }
        /// <summary>
        /// When true, UEAttackAction flies to BeginTargetPos and never looks up TargetEntityID.
        /// </summary>
        public bool UsingBeginTargetPos { get; set; }
        public bool HideRoleEffect { get; set; }
        public bool hidehiteffect { get; set; }
        public EffectLV EffectLv { get; set; }
        public LOADPRIORITY Priority { get; set; }
        public ASSET_STAY_TYPE StayType { get; set; }
    }
}
