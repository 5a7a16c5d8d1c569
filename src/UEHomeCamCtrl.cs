/*
 * Drives the home camera, which pans across a house floor and rotates by drag. Init reads the
 * current house's initial direction and position and derives pan limits from its cell grid.
 * OnCameraPush moves within those limits at a fixed height, and OnCamRotate changes yaw and, in 3D
 * state only, pitch. Switching back to 2D state restores the house's initial pitch through
 * SetDestDir.
 */
using UnityEngine;

public class UEHomeCamCtrl : UECameraCtrl
{
    public enum State
    {
        CAMERA_2D = 0,
        CAMERA_3D = 1,
    }

    private const float CAM_MOVE_SPEED = 25f;           // 相机推移速度

    private float mPitch = 15f;
    private float mYaw = 0;
    private float limitMinX = 0;
    private float limitMinZ = 0;
    private float limitMaxX = 0;
    private float limitMaxZ = 0;
    /// <summary>
    /// Defaults to CAMERA_2D, the enum's zero value.
    /// </summary>
    private State state;

    public UEHomeCamCtrl()
    {

    }

    /// <summary>
    /// Pan limits are inset by one cell on each side. Example: first cell x 0, cell length 2 and 10
    /// cells give x in [2, 18].
    /// </summary>
    public void Init()
    {
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        if (homeMan != null)
        {
            UEHomeInstanceConf.HouseInfo houseInfo = homeMan.GetCurrentHouseXML();
            if (houseInfo != null)
            {
                Quaternion quat = Quaternion.Euler(houseInfo.InitCameraDir);
                SetDir(quat * Vector3.forward);
                mPitch = houseInfo.InitCameraDir.x;
                mYaw = houseInfo.InitCameraDir.y;
                mYaw = ClipYawDegree(mYaw);
                BelraVex.UEMathUtil.Clamp(ref mPitch, -89f, 89f);
                limitMinX = houseInfo.FirstCellPosXZ[0] + houseInfo.cellLength;
                limitMaxX = houseInfo.FirstCellPosXZ[0] + houseInfo.cellLength * (houseInfo.cellXMax - 1);
                limitMinZ = houseInfo.FirstCellPosXZ[1] + houseInfo.cellLength;
                limitMaxZ = houseInfo.FirstCellPosXZ[1] + houseInfo.cellLength * (houseInfo.cellZMax - 1);
                float x = UnityEngine.Mathf.Clamp(houseInfo.InitCameraPosXYZ.x, limitMinX, limitMaxX);
                float z = UnityEngine.Mathf.Clamp(houseInfo.InitCameraPosXYZ.z, limitMinZ, limitMaxZ);
                // Height comes straight from config; only x and z are clamped.
                SetPos(new Vector3(x,  houseInfo.InitCameraPosXYZ.y, z));
            }
        }
    }

    /// <summary>
    /// Init runs before the base reset so the house view is reapplied each time.
    /// </summary>
    public override bool Reset()
    {
        Init();
        return base.Reset();
    }

    public bool is3DState()
    {
        return state == State.CAMERA_3D;
    }

    /// <summary>
    /// Only the 3D to 2D switch restores pitch; entering 3D keeps the current view.
    /// </summary>
    public void ChangeState()
    {
        if (state == State.CAMERA_2D)
        {
            state = State.CAMERA_3D;
        }
        else if (state == State.CAMERA_3D)
        {
            state = State.CAMERA_2D;
            ChangeTo2D();
        }
    }

    private void ChangeTo2D()
    {
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        if(homeMan != null)
        {
            UEHomeInstanceConf.HouseInfo houseInfo = homeMan.GetCurrentHouseXML();
            if (houseInfo != null)
            {
                mPitch = houseInfo.InitCameraDir.x;
                BelraVex.UEMathUtil.Clamp(ref mPitch, -89f, 89f);
                Quaternion quat = Quaternion.Euler(mPitch, mYaw, 0f);
                // Yaw is kept and only pitch returns to the house's initial value; 500 is passed
                // to the base as the transition time.
                SetDestDir(quat * Vector3.forward, 500);
            }
        }
    }

    public override void Tick(uint deltime)
    {
        base.Tick(deltime);
    }

    /// <summary>
    /// Step = tick time in ms * 0.001 * 25, scaled by the fixed-point stick axes. After moving
    /// along Right and Dir, x and z are clamped and y is restored, so pushing forward on a pitched
    /// view never changes height.
    /// </summary>
    public void OnCameraPush(UEMsg msg)
    {
        Vector3 newPos = Pos;
        float seconds = 0.001f * UEGlobal.GetGame().TickTime * CAM_MOVE_SPEED;
        float xDir = BelraVex.UEMathUtil.Fix16ToFloat(msg.param1);
        float yDir = BelraVex.UEMathUtil.Fix16ToFloat(msg.param2);
        newPos += Right * seconds * xDir;
        newPos += Dir * seconds * yDir;
        BelraVex.UEMathUtil.Clamp(ref newPos.x, limitMinX, limitMaxX);
        BelraVex.UEMathUtil.Clamp(ref newPos.z, limitMinZ, limitMaxZ);
        newPos.y = Pos.y;
        SetPos(newPos);
    }

    /// <summary>
    /// Yaw changes in both states; vertical drags change pitch only in 3D state.
    /// </summary>
    public void OnCamRotate(UEMsg msg)
    {
        float num = msg.param1;
        float num2 = msg.param2;
        mYaw += num * GetDegreePixcelRatioWidth();
        mYaw = ClipYawDegree(mYaw);
        if (state == State.CAMERA_3D)
        {
            mPitch -= num2 * GetDegreePixcelRatioHeight();
            BelraVex.UEMathUtil.Clamp(ref mPitch, -89f, 89f);
        }
        Quaternion quat = Quaternion.Euler(mPitch, mYaw, 0f);
        SetDir(quat * Vector3.forward);
    }
}
