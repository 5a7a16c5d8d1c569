using UnityEngine;

/// <summary>
/// Base of the camera controllers. Holds the camera pose (position and forward direction), eases
/// it to a destination pose over a time in ms, and the screen-to-degree ratios of touch rotation.
/// UECamCtrlMan puts the current controller's pose on the scene camera every tick.
/// </summary>
public class UECameraCtrl
{
    public enum CTRL_TYPE
    {
        NONE = 0,
        GAME = 1,
        HOME = 2,
        LOGIN = 3,
        FREE = 4,
        ANIM = 5,
    }

    // degrees turned by dragging across the whole screen
    private const float SCREEN_WIDTH_DEGREE = 180f;
    private const float SCREEN_HEIGHT_DEGREE = 90f;

    public UECameraCtrl()
    {
        CtrlType = CTRL_TYPE.NONE;
        mPos = Vector3.zero;
        mDir = Vector3.forward;
    }

    public CTRL_TYPE CtrlType { get; set; }

    public Vector3 Pos
    {
        get { return mPos; }
    }

    public Vector3 Dir
    {
        get { return mDir; }
    }

    public Vector3 Right
    {
        get
        {
            Vector3 right = Vector3.Cross(Vector3.up, mDir);
            return right.sqrMagnitude > 1e-8f ? right.normalized : Vector3.right;
        }
    }

    private Vector3 mPos;
    private Vector3 mDir;

    private Vector3 mDestPos;
    private Vector3 mStartPos;
    private uint mPosTime;
    private uint mPosCnt;

    private Vector3 mDestDir;
    private Vector3 mStartDir;
    private uint mDirTime;
    private uint mDirCnt;

    public void SetPos(Vector3 pos)
    {
        mPos = pos;
        mPosTime = 0;
    }

    public void SetDir(Vector3 dir)
    {
        if (dir.sqrMagnitude > 1e-8f)
        {
            mDir = dir.normalized;
        }
        mDirTime = 0;
    }

    // Eases the position to pos within time ms
    public void SetDestPos(Vector3 pos, uint time)
    {
        if (time == 0)
        {
            SetPos(pos);
            return;
        }
        mStartPos = mPos;
        mDestPos = pos;
        mPosTime = time;
        mPosCnt = 0;
    }

    // Eases the direction to dir within time ms
    public void SetDestDir(Vector3 dir, uint time)
    {
        if (time == 0)
        {
            SetDir(dir);
            return;
        }
        if (dir.sqrMagnitude < 1e-8f)
        {
            return;
        }
        mStartDir = mDir;
        mDestDir = dir.normalized;
        mDirTime = time;
        mDirCnt = 0;
    }

    // Yaw into [0, 360)
    public float ClipYawDegree(float yaw)
    {
        yaw = yaw % 360f;
        if (yaw < 0)
        {
            yaw += 360f;
        }
        return yaw;
    }

    public float GetDegreePixcelRatioWidth()
    {
        return SCREEN_WIDTH_DEGREE / Mathf.Max(1, Screen.width);
    }

    public float GetDegreePixcelRatioHeight()
    {
        return SCREEN_HEIGHT_DEGREE / Mathf.Max(1, Screen.height);
    }

    // Called when the controller becomes current
    public virtual bool Reset()
    {
        mPosTime = 0;
        mDirTime = 0;
        return true;
    }

    public virtual void Tick(uint deltime)
    {
        if (mPosTime > 0)
        {
            mPosCnt += deltime;
            if (mPosCnt >= mPosTime)
            {
                mPos = mDestPos;
                mPosTime = 0;
            }
            else
            {
                mPos = Vector3.Lerp(mStartPos, mDestPos, (float)mPosCnt / mPosTime);
            }
        }

        if (mDirTime > 0)
        {
            mDirCnt += deltime;
            if (mDirCnt >= mDirTime)
            {
                mDir = mDestDir;
                mDirTime = 0;
            }
            else
            {
                Vector3 dir = Vector3.Lerp(mStartDir, mDestDir, (float)mDirCnt / mDirTime);
                mDir = dir.sqrMagnitude > 1e-6f ? dir.normalized : mDestDir;
            }
        }
    }
}
