/*
 * Keeps one game, one home and one login controller plus a plain controller tagged ANIM, and at
 * most one of them is current at a time. Tick first advances any queued camera animation and
 * writes its pose into the ANIM controller. It then ticks the current controller and copies that
 * controller's position and direction onto the scene camera's transform. PlayCamAnimation queues
 * one player per animation name and switches to ANIM. When the queue empties, because it finished
 * or because StopCamAnimation was called, the controller type recorded before the animation comes
 * back with a reset, and other players are shown again.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// Owns the camera controllers (game, home, login, and the animation controller of a camera
/// animation), ticks the current one and puts its pose on the scene camera. Camera messages
/// (UEDEFINE.MSG_WRD 3xx and the home editor's joystick) go to the current controller.
/// </summary>
public class UECamCtrlMan
{
    // A camera animation asset has no length of its own here; each plays this long (ms)
    private const uint CAM_ANIM_TIME = 3000;

    private UEGameCamCtrl mGameCtrl;
    private UEHomeCamCtrl mHomeCtrl;
    private UELoginCamCtrl mLoginCtrl;
    /// <summary>
    /// Plain controller whose pose TickCamAnimation overwrites every frame while animations are
    /// queued; its own Tick also runs when it is current.
    /// </summary>
    private UECameraCtrl mAnimCtrl;
    /// <summary>
    /// The controller whose pose reaches the camera; it is null until SetCurCamCtrl picks one, and
    /// while it is null Tick only advances animations.
    /// </summary>
    private UECameraCtrl mCurCtrl;
    /// <summary>
    /// Type to return to when the animation queue empties; it is GAME when no controller was
    /// current at play time.
    /// </summary>
    private UECameraCtrl.CTRL_TYPE mCtrlBeforeAnim;

    /// <summary>
    /// Only index 0 plays; a non-empty list means an animation is active.
    /// </summary>
    private List<UECamAnimPlay> mAnimList = new List<UECamAnimPlay>();
    private UEObject mAnimRelateObj;
    private bool mHideElsePlayer;

    public UECamCtrlMan()
    {
        mGameCtrl = new UEGameCamCtrl();
        mHomeCtrl = new UEHomeCamCtrl();
        mLoginCtrl = new UELoginCamCtrl();
        mAnimCtrl = new UECameraCtrl();
        mAnimCtrl.CtrlType = UECameraCtrl.CTRL_TYPE.ANIM;
        mCurCtrl = null;
    }

    public UECameraCtrl GetCurCtrl()
    {
        return mCurCtrl;
    }

    /// <summary>
    /// A type missing from the switch, such as FREE, maps to null, so the current controller
    /// becomes null rather than staying as it was.
    /// </summary>
    public void SetCurCamCtrl(UECameraCtrl.CTRL_TYPE type, bool reset)
    {
        UECameraCtrl ctrl = null;
        switch (type)
        {
            case UECameraCtrl.CTRL_TYPE.GAME: ctrl = mGameCtrl; break;
            case UECameraCtrl.CTRL_TYPE.HOME: ctrl = mHomeCtrl; break;
            case UECameraCtrl.CTRL_TYPE.LOGIN: ctrl = mLoginCtrl; break;
            case UECameraCtrl.CTRL_TYPE.ANIM: ctrl = mAnimCtrl; break;
            default: break;
        }
        // The pose is carried over only on a real switch: picking the current controller again
        // keeps its pose, and with no previous controller the new one keeps its own.
        if (ctrl != null && mCurCtrl != null && ctrl != mCurCtrl)
        {
            // the new controller starts from where the camera is
            ctrl.SetPos(mCurCtrl.Pos);
            ctrl.SetDir(mCurCtrl.Dir);
        }
        mCurCtrl = ctrl;
        // Reset runs after the pose copy, so whatever Reset sets wins over the carried-over pose;
        // PlayCamAnimation passes false, while restoring after an animation passes true.
        if (mCurCtrl != null && reset)
        {
            mCurCtrl.Reset();
        }
    }

    public UEGameCamCtrl GetGameCamCtrl()
    {
        return mGameCtrl;
    }

    public UEGameCamCtrl GetCurCtrlAsGame()
    {
        return mCurCtrl == mGameCtrl ? mGameCtrl : null;
    }

    public UEHomeCamCtrl GetCurCtrlAsHome()
    {
        return mCurCtrl == mHomeCtrl ? mHomeCtrl : null;
    }

    public UELoginCamCtrl GetCurCtrlAsLogin()
    {
        return mCurCtrl == mLoginCtrl ? mLoginCtrl : null;
    }

    // A free (debug) camera is current
    public UECameraCtrl GetCurCtrlAsFree()
    {
        return mCurCtrl != null && mCurCtrl.CtrlType == UECameraCtrl.CTRL_TYPE.FREE ? mCurCtrl : null;
    }

    // A camera animation is playing
    public UECameraCtrl GetCurCtrlAsAnim()
    {
        return mCurCtrl == mAnimCtrl ? mAnimCtrl : null;
    }

    // Plays the camera animations one after the other, then returns to the controller before
    public void PlayCamAnimation(List<string> animations, UEObject relateObj, bool blockInput, bool restoreCtrl, bool hideElsePlayer)
    {
        // Stopping first restores the controller that was current before any running queue, so
        // mCtrlBeforeAnim records that restored type and never ANIM.
        StopCamAnimation();
        mAnimRelateObj = relateObj;
        mHideElsePlayer = hideElsePlayer;
        mCtrlBeforeAnim = mCurCtrl != null ? mCurCtrl.CtrlType : UECameraCtrl.CTRL_TYPE.GAME;
        for (int i = 0; i < animations.Count; i++)
        {
            // Each name gets a new scene node, anchored at the related object's pose, else at the
            // current camera pose, else at the origin.
            GameObject node = new GameObject(animations[i]);
            if (mAnimRelateObj != null)
            {
                // the animation is played relative to its object
                node.transform.position = mAnimRelateObj.GetPos();
                node.transform.rotation = mAnimRelateObj.ObjTransform.rotation;
            }
            else if (mCurCtrl != null)
            {
                node.transform.position = mCurCtrl.Pos;
                node.transform.rotation = Quaternion.LookRotation(mCurCtrl.Dir);
            }
            mAnimList.Add(new UECamAnimPlay(node.transform, CAM_ANIM_TIME));
        }
        // With no names, the current controller and player visibility are untouched, although
        // relateObj and the hide flag are already stored.
        if (mAnimList.Count == 0)
        {
            return;
        }
        // No reset, so ANIM holds the current camera pose until the first tick writes the
        // animation's pose.
        SetCurCamCtrl(UECameraCtrl.CTRL_TYPE.ANIM, false);
        mAnimList[0].PlayAnim(false);
        ShowElsePlayers(!mHideElsePlayer);
    }

    public void StopCamAnimation()
    {
        for (int i = 0; i < mAnimList.Count; i++)
        {
            mAnimList[i].Release();
        }
        // Restoring happens only when something was queued, so calling this with nothing playing
        // neither switches controllers nor changes player visibility.
        bool wasPlaying = mAnimList.Count > 0;
        mAnimList.Clear();
        if (wasPlaying)
        {
            ShowElsePlayers(true);
            SetCurCamCtrl(mCtrlBeforeAnim, true);
        }
    }

    /// <summary>
    /// Applies one visibility to every entry of the player manager's dictionary; without a player
    /// manager it does nothing.
    /// </summary>
    private void ShowElsePlayers(bool show)
    {
        UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
        if (playerMan == null)
        {
            return;
        }
        foreach (UEElsePlayer player in playerMan.GetPlayerDict().Values)
        {
            player.Visible = show;
        }
    }

    private void TickCamAnimation(uint deltime)
    {
        if (mAnimList.Count == 0)
        {
            return;
        }
        UECamAnimPlay anim = mAnimList[0];
        anim.Tick(deltime);
        // The ref arguments start from the last pose, so the controller keeps its previous value
        // for anything GetCamPosDir leaves unset.
        Vector3 pos = mAnimCtrl.Pos;
        Vector3 dir = mAnimCtrl.Dir;
        anim.GetCamPosDir(ref pos, ref dir);
        mAnimCtrl.SetPos(pos);
        mAnimCtrl.SetDir(dir);
        // The finished entry's last pose has already been applied. The next entry starts on this
        // same tick, and when none is left the earlier controller returns with a reset.
        if (!anim.IsAnimPlaying())
        {
            anim.Release();
            mAnimList.RemoveAt(0);
            if (mAnimList.Count > 0)
            {
                mAnimList[0].PlayAnim(false);
            }
            else
            {
                ShowElsePlayers(true);
                SetCurCamCtrl(mCtrlBeforeAnim, true);
            }
        }
    }

    // Camera messages; returns false for a message that isn't the camera's
    public bool ProcessMessage(UEMsg msg)
    {
        // Camera messages return true even when the current controller ignores them. Rotate goes
        // to the game or home controller, zoom and recover go only to game, and the joystick goes
        // only to home.
        switch (msg.id)
        {
            case (uint)UEDEFINE.MSG_WRD.MSG_CAMERA_ROTATE:
                if (GetCurCtrlAsGame() != null)
                    mGameCtrl.OnCamRotate(msg);
                else if (GetCurCtrlAsHome() != null)
                    mHomeCtrl.OnCamRotate(msg);
                return true;
            case (uint)UEDEFINE.MSG_WRD.MSG_CAMERA_ZOOM:
                if (GetCurCtrlAsGame() != null)
                    mGameCtrl.OnCamZooming(msg);
                return true;
            case (uint)UEDEFINE.MSG_WRD.MSG_CAMERA_RECOVER:
                if (GetCurCtrlAsGame() != null)
                    mGameCtrl.OnQuickRecover(msg.param1 != 0);
                return true;
            case (uint)UEDEFINE.MSG_WRD.MSG_MOVE_JOYSTICK_HOME_EDITOR:
                if (GetCurCtrlAsHome() != null)
                    mHomeCtrl.OnCameraPush(msg);
                return true;
            default:
                return false;
        }
    }

    public void Tick(uint deltime)
    {
        // Animations advance before the current controller ticks, so on the tick an animation
        // ends, the restored controller already ticks and its pose reaches the camera.
        TickCamAnimation(deltime);
        if (mCurCtrl == null)
        {
            return;
        }
        mCurCtrl.Tick(deltime);

        UECamera camera = BelraVexRoot.UECamera;
        // The controller still ticks when there is no root camera; only the transform copy is
        // skipped.
        if (camera != null && camera.Camera != null)
        {
            camera.Camera.transform.position = mCurCtrl.Pos;
            camera.Camera.transform.rotation = Quaternion.LookRotation(mCurCtrl.Dir);
        }
    }
}
