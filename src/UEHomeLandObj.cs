/*
 * Places a homeland object in the scene and shows it as an actor entity built from a model path.
 * Init stores the id and type, runs the InitDataConfig hook, and builds the model at once if the
 * world is already loaded. Otherwise Tick builds it on the first frame the world is loaded. When
 * the model finishes loading, OnMatterModelLoaded parents it under the object's transform and
 * attaches name text. Release deletes the entity, and later queries through GetActiveEntity then
 * see null.
 */
using UnityEngine;
using BelraVex;

public class UEHomeLandObj : UEObject
{
    public uint homeDateID;
    public UEHomeLandObjType type;

    // entity
    protected UEActorEntity mHomelandObjEntity;
    protected string mHomelandObjModelPath;

    /// <summary>
    /// Set once the model has been requested. Until then Tick only waits for the world, and it
    /// never runs the base tick or distance update.
    /// </summary>
    private bool mModelInited;

    public UEHomeLandObj(UEHomeLandObjMan man)
    {
        MatterMan = man;
    }

    public UEHomeLandObjMan MatterMan { get; private set; }

    /// <summary>
    /// Returns false only if the data hook or model creation fails. When the world is not loaded
    /// yet it still returns true and leaves model creation to Tick.
    /// </summary>
    public virtual bool Init(uint homeDateID, UEHomeLandObjType type)
    {
        this.homeDateID = homeDateID;
        this.type = type;

        if (!InitDataConfig())
        {
            return false;
        }

        if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().WorldLoaded)
        {
            if (!InitModel())
            {
                return false;
            }
            mModelInited = true;
        }

        return true;
    }

    /// <summary>
    /// Hook for subclasses. The base version always succeeds.
    /// </summary>
    public virtual bool InitDataConfig()
    {
        return true;
    }

    /// <summary>
    /// Writes the transform's Euler angles directly and does not pass through SetDir, so no server
    /// direction is recorded.
    /// </summary>
    public void SetRotation(Vector3 rotation)
    {
        ObjTransform.eulerAngles = rotation;
    }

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

    /// <summary>
    /// Has an effect only if called before InitModel creates the entity, because the path is read
    /// only at creation.
    /// </summary>
    public void SetModelPath(string mPath)
    {
        this.mHomelandObjModelPath = mPath;
    }

    /// <summary>
    /// Refreshes the distance first, then returns early if an entity already exists, so repeated
    /// calls never create a second actor.
    /// </summary>
    public virtual bool InitModel()
    {
        CalculateDist();
        if (mHomelandObjEntity != null)
        {
            return true;
        }

        if (string.IsNullOrEmpty(mHomelandObjModelPath))
        {
            // A fixed fallback model is used when no path was set, so the object still gets an
            // entity.
            mHomelandObjModelPath = "Model&Error&Error.mod";
        }

        if (mHomelandObjEntity == null)
        {
            mHomelandObjEntity = BelraVexRoot.Scene.AddActor(mHomelandObjModelPath);
            mHomelandObjEntity.OnLoadResource = OnMatterModelLoaded;
            mHomelandObjEntity.Priority = LOADPRIORITY.HIGH;
            mHomelandObjEntity.Position = GetPos();
            // Loading is asynchronous; positioning and parenting finish in OnMatterModelLoaded.
            mHomelandObjEntity.Load();
        }

        return true;
    }

    protected virtual void OnMatterModelLoaded(UEEntityMessageParam param)
    {
        // Ignores partial loads and loads that finish after Release has already cleared the
        // entity.
        if (!param.IsAllLoaded || mHomelandObjEntity == null)
        {
            return;
        }

        // Parenting makes the model follow the object's transform. Position and rotation are then
        // copied so it lines up at once.
        mHomelandObjEntity.Parent = this.ObjTransform;
        mHomelandObjEntity.Position = this.ObjTransform.position;
        mHomelandObjEntity.Rotation = this.ObjTransform.rotation;
        this.ObjTransform.gameObject.name = "HomelandObj_" + this.homeDateID;

        // 挂角色名字
        Transform nametrans = mHomelandObjEntity.GetModelTransform("NAME");
        CreateTextMan(nametrans);

        UpdateShowEntity();
    }

    //////////////////////////////////////////////////////////////////////////
    // status change
    public override void Tick(uint deltime)
    {
        if (!mModelInited)
        {
            // Deferred path: the flag is set even if InitModel fails, so a failed deferred
            // creation is not retried.
            if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().WorldLoaded)
            {
                InitModel();
                mModelInited = true;
            }
        }
        else
        {
            base.Tick(deltime);
            CalculateDist();
        }
    }

    protected override void UpdateShowEntity()
    {
        base.UpdateShowEntity();
        if (mHomelandObjEntity != null)
        {
            mHomelandObjEntity.Visible = Visible;
        }
    }

    public override void Release()
    {
        if (mHomelandObjEntity != null)
        {
            // The entity is removed from the scene before base cleanup, and the field is nulled so
            // later calls see no entity.
            BelraVexRoot.Scene.DelEntity(mHomelandObjEntity);
            mHomelandObjEntity = null;
        }

        base.Release();
    }

    /// <summary>
    /// Ignores the noride flag; this object has only the one entity.
    /// </summary>
    public override UEActorEntity GetActiveEntity(bool noride = false)
    {
        return mHomelandObjEntity;
    }

    //////////////////////////////////////////////////////////////////////////
    // action
    public void PlayAction(UENPCDef.NPC_ACTION act, bool queue = false, bool restart = false, float clipsec = 0, float speedratio = 1.0f)
    {
        // Does nothing until the entity has finished loading.
        UEActorEntity ent = GetActiveEntity(false);
        if (ent == null || !ent.IsLoaded())
        {
            return;
        }

        string actname = null;
        actname = UEGlobal.GetActionNames().GetNPCActionName(act);

        if (!string.IsNullOrEmpty(actname))
        {
            // If the action is already playing and no restart is asked for, only its speed
            // changes. Otherwise a new action starts from time zero, either queued or replacing
            // the current one.
            if (!restart && ent.IsActionPlaying(actname))
            {
                ent.ResetActionAnimSpeed(actname, speedratio);
            }
            else
            {
                UEActionParam actparam = new UEActionParam(actname);
                actparam.playTime = 0;
                actparam.restart = restart;
                actparam.clipTime = clipsec;
                actparam.playSpeed = speedratio;
                UEObjectUtil.EntityPlayQueueAction(ent, actparam, queue);
            }
        }
    }

}
