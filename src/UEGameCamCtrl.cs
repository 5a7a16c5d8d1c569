/*
 * Drives a third-person game camera that eases its current pitch, yaw and distance toward desired
 * values each tick. Tick loads config lazily and ends any expired timed lock. It then runs
 * UpdateCameraCtrlInfo (camera buffs and follow targets), UpdateAutoOrientFlag (which axes may
 * auto-rotate), UpdateCameraOrientation, UpdateCameraLookAtPos and UpdateCameraOffset in that
 * order, so the offset step places the camera from a fresh look-at point along the current
 * direction. Input and gameplay entry points (rotate, zoom, quick recover, 2D mode, fight modes,
 * face-lock) mostly set desired values and flags that the tick then converges. RecoverParam holds
 * a one-shot snapshot of desired pitch and distance that is restored when a lock or camera buff
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEGameCamCtrl : UECameraCtrl
{
    /// <summary>
    /// Distance change speed in units per second; deltime arrives in milliseconds and is scaled by
    /// 0.001.
    /// </summary>
    private const float _cameraOffsetSpeed = 6f;
    private const float _camMinPitchSpeed = 20f;
    /// <summary>
    /// Besides capping pitch speed, this value is the 90-degree pivot of the yaw speed curve in
    /// GetCamYawSpeed.
    /// </summary>
    private const float _camMaxPitchSpeed = 90f;

    private const float _camMinYawSpeed = 0f;
    /// <summary>
    /// Also used as the upper pitch bound (60) in ClipPitchDegree.
    /// </summary>
    private const float _camMaxYawSpeed = 60f;

    /// <summary>
    /// Nominal distance range; GetRealMaxDistance scales the upper end by the host's size and
    /// movement state.
    /// </summary>
    private const float _maxDistance = 12;
    private const float _minDistance = 2.5f;
    /// <summary>
    /// Floor for the look-at follow speed, so a slow or stationary host is still caught up with.
    /// </summary>
    private const float _followCamSpeedMin = 5;

    private const float _zoomDistanceRate = 0.5f;

    private const float _lookHeight = 1.8f;
    /// <summary>
    /// GetMovePitchDest clamps pitch into [0, max(15, 45 * t)], where t is how far the distance
    /// sits between min and real max.
    /// </summary>
    private const float _minMovePitchAngle = 0f;
    private const float _maxMovePitchAngleHigh = 45f;
    private const float _maxMovePitchAngleLow = 15f;

    /// <summary>
    /// Des is the target distance; Cur is eased toward it each tick and shortened by collision.
    /// </summary>
    private float mDistanceDes = 6f;
    private float mDistanceCur = 6f;

    /// <summary>
    /// Pitch in degrees as the Euler x angle; positive tilts the view down.
    /// </summary>
    private float mPitchDes = 15f;
    private float mPitch = 15f;

    private float mYawDes = 0f;
    private float mYaw = 0f;

    /// <summary>
    /// Bit 1 lets pitch ease toward mPitchDes and bit 2 lets yaw ease toward mYawDes; with a bit
    /// clear that axis stays where it is.
    /// </summary>
    private uint mAutoOrientMask = 1;

    /// <summary>
    /// Degrees per second used for both pitch and yaw while a quick recover is running.
    /// </summary>
    private float mQuickRecoverSpeed = 720f;
    private float mSkillCtrlCamOffsetSpeed = 70f;

    /// <summary>
    /// Cleared by UpdateCameraOrientation once both pitch and yaw reach their desired values.
    /// </summary>
    public bool mIsQuickRecover = false;

    /// <summary>
    /// Set by a drag in OnCamRotate and cleared by a press-down; while set, UpdateAutoOrientFlag
    /// will not re-enable auto rotation unless a face-lock is active.
    /// </summary>
    private bool mIsManualTruning = false;                                                      // 手动调整摄像机

    private bool mIsLimitedByHostBuff = false;                                                  // 受摄像机控制的主角Buff影响   
    private bool mIsAutoSetCamForFight = false;                                                 // 局部旋转镜头
    private bool mIsRecover = false;                                                            // 镜头恢复
    /// <summary>
    /// Desired pitch and distance saved before a lock or camera buff takes over, restored once by
    /// Recover.
    /// </summary>
    private RecoverParam _RecoverParam;  
    private UEGameCamCtrl.LockParam _lockParam;                                    // 锁定镜头参数
    private bool mIsLockCamForFight = false;                                                    // 锁定镜头
    private UEClientSpecialConf mClientConfig;

    /// <summary>
    /// Smoothed look-at point (host position raised 1.8); the camera sits mDistanceCur behind it
    /// along -Dir.
    /// </summary>
    private Vector3 mViewPos = Vector3.zero;
    /// <summary>
    /// Both parameter objects are created here, so the null checks on them elsewhere pass after
    /// construction.
    /// </summary>
    public UEGameCamCtrl()
    {
        CtrlType = CTRL_TYPE.GAME;
        _RecoverParam = new RecoverParam();
        _lockParam = new UEGameCamCtrl.LockParam();
    }

    public float CurOffset
    {
        get { return this.mDistanceCur; }
    }

    public float CurPitchDeg
    {
        get { return mPitch; }
    }

    /// <summary>
    /// Reads the client config and falls back to 360 until Tick has loaded it; the setter discards
    /// writes.
    /// </summary>
    private float LockCamSpeed
    {
        get
        {
            if (mClientConfig == null)
                return 360f;
            return mClientConfig.LockCamSpeed;
        }
        set { }
    }

    /// <summary>
    /// Yaw offset applied in SetYawDesForLockCam; defaults to 15 until config is loaded.
    /// </summary>
    private float LockCamDrgee
    {
        get
        {
            if (this.mClientConfig == null)
                return 15f;
            return this.mClientConfig.LockCamDrgee;
        }
        set
        {
        }
    }

    /// <summary>
    /// Minimum target distance for lock-fight yaw tracking; defaults to 3 until config is loaded.
    /// </summary>
    private float LockLimitCircular
    {
        get
        {
            if (this.mClientConfig == null)
                return 3f;
            return this.mClientConfig.LockLimitCircular;
        }
        set
        {
        }
    }

    /// <summary>
    /// Config value with a default of 1 until config is loaded; the setter discards writes.
    /// </summary>
    private float LockTransMax
    {
        get
        {
            if (mClientConfig == null)
                return 1f;
            return mClientConfig.LockTransMax;
        }
        set { }
    }

    #region tick
    /// <summary>
    /// deltime is in milliseconds.
    /// </summary>
    public override void Tick(uint deltime)
    {
        if (this.mClientConfig == null)
            this.mClientConfig = UEGlobal.GetClientSpecialConf();
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
            return;
        // The lock timer advances only while unpaused; when it fills, the lock is paused and the
        // saved view restored, unless a camera buff is active, whose end will call Recover
        // instead.
        if (this._lockParam != null && !this._lockParam.cnt.pause && this._lockParam.cnt.IncCounter(deltime))
        {
            this._lockParam.cnt.pause = true;
            this._lockParam.cnt.Reset(false);
            if (!this.mIsLimitedByHostBuff)
            {
                this.Recover();
            }
        }
        this.UpdateCameraCtrlInfo();
        this.UpdateAutoOrientFlag();
        this.UpdateCameraOrientation(deltime);
        this.UpdateCameraLookAtPos(deltime);
        this.UpdateCameraOffset(deltime);
    }

    /// <summary>
    /// Each enabled axis moves by speed * seconds toward its target and snaps exactly onto it once
    /// the gap is within one step. Example: pitch 15 to 45, gap 30, speed 20 + 70*30/180 ≈ 31.7
    /// deg/s; a 33 ms tick moves about 1.05 degrees.
    /// </summary>
    private void UpdateCameraOrientation(uint deltime)
    {
        float num = (float)deltime * 0.001f;
        if ((this.mAutoOrientMask & 1u) != 0u)
        {
            float num2 = this.ClipDegreeDiff(this.mPitchDes - this.mPitch);
            float num3 = this.GetCamPitchSpeed(num2) * num;
            if (num2 > num3)
            {
                this.mPitch += num3;
            }
            else if (num2 < -num3)
            {
                this.mPitch -= num3;
            }
            else
            {
                this.mPitch = this.mPitchDes;
            }
        }
        if ((this.mAutoOrientMask & 2u) != 0u)
        {
            // Lock-fight mode recomputes the yaw target every tick so it follows the target as it
            // moves.
            if(this.mIsLockCamForFight)
                this.SetYawDesForLockCam();
            // ClipDegreeDiff picks the short way round: target 170 and yaw -170 give 340, wrapped
            // to -20.
            float num2 = this.ClipDegreeDiff(this.mYawDes - this.mYaw);
            float num3 = this.GetCamYawSpeed(num2) * num;
            if (num2 > num3)
            {
                this.mYaw += num3;
            }
            else if (num2 < -num3)
            {
                this.mYaw -= num3;
            }
            else
            {
                this.mYaw = this.mYawDes;
            }
        }
        // Exact equality works because reaching a target assigns it directly. Quick recover needs
        // both axes done; the plain recover flag needs only pitch.
        if (this.mPitch == this.mPitchDes)
        {
            if (this.mIsRecover)
            {
                this.mIsRecover = false;
            }
            if (this.mYaw == this.mYawDes && this.mIsQuickRecover)
            {
                this.mIsQuickRecover = false;
            }
        }
        // Roll is always zero; the base stores only the forward vector.
        Quaternion rotation = Quaternion.Euler(this.mPitch, this.mYaw, 0f);
        base.SetDir(rotation * Vector3.forward);
    }

    /// <summary>
    /// While no camera buff is active the desired distance is clamped into [2.5, real max], and
    /// skill visuals may replace it; under a buff the buff's camDistance is used unclamped.
    /// </summary>
    private void UpdateCameraOffset(uint deltime)
    {
        float num = (float)deltime * 0.001f;
        float num2 = this.GetCamOffsetSpeed() * num;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            float realMaxDistance = this.GetRealMaxDistance();
            if (!this.mIsLimitedByHostBuff)
            {
                this.mDistanceDes = Mathf.Clamp(this.mDistanceDes, _minDistance, realMaxDistance);
                if (hostPlayer.FSM != null && UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill)
                    this.mDistanceDes = hostPlayer.FSM.SkillVisual.SetCamDist(this.mDistanceDes, realMaxDistance, _minDistance);
            }
        }
        float num3 = 1f;
        Vector3 pos = this.Pos;
        if (this.mDistanceDes > this.mDistanceCur)
        {
            if (this.mDistanceCur + num2 >= this.mDistanceDes)
            {
                this.mDistanceCur = this.mDistanceDes;
            }
            else
            {
                this.mDistanceCur += num2;
            }
        }
        else if (this.mDistanceCur - num2 <= this.mDistanceDes)
        {
            this.mDistanceCur = this.mDistanceDes;
        }
        else
        {
            this.mDistanceCur -= num2;
        }
        // The trace runs from the view point back along the full desired distance; a hit fraction
        // places the camera at the obstacle immediately, overriding the easing. Example: desired
        // 6, hit at 0.5 gives 3; once clear, Cur eases back out.
        bool flag = BelraVex.UECollision.CameraTrace(this.mViewPos, -(this.mDistanceDes*this.Dir), ref pos, ref num3);
        if (flag)
        {
            this.mDistanceCur = this.mDistanceDes * num3;
        }
        // Position is derived from the view point each tick rather than moved incrementally.
        pos = this.mViewPos - (this.mDistanceCur * this.Dir);
        base.SetPos(pos);
    }

    /// <summary>
    /// Follow speed is max(5, 1.5 * move speed); gaps over 5 units are jumped at once.
    /// </summary>
    private void UpdateCameraLookAtPos(uint deltime)
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || !hostPlayer.mFirstInited)
            return;
        float num = (float)deltime * 0.001f;
        float num2 = Mathf.Max(_followCamSpeedMin, hostPlayer.GetMoveSpeed() * 1.5f);
        float num3 = 5f;
        Vector3 pos = hostPlayer.GetPos();
        UEObject objectByID = UEGlobal.GetObject(hostPlayer.GetSelTarget(), 0u, false);
        // Raises the follow point to roughly head height.
        pos.y += 1.8f;
        Vector3 vector = pos - this.mViewPos;
        float num4 = vector.magnitude;
        float num5 = num * num2;
        // vector is not normalized, so the else branch closes a fraction num5 of the gap. Example:
        // speed 5 at 33 ms gives 0.165, so a 2-unit gap shrinks by 0.33; once the gap is below
        // num5 the point snaps.
        if (num4 > num3 || num4 < num5)
        {
            this.mViewPos = pos;
        }
        else
        {
            this.mViewPos += vector * num5;
        }
    }

    /// <summary>
    /// Auto rotation is wanted while the host moves, a skill steers the camera, a recover or fight
    /// mode runs, a face-lock is active or 2D mode is on.
    /// </summary>
    private void UpdateAutoOrientFlag()
    {
        bool flag = false;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            if (hostPlayer.IsMoving() || (hostPlayer.FSM != null && hostPlayer.FSM.SkillVisual.IsControlCamFace()) || (this.mIsQuickRecover || this.mIsAutoSetCamForFight || this.mIsRecover || this.IsLockFaceToPos() || UEGlobal.GetGame().Config.GameSet.isGameCam2DMode
                || this.mIsLockCamForFight))
            {
                flag = true;
            }
        }
        if (flag)
        {
            // A manual drag holds off auto rotation until the next press-down, except under a
            // face-lock.
            if (!this.mIsManualTruning || this.IsLockFaceToPos())
            {
                this.mAutoOrientMask |= 3;
            }
        }
        else
        {
            // When nothing wants auto rotation, yaw stays where it is and the pitch bit keeps its
            // last state, except under a buff without manual turning, where pitch easing is
            // re-enabled.
            this.mAutoOrientMask &= ~2u;
            if(this.mIsLimitedByHostBuff && ! this.mIsManualTruning)
                this.mAutoOrientMask |= 1;
        }
    }

    /// <summary>
    /// The camera buff is the first host buff with doModifyCam; only it sets distance and pitch
    /// limits.
    /// </summary>
    private void UpdateCameraCtrlInfo()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return;
        }
        bool flag = false;
        List<BuffInfo> lstBuffInfo = hostPlayer.LstBuffInfo;
        SkillExpTypes.SKILL_BUFF camBuff = null;
        // Only the first buff with doModifyCam counts. Its loop variable stays in camBuff for
        // use below.
        if (lstBuffInfo != null && lstBuffInfo.Count > 0)
        {
            for (int i = 0; i < lstBuffInfo.Count; i++)
            {
                camBuff = UEBuff.GetBuffById(lstBuffInfo[i].id);
                if (camBuff != null && camBuff.doModifyCam)
                {
                    flag = true;
                    break;
                }
            }
        }
        // Entering buff control saves the view while mIsLimitedByHostBuff is still false, so the
        // current desires are kept unless a face-lock is active. Leaving buff control restores
        // them.
        if (flag != this.mIsLimitedByHostBuff)
        {
            if (flag)
            {
                this.SaveRecoverData();
            }
            else
            {
                this.Recover();
            }
        }
        this.mIsLimitedByHostBuff = flag;
        if (this.mIsLimitedByHostBuff)
        {
            this.mIsQuickRecover = false;
            this.mIsRecover = false;
            if (camBuff != null)
            {
                // This distance bypasses the clamp in UpdateCameraOffset because that clamp is
                // skipped under a buff.
                this.mDistanceDes = camBuff.camDistance;
                this.mPitchDes = Mathf.Clamp(this.mPitchDes, (float)camBuff.camPitchMin, (float)camBuff.camPitchMax);
            }
        }
        // 2D mode cancels fight rotation, fight lock and recover every tick.
        if (UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
        {
            this.mIsAutoSetCamForFight = false;
            this.mIsRecover = false;
            this.mIsLockCamForFight = false;
        }
        if (this.mIsLockCamForFight && ! hostPlayer.Fighting)
        {
            this.mIsLockCamForFight = false;
        }
        // While quick-recovering, the targets set by OnQuickRecover are kept rather than
        // recomputed.
        if (this.mIsQuickRecover)
            return;
        this.SetCameraFollowDest();
    }

    /// <summary>
    /// Chooses targets from three cases: face-lock aims at the lock point, 2D mode fixes pitch at
    /// 35, and otherwise the camera follows the host's movement or facing.
    /// </summary>
    private void SetCameraFollowDest()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return;
        }
        if (this.IsLockFaceToPos())
        {
            Vector3 lookPos = UEGlobal.INVALID_POS;
            if (this._lockParam.GetLookPos(ref lookPos))
            {
                // Pitch is the angle between the offset and its horizontal projection, negated
                // when the point is above so the camera looks up. Example: 3 up and 3 ahead gives
                // -45.
                Vector3 vector = lookPos - hostPlayer.GetPos();
                Vector3 vector2 = vector;
                vector2.y = 0f;
                this.mPitchDes = Vector3.Angle(vector2, vector);
                if (vector.y > 0f)
                {
                    this.mPitchDes = -this.mPitchDes;
                }
                // Yaw is measured from +Z and signed by x: (1,0,1) gives 45 and (-1,0,1) gives
                // -45.
                this.mYawDes = Vector3.Angle(new Vector3(0f, 0f, 1f), vector2);
                if (vector2.x < 0f)
                {
                    this.mYawDes = -this.mYawDes;
                }
            }
            else
            {
                // If no look position can be produced, the lock is cleared and the saved view
                // restored.
                this._lockParam.Reset();
                this.Recover();
            }
        }
        else if (UEGlobal.GetGame().Config.GameSet.isGameCam2DMode && !this.mIsLimitedByHostBuff)
        {
            this.mPitchDes = 35f;
        }
        else
        {
            // With joystick camera following turned off in config, nothing below runs.
            if (!UEGlobal.GetConfig().GameSet.modifyJoystickCam)
                return;
            UEObject selTarget = UEGlobal.GetObject(hostPlayer.GetSelTarget(), 0u, false);
            // Auto fight rotation stops once the target is on screen or there is no target.
            if ((this.mIsAutoSetCamForFight && selTarget != null && selTarget.IsCanBeSeenByTheMainCam(0f, 0f)) || selTarget == null)
            {
                this.mIsAutoSetCamForFight = false;
            }
            if (this.mIsAutoSetCamForFight || this.mIsLockCamForFight)
                return;
            if (! this.mIsLimitedByHostBuff && ! this.mIsRecover)
                this.mPitchDes = this.GetMovePitchDest(ref this.mDistanceCur);
            Vector3 vector3 = hostPlayer.GetDir();
            if (hostPlayer.IsMoving())
            {
                // While the host is locking its facing during movement, the yaw target is left
                // unchanged.
                if (hostPlayer.LockingFace)
                {
                    return;
                }
                // Movement direction comes from the displacement since the last position, falling
                // back to facing when there is none.
                vector3 = hostPlayer.GetPos() - hostPlayer.MoveCtrl.LastPos;
                if (vector3 == Vector3.zero)
                {
                    vector3 = hostPlayer.GetDir();
                }
            }
            else
            {
                vector3 = hostPlayer.GetDir();
            }
            this.mYawDes = Vector3.Angle(new Vector3(0f, 0f, 1f), vector3);
            if (vector3.x < 0f)
            {
                this.mYawDes = -this.mYawDes;
            }
        }
    }

    /// <summary>
    /// One-shot: isValid is cleared, so a second call does nothing until data is saved again.
    /// mIsRecover keeps auto rotation enabled until pitch arrives.
    /// </summary>
    private void Recover()
    {
        if (this._RecoverParam != null && this._RecoverParam.isValid)
        {
            this.mPitchDes = this._RecoverParam.mPitchDes;
            this.mDistanceDes = this._RecoverParam.mDistanceDes;
            this._RecoverParam.isValid = false;
            this.mIsRecover = true;
        }
    }

    /// <summary>
    /// Under a face-lock or buff the current desires are driven by that mode, so fixed defaults
    /// (pitch 15, distance 7) are saved instead.
    /// </summary>
    private void SaveRecoverData()
    {
        if (this.IsLockFaceToPos() || this.mIsLimitedByHostBuff)
        {
            if (this._RecoverParam != null)
            {
                this._RecoverParam.isValid = true;
                this._RecoverParam.mPitchDes = _maxMovePitchAngleLow;
                this._RecoverParam.mDistanceDes = 7f;
            }
        }
        else if (this._RecoverParam != null)
        {
            this._RecoverParam.mPitchDes = this.mPitchDes;
            this._RecoverParam.mDistanceDes = this.mDistanceDes;
            this._RecoverParam.isValid = true;
        }
    }
    #endregion
    #region baseState

    /// <summary>          
    /// type:float= y speed          
    /// </summary>        
    private float GetCamYawSpeed(float fYawDiff)
    {
        // Selects a yaw speed in degrees per second: quick recover, lock fight, face-lock, then a
        // curve on the yaw gap boosted tenfold when a skill controls camera facing.
        if (this.mIsQuickRecover)
        {
            return this.mQuickRecoverSpeed;
        }
        if (this.mIsLockCamForFight)
        {
            if (this.mClientConfig != null)
                return this.mClientConfig.LockCamSpeed;
            return this.LockCamSpeed;
        }
        if (this.IsLockFaceToPos())
        {
            // Face-lock speed is proportional to the remaining gap, 60 * gap / 180, so a 90-degree
            // gap turns at 30 deg/s and slows on approach.
            return (_camMaxYawSpeed * Mathf.Abs(this.ClipDegreeDiff(this.mYawDes) - this.ClipDegreeDiff(this.mYaw)) / 180f);
        }
        fYawDiff = this.ClipDegreeDiff(fYawDiff);
        // Triangle curve peaking at a 90-degree gap: 90 gives 60 deg/s, 45 gives 30, and 0 or 180
        // give 0.
        float num = 1f - Mathf.Abs(Mathf.Abs(fYawDiff) - _camMaxPitchSpeed) / _camMaxPitchSpeed;
        float num2 = _camMinYawSpeed + _camMaxYawSpeed * num;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.FSM != null && hostPlayer.FSM.SkillVisual.IsControlCamFace())
        {
            num2 *= 10f;
        }
        return num2;
    }

    /// <summary>
    /// Wraps an angle into [-180, 180] and zeroes values under 0.01. Example: 350 becomes -10.
    /// </summary>
    private float ClipDegreeDiff(float fYawDiff)
    {
        while (fYawDiff > 180f)
        {
            fYawDiff -= 360f;
        }
        while (fYawDiff < -180f)
        {
            fYawDiff += 360f;
        }
        if (Mathf.Abs(fYawDiff) < 0.01f)
        {
            fYawDiff = 0f;
        }
        return fYawDiff;
    }

    /// <summary>
    /// A skill that controls camera distance switches to the faster 70 units/s.
    /// </summary>
    private float GetCamOffsetSpeed()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.FSM != null && hostPlayer.FSM.SkillVisual.IsCtrlCamDist())
        {
            return this.mSkillCtrlCamOffsetSpeed;
        }
        return _cameraOffsetSpeed;
    }

    /// <summary>
    /// Normal pitch speed grows linearly from 20 at no gap to 90 at a 180-degree gap; under
    /// face-lock it is gap / 4 deg/s.
    /// </summary>
    private float GetCamPitchSpeed(float fPitchDiff)
    {
        if (this.mIsQuickRecover)
        {
            return this.mQuickRecoverSpeed;
        }
        if (this.IsLockFaceToPos())
        {
            return (_camMaxPitchSpeed * Mathf.Abs(this.mPitchDes - this.mPitch) / 180f*0.5f );
        }
        fPitchDiff = this.ClipDegreeDiff(fPitchDiff);
        float num = Mathf.Abs(fPitchDiff) / 180f;
        return _camMinPitchSpeed + 70f * num;
    }

    /// <summary>
    /// Example: real max 12 and distance 7.25 give t = 4.75 / 9.5 = 0.5 and an upper bound of
    /// max(15, 22.5) = 22.5, so a pitch of 30 becomes 22.5.
    /// </summary>
    private float GetMovePitchDest(ref float distance)
    {
        distance = Mathf.Clamp(distance, _minDistance, this.GetRealMaxDistance());
        float num = (distance - _minDistance) / (this.GetRealMaxDistance() - _minDistance);
        return Mathf.Clamp(this.mPitch, _minMovePitchAngle, Mathf.Max(_maxMovePitchAngleLow, _maxMovePitchAngleHigh * num));
    }

    /// <summary>
    /// Clamps pitch into [-89, 60] in place and returns it.
    /// </summary>
    private float ClipPitchDegree(ref float pitch)
    {
        pitch = Mathf.Clamp(pitch, -89f, _camMaxYawSpeed);
        return pitch;
    }

    /// <summary>
    /// Dividing by the screen scale keeps the zoom per input unit consistent across screen scales.
    /// </summary>
    private float GetZoomDistanceRate()
    {
        return _zoomDistanceRate / UEMainFrame.Get().ScreenScale;
    }

    /// <summary>
    /// Example: scale 1 during a path move gives 2.5 + 1.5 * 9.5 = 16.75.
    /// </summary>
    public float GetRealMaxDistance()
    {
        float num = 1f;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            num = hostPlayer.GetObjScale();
            if (hostPlayer.FSM.GetCurStateAs_PathMove() != null)
            {
                num *= 1.5f;
            }
        }
        return _minDistance + num * (_maxDistance - _minDistance);
    }

    /// <summary>
    /// The getters below return desired values, not the eased current ones.
    /// </summary>
    public float GetDestYaw()
    {
        return this.mYawDes;
    }

    public float GetDestPitch()
    {
        return this.mPitchDes;
    }

    public float GetDestDistance()
    {
        return this.mDistanceDes;
    }
    #endregion
    #region special function
    /// <summary>
    /// Sets targets only; the tick still eases toward them and clamps the distance.
    /// </summary>
    public void SetGameCamParam(float desDis, float desYaw, float desPitch)
    {
        this.mDistanceDes = desDis;
        this.mYawDes = desYaw;
        this.mPitchDes = desPitch;
    }

    private bool IsLockFaceToPos()
    {
        return (this._lockParam != null && this._lockParam.IsActive());
    }

    /// <summary>
    /// param1 and param2 are horizontal and vertical drag amounts; a nonzero param3 marks a
    /// press-down.
    /// </summary>
    public void OnCamRotate(UEMsg msg)
    {
        if (UEGlobal.GetConfig().DebugSet.showState)
        {
            UELogMan.LogError("on game cam rotate!", LoggerFile.LF_DEFAULT);
        }
        if (this.IsLockFaceToPos())
        {
            return;
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.InQTEState)
        {
            return;
        }
        bool keyPressDown = msg.param3 != 0 ? true : false;
        //tap down
        if (keyPressDown)
        {
            mIsManualTruning = false;
            return;
        }
        this.mIsLockCamForFight = false;
        this.mIsQuickRecover = false;
        this.mIsAutoSetCamForFight = false;
        this.mIsRecover = false;
        // Clearing the mask stops easing on both axes, so the drag is not pulled back toward old
        // targets.
        this.mAutoOrientMask = 0u;
        this.mIsManualTruning = true;
        float num = msg.param1;
        float num2 = msg.param2;
        this.mYaw += num * base.GetDegreePixcelRatioWidth();
        this.mYaw = base.ClipYawDegree(this.mYaw);
        this.mYawDes = this.mYaw;
        // Under a camera buff, pitch is clamped to the range of the first buff with doModifyCam,
        // the same buff UpdateCameraCtrlInfo uses.
        if (this.mIsLimitedByHostBuff)
        {
            this.mPitch -= num2 * base.GetDegreePixcelRatioHeight();
            List<BuffInfo> lstBuffInfo = hostPlayer.LstBuffInfo;
            if (lstBuffInfo != null)
            {
                for (int i = 0; i < lstBuffInfo.Count; i++)
                {
                    SkillExpTypes.SKILL_BUFF buffById = UEBuff.GetBuffById(lstBuffInfo[i].id);
                    if (buffById != null && buffById.doModifyCam)
                    {
                        this.mPitch = Mathf.Clamp(this.mPitch, (float)buffById.camPitchMin, (float)buffById.camPitchMax);
                        break;
                    }
                }
            }
            this.mPitchDes = this.mPitch;
        }
        else if(!UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
        {
            this.mPitch -= num2 * base.GetDegreePixcelRatioHeight();
            this.mPitch = this.ClipPitchDegree(ref this.mPitch);
            this.mPitchDes = this.mPitch;
        }
        if (UEGlobal.GetConfig().DebugSet.showState)
        {
            UELogMan.LogError("on game cam rotate end , pitch = " + this.mPitch + " yaw = " + this.mYaw, LoggerFile.LF_DEFAULT);
        }
    }

    /// <summary>
    /// param1 is a fixed-point zoom delta. Cur and Des are set together, so the zoom takes effect
    /// without easing; clearing the pitch bit keeps pitch where it is.
    /// </summary>
    public void OnCamZooming(UEMsg msg)
    {
        if (this.mIsLimitedByHostBuff)
        {
            return;
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.InQTEState)
        {
            return;
        }
        this.mIsQuickRecover = false;
        this.mIsRecover = false;
        this.mAutoOrientMask &= ~1u;
        this.mDistanceCur += UEMathUtil.Fix16ToFloat(msg.param1) * this.GetZoomDistanceRate();
        this.mDistanceCur = Mathf.Clamp(this.mDistanceCur, _minDistance, this.GetRealMaxDistance());
        this.mDistanceDes = this.mDistanceCur;
    }

    /// <summary>
    /// Targets half the real max distance and pitch 10, outside 2D mode. directRecover snaps at
    /// once; otherwise the view eases at 720 deg/s.
    /// </summary>
    public void OnQuickRecover(bool directRecover,bool recoverDis = true)
    {
        if (this.IsLockFaceToPos())
        {
            return;
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.InQTEState)
        {
            return;
        }
        if (!UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
        {
            if (recoverDis)
                this.mDistanceDes = this.GetRealMaxDistance() * 0.5f;
            this.mPitchDes = 10f;
        }
        this.SetCameraFollowDest();
        // SetCameraFollowDest sets no yaw in 2D mode or with joystick following off, so yaw is
        // taken from the host's facing here.
        if (hostPlayer != null && ( UEGlobal.GetGame().Config.GameSet.isGameCam2DMode || ! UEGlobal.GetConfig().GameSet.modifyJoystickCam))
        {
            Vector3 dir = hostPlayer.GetDir();
            this.mYawDes = Vector3.Angle(new Vector3(0f, 0f, 1f), dir);
            if (dir.x < 0f)
            {
                this.mYawDes = -this.mYawDes;
            }
        }
        if (directRecover)
        {
            if (recoverDis)
                this.mDistanceCur = this.mDistanceDes;
            this.mYaw = this.mYawDes;
            this.mPitch = this.mPitchDes;
        }
        else
        {
            // While this flag is set, UpdateCameraCtrlInfo leaves these targets alone.
            this.mIsQuickRecover = true;
            this.mIsRecover = false;
        }
    }

    /// <summary>
    /// A target takes precedence over pos; the lock lasts timeInMilliSec. The call is ignored when
    /// both pos and target are missing.
    /// </summary>
    public void LockFaceToPos(uint timeInMilliSec, Vector3 pos, UEObject target = null)
    {
        if (this._lockParam != null)
        {
            if (pos != UEGlobal.INVALID_POS || target != null)
            {
                this._lockParam.target = target;
                if (this._lockParam.target == null)
                {
                    this._lockParam.pos = pos;
                }
                else
                {
                    this._lockParam.pos = UEGlobal.INVALID_POS;
                }
                this._lockParam.cnt.pause = false;
                this._lockParam.cnt.period = timeInMilliSec;
                this._lockParam.cnt.Reset(false);
                this.SaveRecoverData();
            }
        }
    }

    private void ResetLockFack()
    {
        if (this._lockParam != null)
        {
            this._lockParam.Reset();
        }
    }

    /// <summary>
    /// Holds either a target or a fixed point plus a timer; it is active only while the timer runs
    /// and is not full.
    /// </summary>
    public class LockParam
    {
        public UEObject target;                              // 目标对象
        public Vector3 pos = UEGlobal.INVALID_POS;             // 注视点
        public UECounter cnt = new UECounter();                         // 记数器
        public LockParam()
        {
            Reset();
        }

        public bool IsActive()
        {
            return (this.target != null || this.pos != UEGlobal.INVALID_POS) && (!this.cnt.pause && !this.cnt.IsFull());
        }

        /// <summary>
        /// Pausing the counter makes IsActive false even if a point were left set.
        /// </summary>
        public void Reset()
        {
            this.target = null;
            this.pos = UEGlobal.INVALID_POS;
            this.cnt.pause = true;
            this.cnt.Reset(false);
        }

        /// <summary>
        /// For a target with an active entity, only its "LOOK" transform is accepted; if that is
        /// missing the call fails and the caller drops the lock.
        /// </summary>
        public bool GetLookPos(ref Vector3 lookPos)
        {
            if (this.IsActive())
            {
                if (this.target != null)
                {
                    BelraVex.UEActorEntity activeEntity = this.target.GetActiveEntity(false);
                    if (activeEntity != null)
                    {
                        Transform modelTransform = activeEntity.GetModelTransform("LOOK");
                        if (modelTransform != null)
                        {
                            lookPos = modelTransform.position;
                            return true;
                        }
                    }
                    else
                    {
                        lookPos = this.target.GetPos();
                        return true;
                    }
                }
                else if (this.pos != UEGlobal.INVALID_POS)
                {
                    lookPos = this.pos;
                    return true;
                }
            }
            return false;
        }
    }
    #endregion 
    /// <summary>
    /// isValid marks that a snapshot is waiting for Recover.
    /// </summary>
    public class RecoverParam
    {
        public bool isValid;

        public float mPitchDes;

        public float mDistanceDes;
    }

    /// <summary>
    /// Picks the fight behaviour from config: none, rotate the target into view, or lock onto it.
    /// </summary>
    public void AutoSetGameCamForFight()
    {
        UEConfig config = UEGlobal.GetConfig();
        if (config != null)
        {
            switch (config.GameSet.FightCamType)
            {
                case UEConfig.CameraCtrlTypeForFight.None:
                    break;
                case UEConfig.CameraCtrlTypeForFight.ShowInScreen:
                    RotateCamForFight();
                    break;
                case UEConfig.CameraCtrlTypeForFight.Lock:
                    LockCamForFight();
                    break;
            }
        }
    }

    /// <summary>
    /// Only a selected target that is off screen triggers this; the flag stays until the target
    /// becomes visible (see SetCameraFollowDest).
    /// </summary>
    private void RotateCamForFight()
    {
        if ( UEGlobal.GetGame().Config.GameSet.isGameCam2DMode || IsLockFaceToPos())
        {
            return;
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.FSM == null || hostPlayer.FSM.SkillVisual.IsControlCamFace())
        {
            return;
        }
        UEObject selTarget = UEGlobal.GetObject(hostPlayer.GetSelTarget(), 0u, false);
        if (selTarget == null || selTarget.IsCanBeSeenByTheMainCam(0f, 0f))
        {
            return;
        }
        Vector3 vector = UEGlobal.INVALID_POS;
        hostPlayer.Get3DDirToTarget(ref vector);
        if (vector == UEGlobal.INVALID_POS)
        {
            return;
        }
        vector.y = 0f;
        this.mYawDes = Vector3.Angle(new Vector3(0f, 0f, 1f), vector);
        if (vector.x < 0f)
        {
            this.mYawDes = -this.mYawDes;
        }
        this.mIsAutoSetCamForFight = true;
    }

    /// <summary>
    /// Only raises the flag; SetYawDesForLockCam aims each tick until the host stops fighting or
    /// the player drags the camera.
    /// </summary>
    private void LockCamForFight()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.FSM == null || hostPlayer.FSM.SkillVisual.IsControlCamFace())
        {
            return;
        }
        UEObject selTarget = UEGlobal.GetObject(hostPlayer.GetSelTarget(), 0u, false);
        if (selTarget == null)
        {
            return;
        }
        this.mIsLockCamForFight = true;
    }

    /// <summary>
    /// Targets closer than LockLimitCircular leave the yaw target unchanged. The yaw is offset by
    /// LockCamDrgee, so a target straight along +X (90) yields 75 with the default 15.
    /// </summary>
    private void SetYawDesForLockCam()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.FSM == null || hostPlayer.FSM.SkillVisual.IsControlCamFace())
        {
            return;
        }
        UEObject selTarget = UEGlobal.GetObject(hostPlayer.GetSelTarget(), 0u, false);
        if (selTarget == null)
        {
            return;
        }
        if (selTarget.DistToHost >= this.LockLimitCircular)
        {
            Vector3 vector = UEGlobal.INVALID_POS;
            hostPlayer.Get3DDirToTarget(ref vector);
            if (vector == UEGlobal.INVALID_POS)
            {
                return;
            }
            vector.y = 0f;
            float num = Vector3.Angle(new Vector3(0f, 0f, 1f), vector);
            if (vector.x < 0f)
            {
                num = -num;
            }
            num -= LockCamDrgee;
            this.mYawDes = num;
        }
    }

    /// <summary>
    /// The config is saved only when the mode changes. Leaving 2D eases back through
    /// OnQuickRecover; entering pushes distance to the real max and freezes the yaw target at the
    /// current yaw.
    /// </summary>
    public void Set2DMode(bool yesOrNo)
    {
        if (this.IsLockFaceToPos())
            return;
        UEConfig cfg = UEGlobal.GetConfig();
        if (cfg != null && cfg.GameSet.isGameCam2DMode != yesOrNo)
        {
            cfg.GameSet.isGameCam2DMode = yesOrNo;
            cfg.SaveGameConfigs(true);
        }
        if (! UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
        {
            this.OnQuickRecover(false);
        }
        else
        {
            this.mDistanceDes = this.GetRealMaxDistance();
            this.mYawDes = this.mYaw;
        }
        DlgMain dlg = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlg != null)
            dlg.UpdateViewLabel();
    }
    /// <summary>
    /// Also clears any face-lock.
    /// </summary>
    public override bool Reset()
    {
        base.Reset();
        this.ResetLockFack();
        return true;
    }

    /// <summary>
    /// Snaps yaw to the horizontal direction of the selected target immediately; pitch is
    /// untouched.
    /// </summary>
    public void DirectLookAtTarget()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            Vector3 targetDir = UEGlobal.INVALID_POS;
            hostPlayer.GetHDirToSelTarget(ref targetDir);
            if (targetDir != UEGlobal.INVALID_POS)
            {
                this.mYawDes = Vector3.Angle(new Vector3(0f, 0f, 1f), targetDir);
                if (targetDir.x < 0f)
                {
                    this.mYawDes = -this.mYawDes;
                }
                this.mYaw = this.mYawDes;
            }
        }
    }
}
