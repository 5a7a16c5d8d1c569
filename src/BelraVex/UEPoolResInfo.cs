/*
 * Wraps one pooled object with its status and an idle countdown. Update subtracts real frame time
 * only while the entry is idle and destroys the object once the countdown reaches zero.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 池中的一个物体: 空闲超过MAXLEFTTIME秒后删除
    /// </summary>
    public class UEPoolResInfo
    {
        /// <summary>
        /// Static and writable; CreateInfo copies it into DestroyTime, so a change affects only
        /// entries created afterwards.
        /// </summary>
        public static float MAXLEFTTIME = 30.0f;

        public UEPoolResInfo(object res)
        {
            ResObj = res;
            // A null object gets hash code 0.
            HashCode = res != null ? res.GetHashCode() : 0;
        }

        public object ResObj { get; private set; }
        public long HashCode { get; private set; }
        public PoolObjStatus Status { get; set; }
        public float DestroyTime { get; set; }

        public void Update()
        {
            if (Status != PoolObjStatus.IDLE)
            {
                return;
            }
            // Example: with 30 seconds at 60 fps, about 1800 idle frames pass before release.
            DestroyTime -= BelraVexRoot.RealTime.DeltaTime;
            if (DestroyTime <= 0)
            {
                Release();
            }
        }

        /// <summary>
        /// 删除物体, 状态变为DEL
        /// </summary>
        public void Release()
        {
            // Entities go through their own Destroy; other Unity objects go through
            // Object.Destroy, which takes effect at the end of the frame.
            UEEntity entity = ResObj as UEEntity;
            if (entity != null)
            {
                entity.Destroy();
            }
            else
            {
                UnityEngine.Object obj = ResObj as UnityEngine.Object;
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            ResObj = null;
            DestroyTime = 0;
            Status = PoolObjStatus.DEL;
        }
    }
}
