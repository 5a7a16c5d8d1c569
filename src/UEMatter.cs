/*
 * Base for pickable or gatherable world objects (mines, items, money, dynamic objects) that a
 * manager creates from InfoMatter records. Init stores the ids and info, runs the per-type
 * InitDataConfig hook, then builds the model, at once if the world is loaded or later from Tick.
 * Subclasses fill the model and effect paths in InitDataConfig, and InitModel reads them.
 * Disappear starts either instant removal or a timed fade, and ShouldRemove reports when the
 * object is ready to be removed. GatherCheck and CanTouch are overridable rules; the base versions
 * refuse everything.
 */
using UnityEngine;
using BelraVex;

public class UEMatter : UEObject
{
    /// <summary>
    /// Milliseconds. Used both as the fade duration and as the length of the fade-out
    /// disappearance.
    /// </summary>
    public const int FadeInTime = 3000;
    /// <summary>
    /// Each check result is a distinct power of two, so callers can combine results into a
    /// checkmask and test them bit by bit. CHECK_NO has every bit set and means the check failed
    /// outright.
    /// </summary>
    public class GATHER_CHECK
    {
        public const uint CHECK_OK = 0;
        public const uint CHECK_DIST = 1;
        public const uint CHECK_STATUS = 2;
        public const uint CHECK_OCCUPY = 4;
        public const uint CHECK_TASK = 8;
        public const uint CHECK_LEAGUE = 16;
        public const uint CHECK_TEAM = 32;
        public const uint CHECK_TEAM_LEADER = 64;
        public const uint CHECK_BATTLE_CAMP = 128;
        public const uint CHECK_HOME_GIFT = 256;
        public const uint CHECK_NO = uint.MaxValue;
    }

    public enum DISAPPEAR_TYPE
    {
        NORMAL,
        FADEOUT,
    }

    /// <summary>
    /// The disappear timer starts with a 2000 period and the name timer with 10000. MapIndex is -1
    /// until it is assigned.
    /// </summary>
    public UEMatter(UEMatterMan man)
    {
        mCntDisappear = new UECounter();
        mCntDisappear.period = 2000;
        MatterMan = man;
        ClassID = OBJECT_CLASS.OCID_MATTER;
        MapIndex = -1;
        mCntShowName = new UECounter();
        mCntShowName.period = 10000;
        mCntShowName.Reset(false);
    }

    public UEMatterMan MatterMan
    {
        get;
        private set;
    }
    public long MID { get; set; }
    public uint TID { get; set; }

    public int MapIndex { get; set; }

    /// <summary>
    /// Set by Disappear right away for NORMAL, or by Tick once a fade-out has run FadeInTime
    /// milliseconds.
    /// </summary>
    public bool ShouldRemove { get; protected set; }

    public UEEffect PickFlyEffect { get; set; }
    public string PickHitEffectPath { get; set; }

    /// <summary>
    /// Kept so that Tick can finish a deferred InitModel with the same info that Init received.
    /// </summary>
    private InfoMatter mMatterInfo;
    public InfoMatter MatterInfo { get { return mMatterInfo; } }
    protected string mMatterName;
    protected string mMatterModelPath;
    protected string mPickFlyEffectPath;
    protected string mBornEffectPath;
    protected string mShowEffectPath;

    protected UEActorEntity mMatterEntity;
    protected UECounter mCntShowName;

    private DISAPPEAR_TYPE mDisappearType;
    private UECounter mCntDisappear;
    private uint mCntTrigFadeOut;
    /// <summary>
    /// Guards the choice in Tick between waiting for the world to load and running the normal tick.
    /// </summary>
    private bool mModelInited;

    /// <summary>
    /// Prepares the object for reuse. It cancels any running fade material change, makes the entity
    /// visible again, swaps in a fresh disappear timer and clears ShouldRemove.
    /// </summary>
    public void Reset()
    {
        if (mMatterEntity != null)
        {
            mMatterEntity.StopAllMaterialChanges();
            mMatterEntity.Visible = true;
        }
        mCntDisappear = new UECounter();
        mCntDisappear.period = 2000;
        mCntDisappear.counter = 0;

        ShouldRemove = false;
    }

    /// <summary>
    /// Returns true without a model when the world is not loaded yet; Tick then calls InitModel
    /// with the stored info.
    /// </summary>
    public virtual bool Init(InfoMatter info)
    {
        this.MID = info.mid;
        this.TID = info.tid;
        this.mMatterInfo = info;

        if (!InitDataConfig(info.tid, info.mid))
        {
            return false;
        }

        if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().WorldLoaded)
        {
            if (!InitModel(info))
            {
                return false;
            }
            mModelInited = true;
        }
        return true;
    }


    public virtual bool InitDataConfig(uint tid, long mid)
    {
        return true;
    }

    /// <summary>
    /// The base version returns CHECK_NO regardless of the mask; subclasses provide the real rules.
    /// </summary>
    public virtual uint GatherCheck(bool keeping = false, uint checkmask = uint.MaxValue)
    {
        return GATHER_CHECK.CHECK_NO;
    }

    public virtual bool CanTouch()
    {
        return false;
    }

    public override UEActorEntity GetActiveEntity(bool noride = false)
    {
        return mMatterEntity;
    }

    public override bool RayTrace(UERayTrace traceInfo)
    {
        // Traces against this object under the Matter tag with MID as its key.
        return RayTrace(traceInfo, (uint)UETraceRt.EntityTag.Matter, MID);
    }

    public bool IsMine()
    {
        // Each type test returns false when no info has been set.
        return mMatterInfo != null && mMatterInfo.type == 0;
    }

    public bool IsItem()
    {
        return mMatterInfo != null && mMatterInfo.type == 2;
    }

    public bool IsMoney()
    {
        return mMatterInfo != null && mMatterInfo.type == 16;
    }

    public bool IsDynObj()
    {
        return mMatterInfo != null && mMatterInfo.type == 1;
    }

    public virtual bool InitModel(InfoMatter info)
    {
        // For positionType 0 the height is raised to ground level but never lowered. For example,
        // y 1.0 over ground 2.5 becomes 2.5, while y 4.0 stays.
        Vector3 pos = info.pos;
        if (info.positionType == 0)
        {
            float groundheight = MatterMan.masterWorld.GetGroundHeight(pos);
            if (pos.y < groundheight)
            {
                pos.y = groundheight;
            }
        }
        // Uses Vector3.right unless a compressed direction (sdir > 0) is given.
        Vector3 dir = Vector3.right;
        if (info.sdir > 0)
        {
            dir = UEMathUtil.DecompressDirH(info.sdir);
        }

        // Position and direction are set before the entity check, so calling this again
        // repositions an existing model without recreating it.
        SetPos(pos);
        SetDir(dir);
        CalculateDist();
        if (mMatterEntity != null)
        {
            return true;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            mMatterModelPath = "Model&Error&Error.mod";
        }

        if (mMatterEntity == null)
        {
            mMatterEntity = BelraVexRoot.Scene.AddActor(mMatterModelPath);
            mMatterEntity.OnLoadResource = OnMatterModelLoaded;
            mMatterEntity.Priority = LOADPRIORITY.HIGH;
            mMatterEntity.Position = GetPos();
            mMatterEntity.Load();
        }

        // The pick-fly effect is placed 0.3 above the object and created hidden; the code that
        // shows it is not in this class.
        Vector3 effectpos = GetPos();
        effectpos.y += 0.3f;

        EffectParam peparam = new EffectParam();
        peparam.Name = mPickFlyEffectPath;
        peparam.Position = effectpos;
        peparam.CanRelease = true;
        peparam.StayType = ASSET_STAY_TYPE.SCENE_LIEF;

        PickFlyEffect = UEGlobal.AddSceneEffect(peparam);
        if (PickFlyEffect != null)
        {
            PickFlyEffect.Visible = false;
        }

        return true;
    }

    protected virtual void OnMatterModelLoaded(UEEntityMessageParam param)
    {
        // Ignores partial loads and loads that finish after Release has already nulled the entity.
        if (!param.IsAllLoaded || mMatterEntity == null)
        {
            return;
        }

        mMatterEntity.Parent = this.ObjTransform;
        mMatterEntity.Position = this.ObjTransform.position;
        mMatterEntity.Rotation = this.ObjTransform.rotation;
        // The hierarchy name combines name, TID and MID so instances can be told apart in the
        // scene.
        this.ObjTransform.gameObject.name = "MATTER_" + this.mMatterName + "_" + TID + "_" + MID;

        // 挂角色名字
        Transform nametrans = mMatterEntity.GetModelTransform("NAME");
        CreateTextMan(nametrans);

        UpdateShowEntity();
    }

    //////////////////////////////////////////////////////////////////////////
    // status change

    public override void SetPos(Vector3 pos)
    {
        base.SetPos(pos);
        SetServerPos(pos);
    }

    public override void SetDir(Vector3 dir)
    {
        base.SetDir(dir);
        SetServerDir(dir);
    }

    public override void Tick(uint deltime)
    {
        if (!mModelInited)
        {
            if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().WorldLoaded)
            {
                // The flag is set whatever InitModel returns, so a failed deferred creation is not
                // retried.
                InitModel(MatterInfo);
                mModelInited = true;
            }
        }
        else
        {
            base.Tick(deltime);
            CalculateDist();

            // The disappear timer runs only after Disappear has pushed its counter above zero.
            if (mCntDisappear.counter > 0)
            {
                mCntDisappear.IncCounter(deltime);

                if (mDisappearType == DISAPPEAR_TYPE.FADEOUT)
                {
                    UEActorEntity ent = GetActiveEntity(false);
                    if (ent != null)
                    {
                        // Fade is reissued on every tick during a fade-out, with FadeInTime as its
                        // duration.
                        ent.Fade(FadeInTime, false, false, true);
                    }
                    // For example, after Disappear(FADEOUT) and about 3000 ms of ticks the counter
                    // reaches mCntTrigFadeOut (3000) and the object asks to be removed.
                    if (mCntDisappear.counter >= mCntTrigFadeOut)
                    {
                        ShouldRemove = true;
                    }
                }
            }
            mCntShowName.IncCounter(deltime);
        }
    }

    protected override void UpdateShowEntity()
    {
        base.UpdateShowEntity();
        if (mMatterEntity != null)
        {
            mMatterEntity.Visible = this.Visible;
        }
    }

    /// <summary>
    /// Deletes the entity and removes the pick-fly effect before base cleanup. Both fields are
    /// nulled, so a second Release does nothing more.
    /// </summary>
    public override void Release()
    {
        if (mMatterEntity != null)
        {
            BelraVexRoot.Scene.DelEntity(mMatterEntity);
            mMatterEntity = null;
        }
        if (PickFlyEffect != null)
        {
            UEScene.RemoveSceneEffect(PickFlyEffect);
            PickFlyEffect = null;
        }

        base.Release();
    }


    /// <summary>
    /// NORMAL marks the object for removal at once. FADEOUT sets a FadeInTime period and trigger,
    /// and Tick fades the model and flags removal when the timer reaches the trigger.
    /// </summary>
    public virtual void Disappear(DISAPPEAR_TYPE distype = DISAPPEAR_TYPE.NORMAL)
    {
        mCntDisappear.Reset(false);
        mCntDisappear.period = 0;
        mDisappearType = distype;

        if (distype == DISAPPEAR_TYPE.NORMAL)
        {
            ShouldRemove = true;
        }

        if (mDisappearType == DISAPPEAR_TYPE.FADEOUT)
        {
            mCntDisappear.period = FadeInTime;
            mCntTrigFadeOut = mCntDisappear.period;
        }

        // Moves the counter off zero so that Tick starts advancing the disappear timer.
        mCntDisappear.IncCounter(1);
    }

    public void PlayAction(UEMatterDef.MATTER_ACTION act, bool queue = false, bool restart = false, float clipsec = 0, float speedratio = 1.0f)
    {
        if (mMatterEntity == null || !mMatterEntity.IsLoaded())
        {
            return;
        }

        string actname = UEGlobal.GetActionNames().GetMatterActionName(act);

        if (!string.IsNullOrEmpty(actname))
        {
            if (!restart && mMatterEntity.IsActionPlaying(actname))
            {
                mMatterEntity.ResetActionAnimSpeed(actname, speedratio);
            }
            else
            {
                UEActionParam actparam = new UEActionParam(actname);
                actparam.playTime = 0;
                actparam.restart = restart;
                actparam.clipTime = clipsec;
                actparam.playSpeed = speedratio;
                UEObjectUtil.EntityPlayQueueAction(mMatterEntity, actparam, queue);
            }
        }
    }

    /// <summary>
    /// Same flow as PlayAction, except the caller passes the animation name directly instead of an
    /// action id.
    /// </summary>
    public void PlaySkillAction(string Skillname, bool queue = false, bool restart = false, float clipsec = 0, float speedratio = 1.0f)
    {
        if (mMatterEntity == null || !mMatterEntity.IsLoaded())
        {
            return;
        }

        string actname = Skillname;

        if (!string.IsNullOrEmpty(actname))
        {
            if (!restart && mMatterEntity.IsActionPlaying(actname))
            {
                mMatterEntity.ResetActionAnimSpeed(actname, speedratio);
            }
            else
            {
                UEActionParam actparam = new UEActionParam(actname);
                actparam.playTime = 0;
                actparam.restart = restart;
                actparam.clipTime = clipsec;
                actparam.playSpeed = speedratio;
                UEObjectUtil.EntityPlayQueueAction(mMatterEntity, actparam, queue);
            }
        }
    }

    public void Touch()
    {

    }

    /// <summary>
    /// Refreshes the name each tick. It adds an MID/TID line only when the debug showID option is
    /// on.
    /// </summary>
    protected override void TickPateText()
    {
        base.TickPateText();

        if (HeadDlgMan != null)
        {
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, mMatterName);
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, true);
            if (UEGlobal.GetConfig().DebugSet.showID)
            {
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.ID, "ID:" + MID + ", tid:" + TID);
            }
        }
    }

    protected override void UpdatePateName()
    {
        base.UpdatePateName();

        // Recolours the name only while the head display is active in the hierarchy.
        bool activebar = (HeadDlgMan != null) ? HeadDlgMan.gameObject.activeInHierarchy : false;
        if (!activebar)
            return;

        HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, GetNameColor());
    }

    public string GetMatterName()
    {
        return mMatterName;
    }
}
