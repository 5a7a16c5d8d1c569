/*
 * Tracks engine time from Time.realtimeSinceStartup, which is unscaled. Tick must be called once
 * per frame. Each call updates the frame delta and counts frames, and the frame rate is recomputed
 * about every half second.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 引擎的时间: 每帧由BelraVexRoot.Tick更新, FPS按每半秒的帧数算
    /// </summary>
    public class UERealTime
    {
        public const float FPS_INTERVAL = 0.5f;

        // 启动以来的真实时间(秒)
        public float RealTime { get; private set; }
        // 上一帧用的时间(秒)
        public float DeltaTime { get; private set; }
        public float FPS { get; private set; }

        /// <summary>
        /// RealTime starts at construction time, so the first Tick measures its delta from when the
        /// object was built, not from zero.
        /// </summary>
        public UERealTime()
        {
            RealTime = Time.realtimeSinceStartup;
            mFpsStart = RealTime;
        }

        public void Tick()
        {
            float now = Time.realtimeSinceStartup;
            DeltaTime = now - RealTime;
            if (DeltaTime < 0)
            {
                // Clamping keeps the delta from going negative, so callers never get a negative
                // step.
                DeltaTime = 0;
            }
            RealTime = now;
            ++mFrames;
            if (now - mFpsStart >= FPS_INTERVAL)
            {
                // The frame rate is averaged over the whole window. For example, 31 frames over
                // 0.52 s gives about 59.6. FPS stays 0 until the first window ends.
                FPS = mFrames / (now - mFpsStart);
                mFrames = 0;
                mFpsStart = now;
            }
        }

        private int mFrames;
        private float mFpsStart;
    }
}
