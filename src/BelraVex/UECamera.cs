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

        public void Release()
        {
            if (mCameraObj != null)
            {
                Object.Destroy(mCameraObj);
                mCameraObj = null;
                mCamera = null;
            }
        }

        private GameObject mCameraObj;
        private Camera mCamera;
    }
}
