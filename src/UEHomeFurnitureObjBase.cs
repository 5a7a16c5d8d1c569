/*
 * Represents one placed furniture piece. Init resolves the tid to its FURNITURE_CONFIG, keeps the
 * house id and makes an interaction handler only when the config lists interactions. InitModel
 * then requests the model, called either from Init or from a later Tick. OnFurnitureModelLoaded
 * attaches the finished model under this object and sets mModelLoadAll, which CanSelect, RayTrace,
 * OnClick and the host's interaction state all wait for. Release deletes the model entity and
 * clears that flag.
 */
using System;
using UnityEngine;
using BelraVex;

/// <summary>
/// A furniture piece in a house: its FURNITURE_CONFIG, id in the house (MID), model and
/// interactions. UEHomeFurnitureNormal stands on the cell grid, UEHomeFurnitureSingleFixed in its
/// type's fixed slot. The model is loaded once the world is loaded.
/// </summary>
public class UEHomeFurnitureObjBase : UEObject
{
    protected UEHomeFurnitureMan mFurnitureMan;
    protected UEActorEntity mEntity = null;
    protected string mModelPath = string.Empty;
    protected FurnitureInitInfo mInitInfo = null;

    public FURNITURE_CONFIG mFurnitureConfig { get; protected set; }
    public UEInteractFurnitureActionOperate InteractOperate { get; protected set; }
    public int MID { get; protected set; }
    public uint TID { get; protected set; }
    public UEHomeFurnitureType type { get; protected set; }
    public bool isBuy { get; set; }
    public bool mModelInited { get; protected set; }
    public bool mModelLoadAll { get; protected set; }
    public bool isModelLoadErr { get; protected set; }

    public UEHomeFurnitureObjBase(UEHomeFurnitureMan man)
    {
        mFurnitureMan = man;
    }

    /// <summary>
    /// Returns false, changing nothing, for null info or for a tid whose config data is not a
    /// FURNITURE_CONFIG. Otherwise it fills the ids, type, model path and object name, and returns
    /// true even when the model load is left to Tick.
    /// </summary>
    public virtual bool Init(FurnitureInitInfo info)
    {
        if (info == null)
        {
            return false;
        }
        DATA_TYPE dt;
        FURNITURE_CONFIG conf = UEGlobal.GetDataMan().GetData(info.tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as FURNITURE_CONFIG;
        if (conf == null)
        {
            return false;
        }
        mInitInfo = info;
        mFurnitureConfig = conf;
        MID = info.mid;
        TID = info.tid;
        type = (UEHomeFurnitureType)conf.furniture_type;
        // Pieces with no interactions keep InteractOperate null, which makes OnClick a no-op for
        // them.
        if (conf.interaction_number > 0)
        {
            InteractOperate = new UEInteractFurnitureActionOperate(conf);
        }
        mModelPath = UEGlobal.GetDataMan().GetPathByID(conf.model_path);
        // For example, MID 3 and TID 1205 give the object name Furniture_3_1205.
        ObjTransform.gameObject.name = "Furniture_" + MID + "_" + TID;
        if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().WorldLoaded)
        {
            InitModel();
        }
        return true;
    }

    public void SetParent(Transform parent)
    {
        ObjTransform.parent = parent;
    }

    protected virtual void InitModel()
    {
        // The flag is set before the early return so Tick stops calling this; a non-null mEntity
        // means the model was already requested.
        mModelInited = true;
        if (mEntity != null)
        {
            return;
        }
        if (string.IsNullOrEmpty(mModelPath))
        {
            // Shown with the fallback model, but not waited for
            isModelLoadErr = true;
            mModelPath = "Model&Error&Error.mod";
        }
        // Position and rotation are copied from this object before Load so the model appears in
        // place; the loaded result arrives in OnFurnitureModelLoaded.
        mEntity = BelraVexRoot.Scene.AddActor(mModelPath);
        mEntity.OnLoadResource = OnFurnitureModelLoaded;
        mEntity.Priority = LOADPRIORITY.HIGH;
        mEntity.Position = ObjTransform.position;
        mEntity.Rotation = ObjTransform.rotation;
        mEntity.Load();
    }

    protected virtual void OnFurnitureModelLoaded(UEEntityMessageParam param)
    {
        // Partial loads are ignored, as are callbacks arriving after Release has cleared mEntity.
        if (!param.IsAllLoaded || mEntity == null)
        {
            return;
        }
        // Once attached under ObjTransform, the position and rotation are set again so the model
        // sits at this object's pose.
        mEntity.Parent = ObjTransform;
        mEntity.Position = ObjTransform.position;
        mEntity.Rotation = ObjTransform.rotation;
        // This flag gates CanSelect, RayTrace, OnClick and the host's furniture interaction.
        mModelLoadAll = true;
        if (InteractOperate != null)
        {
            InteractOperate.BindModel(mEntity);
        }
        UpdateShowEntity();
    }

    public override UEActorEntity GetActiveEntity(bool noride = false)
    {
        return mEntity;
    }

    protected override void UpdateShowEntity()
    {
        base.UpdateShowEntity();
        if (mEntity != null)
        {
            // The model's visibility follows this object's Visible after the base update.
            mEntity.Visible = Visible;
        }
    }

    public override void Tick(uint deltime)
    {
        // Catches pieces initialised before the world finished loading; once mModelInited is true
        // this is skipped.
        if (!mModelInited && UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().WorldLoaded)
        {
            InitModel();
        }
        base.Tick(deltime);
    }

    public override void Release()
    {
        if (mEntity != null)
        {
            BelraVexRoot.Scene.DelEntity(mEntity);
            mEntity = null;
        }
        // mModelInited is left true, so Tick does not create the model again after Release.
        mModelLoadAll = false;
        base.Release();
    }

    // Only pieces with a loaded model can be picked
    public override bool CanSelect()
    {
        return mEntity != null && mModelLoadAll;
    }

    public override bool RayTrace(UERayTrace traceInfo)
    {
        if (mEntity == null || !mModelLoadAll)
        {
            return false;
        }
        float hitDist = traceInfo.traceRt.hitDist;
        Vector3 hitPos = traceInfo.traceRt.hitPos;
        float dist;
        if (!mEntity.IntersectRayForConvex(traceInfo, out dist))
        {
            return false;
        }
        // The convex trace writes its own hit; the nearest one is kept as the piece (its MID)
        traceInfo.traceRt.hitDist = hitDist;
        traceInfo.traceRt.hitPos = hitPos;
        // The hit point is rebuilt from the ray: origin (0,1,0), direction (0,0,1) and dist 4 give
        // (0,1,4). The result is whatever SetHit returns.
        return traceInfo.SetHit(dist, traceInfo.ray.origin + traceInfo.ray.direction * dist, (uint)UETraceRt.EntityTag.Furniture, MID);
    }

    /// <summary>
    /// The pieces block moves through the scene's collision (their convex hulls), not here.
    /// </summary>
    public virtual bool BrushTrace(BrushTraceInfo info)
    {
        return false;
    }

    public void PlayAction(string actname, bool queue, bool restart, float clipsec = 0, float speedratio = 1.0f)
    {
        if (mEntity == null || !mEntity.IsLoaded() || string.IsNullOrEmpty(actname))
        {
            return;
        }
        // The name is mapped through the NPC action table, falling back to the raw name when it
        // has no entry.
        string name = UEGlobal.GetActionNames().GetNPCActionName(actname);
        if (string.IsNullOrEmpty(name))
        {
            name = actname;
        }
        // Without restart, an action that is already playing only has its speed changed, so it is
        // not started over.
        if (!restart && mEntity.IsActionPlaying(name))
        {
            mEntity.ResetActionAnimSpeed(name, speedratio);
            return;
        }
        UEActionParam param = new UEActionParam(name);
        param.playTime = 0;
        param.restart = restart;
        param.clipTime = clipsec;
        param.playSpeed = speedratio;
        UEObjectUtil.EntityPlayQueueAction(mEntity, param, queue);
    }

    // Highlights the piece while it is the selected one
    public virtual void SetSelectShader(bool select)
    {
        if (mEntity != null)
        {
            mEntity.Blink(select);
        }
    }

    public virtual bool isPutFurniture()
    {
        // Always true here; subclasses may answer otherwise.
        return true;
    }

    public bool isSingleFixed()
    {
        return UEHomeFurnitureMan.GetLogicType(type) == FurnitureLogicType.SingleFixed;
    }

    // Shows the model's bounds while debugging
    public void DebugRender(bool bdebug)
    {
        if (mEntity != null && bdebug)
        {
            mEntity.Highlight(1.0f);
        }
    }

    /// <summary>
    /// A click outside decoration asks the server to let the host use the piece at a free hang
    /// point.
    /// </summary>
    public virtual void OnClick()
    {
        if (InteractOperate == null || !mModelLoadAll)
        {
            return;
        }
        DlgHomeDecoration deco = UEGlobal.GetUIMan().GetDialog<DlgHomeDecoration>();
        if (deco != null && deco.IsShow())
        {
            return;
        }
        int hang = InteractOperate.GetFreeHang();
        UESession session = UEGlobal.GetSession();
        // A negative hang means no free hang point, so nothing is sent.
        if (hang < 0 || session == null)
        {
            return;
        }
        // The event is marked active before the request is sent; the server's reply is not awaited
        // here.
        InteractOperate.isEventActive = true;
        UEGSC2SHomeInteraction cmd = new UEGSC2SHomeInteraction();
        cmd.furniture_index = MID;
        cmd.interaction_index = hang;
        cmd.roleId = UEGlobal.GetHostPlayerID();
        session.SendGameData(cmd);
    }

    public FurnitureInitInfo GetFurnitureInitInfo()
    {
        // A new object is made on each call; cell and direction stay at their defaults when Init
        // never stored info.
        FurnitureInitInfo info = new FurnitureInitInfo();
        info.mid = MID;
        info.tid = TID;
        if (mInitInfo != null)
        {
            info.cellX = mInitInfo.cellX;
            info.cellZ = mInitInfo.cellZ;
            info.dirType = mInitInfo.dirType;
        }
        return info;
    }

    protected void PlayConfigSound(uint soundId)
    {
        // A sound id of 0 means none; the sound plays at the piece's position as an action sound.
        if (soundId == 0 || BelraVexRoot.SoundMan == null)
        {
            return;
        }
        string path = UEGlobal.GetDataMan().GetPathByID(soundId);
        if (!string.IsNullOrEmpty(path))
        {
            BelraVexRoot.SoundMan.PlaySoundByType(path, UE_SOUND_TYPE.SOUND_ACTION, ObjTransform.position);
        }
    }
}
