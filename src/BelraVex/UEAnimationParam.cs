/*
 * Settings for playing one action animation clip: its name, speed or total time, start point and
 * looping. Speed defaults to 1.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 播放一个动作动画的参数
    /// </summary>
    public class UEAnimationParam
    {
        public UEAnimationParam(string clipname)
        {
            ClipName = clipname;
            PlaySpeed = 1.0f;
        }

        public string ClipName { get; set; }

        // 播放速度, PlayTime大于0时由PlayTime决定
        public float PlaySpeed { get; set; }

        // 整个动画播完所用的时间(秒), 0表示按速度播放
        public float PlayTime { get; set; }

        // 剩余动画占整个动画的比例, 0表示从头播放
        public float Cliptime { get; set; }

        public bool IsLoop { get; set; }
    }
}
