/*
 * Base world object that wraps its own freshly created GameObject; position and direction are read
 * straight from that transform. Turns and scale changes are requested as a destination plus a
 * time, kept in fields and completed step by step in Tick, which also counts down a face lock that
 * keeps re-aiming at another object. It keeps the server's position and direction apart from the
 * shown ones, a host distance that is refreshed only when CalculateDist runs, a bit mask of loaded
 * resource types, and a pooled head plate. Release returns the head plate to the pool and destroys
 * the GameObject. Subclasses supply the entity, death state and name color through virtual
 * members.
 */
using System;
using UnityEngine;
using BelraVex;

/// <summary>
/// Base of every world object (players, NPCs, matters, homeland objects). It owns the object's
/// transform, turns and scales it towards a destination over time, keeps the server position and
/// the distance to the host, and holds the head plate.
/// </summary>
public class UEObject
{
    public enum OBJECT_CLASS
    {
        OCID_OBJECT = 0,
        OCID_PLAYER,
        OCID_HOSTPLAYER,
        OCID_ELSEPLAYER,
        OCID_NPC,
        OCID_MATTER,
        OCID_SUBOBJ,
        OCID_HOMELAND_OBJ,
    }

    public UEObject()
    {
        ClassID = OBJECT_CLASS.OCID_OBJECT;
        // Every object creates its own GameObject under a generic name, which owners may rename,
        // as UENPCMan does with "NPC_" and the id.
        GameObject go = new GameObject("UEObject");
        ObjTransform = go.transform;
        mVisible = true;
        mObjScale = 1.0f;
        mDestObjScale = 1.0f;
        mGroundNormal = Vector3.up;
        // Half the width of the picking box that RayTrace builds, before scaling.
        TouchRadius = 0.5f;
        ObjTransform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
    }

    public OBJECT_CLASS ClassID { get; set; }
    // World stamp of the object's birth (UEWorld.GetBornStamp); lookups by stamp skip older objects
    public uint BornStamp { get; set; }
    public Transform ObjTransform { get; private set; }
    public UEHeadDlgMan HeadDlgMan { get; private set; }
    public float DistToHost { get; set; }
    public float DistToHostH { get; set; }
    public float TouchRadius { get; set; }
    public float LoadTime { get; set; }
    public bool DieInSight { get; set; }
    public bool UseGroundNormal { get; set; }

    // true while the object is turned to face another one
    public bool LockingFace
    {
        // A lock id of 0 means no lock; LockFaceTo with id 0 and running out of lock time both set
        // it.
        get { return mLockFaceID != 0; }
    }

    public bool Visible
    {
        get { return mVisible; }
        set
        {
            // Only a real change refreshes the head plate, so setting the same value costs
            // nothing.
            if (mVisible != value)
            {
                mVisible = value;
                UpdateShowEntity();
            }
        }
    }

    protected bool mVisible;
    protected bool mSneak;
    protected long mSelTarget;
    /// <summary>
    /// Each UEMODEL_TYPE value owns bit (1 &lt;&lt; value) of this mask.
    /// </summary>
    protected uint mResReadyFlag;
    protected Vector3 mServerPos;
    protected Vector3 mServerDir = Vector3.forward;
    protected Vector3 mGroundNormal;

    // turning to a destination direction
    protected Vector3 mDestDir;
    protected Vector3 mDestUp = Vector3.up;
    /// <summary>
    /// A nonzero mTurnTime means a timed turn is in progress; mTurnTimeCnt counts the milliseconds
    /// that have elapsed in it.
    /// </summary>
    protected uint mTurnTime;
    protected uint mTurnTimeCnt;

    // scaling to a destination scale
    protected float mObjScale;
    protected float mDestObjScale;
    /// <summary>
    /// Captured when a scale change is requested, so Tick interpolates from the scale at request
    /// time instead of from the current one.
    /// </summary>
    protected float mStartObjScale;
    protected uint mScaleTime;
    protected uint mScaleTimeCnt;

    protected long mLockFaceID;
    protected uint mLockFaceTime;

    //------------------------------------ class
    public bool IsHostPlayer()
    {
        return ClassID == OBJECT_CLASS.OCID_HOSTPLAYER;
    }

    public bool IsElsePlayer()
    {
        return ClassID == OBJECT_CLASS.OCID_ELSEPLAYER;
    }

    public bool IsPlayer()
    {
        return ClassID == OBJECT_CLASS.OCID_PLAYER || ClassID == OBJECT_CLASS.OCID_HOSTPLAYER || ClassID == OBJECT_CLASS.OCID_ELSEPLAYER;
    }

    public bool IsNPC()
    {
        return ClassID == OBJECT_CLASS.OCID_NPC;
    }

    //------------------------------------ position and direction
    public Vector3 GetPos()
    {
        return ObjTransform.position;
    }

    public virtual void SetPos(Vector3 pos)
    {
        ObjTransform.position = pos;
    }

    public Vector3 GetDir()
    {
        return ObjTransform.forward;
    }

    public Vector3 GetRight()
    {
        return ObjTransform.right;
    }

    public virtual void SetDir(Vector3 dir)
    {
        SetDir(dir, UseGroundNormal ? mGroundNormal : Vector3.up);
    }

    public virtual void SetDir(Vector3 dir, Vector3 up)
    {
        // Near-zero directions are ignored because LookRotation needs a direction; the current
        // rotation is kept.
        if (dir.sqrMagnitude < 1e-8f)
        {
            return;
        }
        ObjTransform.rotation = Quaternion.LookRotation(dir.normalized, up);
        // Setting a direction outright cancels any timed turn, so Tick stops steering toward an
        // older destination.
        mTurnTime = 0;
    }

    // Turns to dir within time ms; 0 turns at once
    public void SetDestDir(Vector3 dir, uint time = 0)
    {
        SetDestDir(dir, UseGroundNormal ? mGroundNormal : Vector3.up, time);
    }

    public void SetDestDir(Vector3 dir, Vector3 up, uint time)
    {
        if (dir.sqrMagnitude < 1e-8f)
        {
            return;
        }
        if (time == 0)
        {
            SetDir(dir, up);
            return;
        }
        // Stored only; Tick performs the turn over the following frames.
        mDestDir = dir.normalized;
        mDestUp = up;
        mTurnTime = time;
        mTurnTimeCnt = 0;
    }

    public Vector3 GetServerPos()
    {
        return mServerPos;
    }

    public void SetServerPos(Vector3 pos)
    {
        mServerPos = pos;
    }

    public Vector3 GetServerDir()
    {
        return mServerDir;
    }

    public void SetServerDir(Vector3 dir)
    {
        mServerDir = dir;
    }

    public void SetUseGroundNormal(bool use)
    {
        UseGroundNormal = use;
        if (!use)
        {
            ResetGroundNormal(Vector3.up);
        }
    }

    // The up vector the object stands on while UseGroundNormal is set
    public void ResetGroundNormal(Vector3 normal)
    {
        // A zero normal falls back to world up.
        mGroundNormal = normal.sqrMagnitude > 1e-8f ? normal.normalized : Vector3.up;
        if (UseGroundNormal)
        {
            Vector3 dir = GetDir();
            // Removes the forward vector's part along the normal, so the object keeps its heading
            // while tilting; forward (0,0,1) on normal (0,1,0) stays (0,0,1). A forward parallel
            // to the normal leaves the rotation unchanged.
            dir = dir - Vector3.Dot(dir, mGroundNormal) * mGroundNormal;
            if (dir.sqrMagnitude > 1e-8f)
            {
                ObjTransform.rotation = Quaternion.LookRotation(dir.normalized, mGroundNormal);
            }
        }
    }

    // Faces the object id for time ms; id 0 ends it
    public void LockFaceTo(long id, uint time)
    {
        mLockFaceID = id;
        mLockFaceTime = time;
        if (id != 0)
        {
            // Aims at once; Tick re-aims every frame while lock time remains.
            FaceToLockTarget();
        }
    }

    void FaceToLockTarget()
    {
        UEObject target = UEGlobal.GetObject(mLockFaceID);
        // A target that is missing or is this object leaves the direction as it is.
        if (target == null || target == this)
        {
            return;
        }
        Vector3 dir = target.GetPos() - GetPos();
        // Only horizontal turns, each over 100 ms; a target within 0.1 m horizontally (squared
        // 1e-4) is not turned to.
        dir.y = 0;
        if (dir.sqrMagnitude > 1e-4f)
        {
            SetDestDir(dir, 100);
        }
    }

    //------------------------------------ scale
    public float GetObjScale()
    {
        return mObjScale;
    }

    // Scales to scale within time ms
    public void SetDestObjScale(float scale, uint time)
    {
        mDestObjScale = scale;
        // Starts from the current scale, so a new request made during a scale change continues
        // smoothly from where it stands.
        mStartObjScale = mObjScale;
        mScaleTime = time;
        mScaleTimeCnt = 0;
        // A time of 0 applies the scale at once, and Tick's mScaleTime > 0 test then skips it.
        if (time == 0)
        {
            mObjScale = scale;
            OnObjScaleChanged();
        }
    }

    protected virtual void OnObjScaleChanged()
    {
        ObjTransform.localScale = mObjScale * Vector3.one;
    }

    //------------------------------------ distance and view
    public void CalculateDist()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // With no host, or for the host itself, both distances are 0.
        if (host == null || host == this)
        {
            DistToHost = 0;
            DistToHostH = 0;
            return;
        }
        Vector3 delta = GetPos() - host.GetPos();
        // DistToHost is the 3D distance and DistToHostH the horizontal one: a delta of (3,4,0)
        // gives 5 and 3.
        DistToHost = delta.magnitude;
        delta.y = 0;
        DistToHostH = delta.magnitude;
    }

    public bool IsInViewFrustum()
    {
        return IsCanBeSeenByTheMainCam(0f, 0f);
    }

    // Inside the main camera's view, the screen shrunk by the margins (in pixels);
    // without a camera nothing is culled
    public bool IsCanBeSeenByTheMainCam(float marginX, float marginY)
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return true;
        }
        Vector3 sp = cam.WorldToScreenPoint(GetPos());
        // A point behind the camera has z <= 0 and counts as unseen even when its x and y fall on
        // screen.
        if (sp.z <= 0)
        {
            return false;
        }
        // Margins shrink every side: a margin of 50 on a 1920-wide screen accepts x from 50 to
        // 1870.
        return sp.x >= marginX && sp.x <= Screen.width - marginX && sp.y >= marginY && sp.y <= Screen.height - marginY;
    }

    //------------------------------------ resources
    public bool IsResReady(UEMODEL_TYPE type)
    {
        return (mResReadyFlag & (1u << (int)type)) != 0;
    }

    public void SetResReadyFlag(UEMODEL_TYPE type)
    {
        mResReadyFlag |= 1u << (int)type;
    }

    public void RemoveResReadyFlag(UEMODEL_TYPE type)
    {
        mResReadyFlag &= ~(1u << (int)type);
    }

    public void ClearResReadyFlag()
    {
        mResReadyFlag = 0;
    }

    public virtual UEActorEntity GetActiveEntity(bool noride = false)
    {
        return null;
    }

    //------------------------------------ selection
    public long GetSelTarget()
    {
        return mSelTarget;
    }

    public virtual void SetSelTarget(long id)
    {
        mSelTarget = id;
    }

    public void OnSelected()
    {
        UpdatePateName();
    }

    public void OnUnSelected()
    {
        UpdatePateName();
    }

    public virtual bool CanSelect()
    {
        // Hidden or sneaking objects cannot be selected, following IsHide.
        return !IsHide();
    }

    public virtual void GetHDirToSelTarget(ref Vector3 dir)
    {
        UEObject target = UEGlobal.GetObject(mSelTarget);
        if (target != null)
        {
            dir = target.GetPos() - GetPos();
            dir.y = 0;
        }
    }

    //------------------------------------ state
    public virtual bool IsDead()
    {
        return false;
    }

    public virtual bool IsDying()
    {
        return false;
    }

    public virtual bool IsHide()
    {
        return !mVisible || mSneak;
    }

    public void SetSneak(bool sneak)
    {
        mSneak = sneak;
        UpdateShowEntity();
    }

    public virtual void ChangeShape(uint tid)
    {
    }

    public virtual void SetGrayEffect(bool flag)
    {
        UEActorEntity entity = GetActiveEntity(false);
        if (entity != null)
        {
            entity.ChangeToGray(flag);
        }
    }

    //------------------------------------ actions
    public virtual void PlaySkillAction(string actname, bool restart = false, int time = 0, SkillATTParam att = null)
    {
        UEActorEntity entity = GetActiveEntity(false);
        if (entity == null || string.IsNullOrEmpty(actname))
        {
            return;
        }
        // Only the action name and the restart flag go into the action parameters.
        UEActionParam param = new UEActionParam(actname);
        param.restart = restart;
        entity.PlayAction(param);
    }

    public virtual void StopLayerAction(UEACTIONLAYER layer)
    {
        UEActorEntity entity = GetActiveEntity(false);
        if (entity != null)
        {
            entity.StopChannelAction(layer);
        }
    }

    public virtual void StopAllLayerAction()
    {
        UEActorEntity entity = GetActiveEntity(false);
        if (entity != null)
        {
            entity.StopAllChannelAction();
        }
    }

    public virtual void StopActionExceptDeath()
    {
        UEActorEntity entity = GetActiveEntity(false);
        if (entity != null)
        {
            entity.StopChannelExceptDeath();
        }
    }

    public virtual bool RayTrace(UERayTrace traceInfo)
    {
        return RayTrace(traceInfo, (uint)UETraceRt.EntityTag.None, 0);
    }

    /// <summary>
    /// The ray on a plain box where the object stands, TouchRadius about it and 2 high, times its
    /// scale: a hit nearer than the trace's best is kept as what the class gives (UENPC: Npc and
    /// its NID, UEMatter: Matter and its MID)
    /// </summary>
    protected bool RayTrace(UERayTrace traceInfo, uint hitEntity, long objectID)
    {
        // The radius scales with the object: TouchRadius 0.5 at scale 2 gives a 2 by 2 base, 4
        // high.
        float r = TouchRadius * GetObjScale();
        Vector3 mins = GetPos() - new Vector3(r, 0, r);
        Vector3 maxs = GetPos() + new Vector3(r, 2.0f * GetObjScale(), r);
        Vector3 normal, hitPos;
        float t;
        // The direction is scaled by traceDist, so t is a fraction of the trace, and multiplying
        // it back gives a distance for SetHit.
        if (!UECollisionUtil.RayToAABB3(traceInfo.ray.origin, traceInfo.ray.direction * traceInfo.traceDist, mins, maxs, out normal, out t, out hitPos))
        {
            return false;
        }
        return traceInfo.SetHit(traceInfo.traceDist * t, hitPos, hitEntity, objectID);
    }

    //------------------------------------ head plate
    protected virtual void CreateTextMan(Transform nametrans)
    {
        if (nametrans == null)
        {
            return;
        }
        // The pooled plate is fetched once; later calls only attach it to the new name transform.
        if (HeadDlgMan == null)
        {
            HeadDlgMan = UEHeadDlgManPool.GetInstance().GetObjHead(this);
        }
        HeadDlgMan.Attach(nametrans);
        UpdatePateName();
    }

    public void ReleaseHeadDlgMan()
    {
        // Forgets the plate without returning it to the pool, unlike Release.
        HeadDlgMan = null;
    }

    public UISprite AddHeadSP(string spriteName, bool front)
    {
        UEHeadDlgName name = HeadDlgMan != null ? HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Name) as UEHeadDlgName : null;
        return name != null ? name.AddHeadSP(spriteName, front, null) : null;
    }

    public void DeleteHeadSp(UISprite sp)
    {
        UEHeadDlgName name = HeadDlgMan != null ? HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Name) as UEHeadDlgName : null;
        if (name != null)
        {
            name.DeleteHeadSp(sp);
        }
    }

    // Pops a text over the head
    public void PopInfo(string text)
    {
        if (HeadDlgMan != null)
        {
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.State, text);
            // Null or empty text hides the state line instead of showing it blank.
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.State, !string.IsNullOrEmpty(text));
        }
    }

    protected virtual void UpdatePateName()
    {
        if (HeadDlgMan != null)
        {
            HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, GetNameColor());
        }
    }

    protected virtual void TickPateText()
    {
    }

    public virtual Color32 GetNameColor()
    {
        return new Color32(255, 255, 255, 255);
    }

    protected virtual void UpdateShowEntity()
    {
        if (HeadDlgMan != null)
        {
            // The plate shows only while the object is visible and not sneaking, the same
            // condition that IsHide tests.
            HeadDlgMan.gameObject.SetActive(mVisible && !mSneak);
        }
    }

    //------------------------------------ life
    public virtual void Tick(uint deltime)
    {
        if (mLockFaceID != 0)
        {
            // Lock time counts down and ends without a final re-aim once it is no longer above
            // deltime: a 250 ms lock with 100 ms ticks re-aims at 150 and 50, then ends on the
            // third tick.
            if (mLockFaceTime > deltime)
            {
                mLockFaceTime -= deltime;
                FaceToLockTarget();
            }
            else
            {
                mLockFaceID = 0;
                mLockFaceTime = 0;
            }
        }

        if (mTurnTime > 0)
        {
            mTurnTimeCnt += deltime;
            Vector3 dir = mDestDir;
            if (mTurnTimeCnt < mTurnTime)
            {
                // t is the share of the remaining turn time that this tick covers, so the turn
                // finishes on schedule whatever the frame length: a 150 ms turn in 50 ms ticks
                // uses 1/3 and then 1/2, and the third tick snaps through SetDir, which also ends
                // the turn.
                float t = (float)deltime / (mTurnTime - mTurnTimeCnt + deltime);
                dir = Vector3.Lerp(GetDir(), mDestDir, t);
                dir = dir.sqrMagnitude > 1e-6f ? dir.normalized : mDestDir;
                ObjTransform.rotation = Quaternion.LookRotation(dir, mDestUp);
            }
            else
            {
                SetDir(mDestDir, mDestUp);
            }
        }

        if (mScaleTime > 0 && mObjScale != mDestObjScale)
        {
            mScaleTimeCnt += deltime;
            // Linear in time from the start scale: 1 to 2 over 400 ms gives 1.25 after 100 ms. t
            // stops at 1, and once the destination scale is reached the condition above stops
            // further updates.
            float t = mScaleTimeCnt >= mScaleTime ? 1f : (float)mScaleTimeCnt / mScaleTime;
            mObjScale = Mathf.Lerp(mStartObjScale, mDestObjScale, t);
            OnObjScaleChanged();
        }

        TickPateText();
    }

    public virtual void Release()
    {
        // The plate goes back to the pool before the GameObject is destroyed, and the reference is
        // cleared so a second Release does not return it again.
        if (HeadDlgMan != null)
        {
            UEHeadDlgManPool.GetInstance().ReleaseObjHeadRef(this);
            HeadDlgMan = null;
        }
        if (ObjTransform != null)
        {
            UnityEngine.Object.Destroy(ObjTransform.gameObject);
        }
    }
}
