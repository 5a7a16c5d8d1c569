/*
 * Creates the main camera object, tagged so Unity's Camera.main finds it and kept across scene
 * loads; Camera and CameraMain both return its Camera. Shake only records parameters. Tick, called
 * each frame, turns them into a position offset that shrinks every period, and Release destroys
 * the object.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 游戏的主相机: 一个标为MainCamera的GameObject, 相机控制器移动它的Transform
    /// </summary>
    public class UECamera
    {
        public const string MAIN_CAMERA_NAME = "MainCamera";

        public UECamera()
        {
            mCameraObj = new GameObject(MAIN_CAMERA_NAME);
            mCameraObj.tag = "MainCamera";
            Object.DontDestroyOnLoad(mCameraObj);
            mCamera = mCameraObj.AddComponent<Camera>();
        }

        public Camera Camera
        {
            get { return mCamera; }
        }

        public Camera CameraMain
        {
            get { return mCamera; }
        }

        public Vector3 MainPosition
        {
            get { return mCameraObj != null ? mCameraObj.transform.position : Vector3.zero; }
        }

        /// <summary>
        /// 震屏: onside方向来回震动, 每个周期(毫秒)幅度减去weak, 减到0为止
        /// </summary>
        public void Shake(int period, Vector3 oneside, Vector3 weak)
        {
            if (period <= 0)
            {
                return;
            }
            // The period is in milliseconds, so 100 becomes 0.1 s; a zero or negative period
            // leaves any running shake as it is.
            mShakePeriod = period * 0.001f;
            mShakeSide = oneside;
            mShakeWeak = weak;
            mShakeTime = 0;
        }

        /// <summary>
        /// 每帧: 去掉上一帧的震动偏移, 加上这一帧的
        /// </summary>
        public void Tick()
        {
            if (mCameraObj == null || (mShakePeriod <= 0 && mShakeOffset == Vector3.zero))
            {
                return;
            }
            Vector3 offset = Vector3.zero;
            if (mShakePeriod > 0)
            {
                mShakeTime += BelraVexRoot.RealTime.DeltaTime;
                int cycle = (int)(mShakeTime / mShakePeriod);
                // Example: oneside (0,0.5,0), weak (0,0.1,0) and period 0.1 s swing with
                // amplitudes 0.5 down to 0.1 over cycles 0 to 4; at cycle 5 side is zero, the dot
                // product is 0, and the shake ends after 0.5 s.
                Vector3 side = mShakeSide - mShakeWeak * cycle;
                // 衰减到和原方向相反时结束
                if (Vector3.Dot(side, mShakeSide) <= 0 || mShakeWeak == Vector3.zero && cycle > 0)
                {
                    // A zero weak never reduces side, so the second clause ends such a shake after
                    // one period.
                    mShakePeriod = 0;
                }
                else
                {
                    float phase = (mShakeTime % mShakePeriod) / mShakePeriod;
                    // phase runs from 0 to 1 within a period, giving one full sine wave per
                    // period; at 0.125 s with a 0.1 s period, cycle is 1 and phase 0.25 gives the
                    // full side amplitude.
                    offset = side * Mathf.Sin(phase * Mathf.PI * 2);
                }
            }
            // Last frame's offset is taken away before the new one is added, so the shake never
            // accumulates into the position; after shaking ends, one more Tick removes the last
            // offset, which is why the early return also checks mShakeOffset.
            mCameraObj.transform.position = mCameraObj.transform.position - mShakeOffset + offset;
            mShakeOffset = offset;
        }

        public void Release()
        {
            if (mCameraObj != null)
            {
                Object.Destroy(mCameraObj);
                mCameraObj = null;
                mCamera = null;
            }
        }

        private float mShakePeriod;
        private float mShakeTime;
        private Vector3 mShakeSide;
        private Vector3 mShakeWeak;
        private Vector3 mShakeOffset = Vector3.zero;
        private GameObject mCameraObj;
        private Camera mCamera;
    }
}
