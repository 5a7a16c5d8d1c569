/*
 * Value type carrying the per-play options of an action, so each copy is independent. The name
 * constructor fills in defaults: effects shown, no restart, no target, normal effect level, and
 * zero time and speed.
 */
using UnityEngine;

namespace BelraVex
{
    public struct UEActionParam
    {
        //动作名字
        public string actName;
        //播放时间
        public int playTime;

        public float clipTime;
        //播放速度
        public float playSpeed;

        /// <summary>
        /// 是否重新播放
        /// </summary>
        public bool restart;

        /// <summary>
        /// 目标id
        /// </summary>
        public long targetentityid;
        
        public Vector3 targetPos;

        public bool shakecamera;

        public EffectLV effectlv;

        public bool hideroleeffect;
        public bool showeffect;
        public bool hidehiteffect;

        public UEActionParam( string name )
        {
            this.actName = name;
            // UELogicActionBar.Start reads playTime as milliseconds and uses it only when it is
            // above zero.
            this.playTime = 0;
            this.clipTime = 0;
            this.playSpeed = 0;
            this.restart = false;
            // Zero means no target; UELogicActionBar.RecordPosition then skips the target lookup.
            this.targetentityid = 0;
            this.targetPos = Vector3.zero;
            this.shakecamera = false;
            this.effectlv = EffectLV.NORMAL;
            this.hideroleeffect = false;
            this.showeffect = true;
            this.hidehiteffect = false;
        }
    }
}
