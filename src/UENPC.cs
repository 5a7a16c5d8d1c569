/*
 * Represents one NPC or monster object. Its template id picks the config that makes it a monster
 * or a task NPC, and LoadNPCModel creates its scene actor. The load callback parents that actor
 * under the object's transform, creates the name text and tells the FSM the model is ready. Tick
 * measures distance only when a manager owns the NPC, then ticks the FSM. PlayAction and PlayAtt
 * drive the actor's animations and do nothing until the actor exists. Release removes the actor
 * from the scene before the base cleanup.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// An NPC or monster in sight, or a model-only NPC for a dialog view (no manager). Its FSM moves
/// it to the positions the server gives and plays its actions; its config tells monsters from
/// NPCs.
/// </summary>
public class UENPC : UEObject
{
    /// <summary>
    /// The FSM is built last, after the class id and camp mask are set; its constructor enters the
    /// stand state right away.
    /// </summary>
    public UENPC(UENPCMan man)
    {
        NPCMan = man;
        ClassID = OBJECT_CLASS.OCID_NPC;
        CampMask = 0;
        FSM = new UENPCFSM(this);
    }

    public UENPCMan NPCMan { get; private set; }
    public UENPCFSM FSM { get; private set; }
    public long NID { get; set; }
    // Setting the template id reads its config: a monster config makes a monster, an NPC
    // config a (task) NPC
    public uint TID
    {
        get { return mTID; }
        set { SetTID(value); }
    }
    public string Name { get; set; }
    public int Level { get; set; }
    public int CurHP { get; set; }
    public int MaxHP { get; set; }
    public int CurBP { get; set; }
    public int MaxBP { get; set; }
    public uint CampMask { get; set; }
    // The monster config, null for an NPC
    public MONSTER_CONFIG MonDataConf { get; private set; }
    // true once the model is loaded
    public bool ResReady { get; private set; }
    // true once the server sent the NPC's short info
    public bool InfoReady { get; private set; }

    protected UEActorEntity mNPCEntity;
    protected bool mIsTaskNpc;
    private uint mTID;

    /// <summary>
    /// Without a DataMan only the id is stored. A monster config sets MonDataConf, an NPC config
    /// type sets mIsTaskNpc, and the config's name fills Name only while Name is empty, so a name
    /// set earlier is kept.
    /// </summary>
    private void SetTID(uint tid)
    {
        mTID = tid;
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null)
        {
            return;
        }
        DATA_TYPE dt;
        DATA_BASE db = dataMan.GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt);
        MonDataConf = db as MONSTER_CONFIG;
        mIsTaskNpc = dt == DATA_TYPE.DT_NPC_CONFIG;
        if (db != null && string.IsNullOrEmpty(Name))
        {
            Name = db.name;
        }
    }

    public bool LoadNPCModel(string path, LOADPRIORITY priority, bool forUI)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }
        // A previous actor is deleted before loading another, and ResReady stays false until the
        // new one reports fully loaded.
        if (mNPCEntity != null)
        {
            BelraVexRoot.Scene.DelEntity(mNPCEntity);
        }
        ResReady = false;
        mNPCEntity = BelraVexRoot.Scene.AddActor(path);
        mNPCEntity.OnLoadResource = OnNPCModelLoaded;
        mNPCEntity.Priority = priority;
        // The first position comes from the object; once loaded, the actor is parented and follows
        // the transform instead.
        mNPCEntity.Position = GetPos();
        mNPCEntity.Load();
        return true;
    }

    protected virtual void OnNPCModelLoaded(UEEntityMessageParam param)
    {
        // Partial loads are ignored, and so is a callback arriving after Release cleared the
        // entity.
        if (!param.IsAllLoaded || mNPCEntity == null)
        {
            return;
        }
        ResReady = true;
        // Once parented under ObjTransform, SetPos no longer moves the actor directly.
        mNPCEntity.Parent = ObjTransform;
        mNPCEntity.Position = ObjTransform.position;
        mNPCEntity.Rotation = ObjTransform.rotation;
        ObjTransform.gameObject.name = "NPC_" + NID;
        // The name text is anchored on the model's NAME node.
        CreateTextMan(mNPCEntity.GetModelTransform("NAME"));
        UpdateShowEntity();
        FSM.OnModelLoaded();
    }

    public override UEActorEntity GetActiveEntity(bool noride = false)
    {
        return mNPCEntity;
    }

    public override bool RayTrace(UERayTrace traceInfo)
    {
        return RayTrace(traceInfo, (uint)UETraceRt.EntityTag.Npc, NID);
    }

    // The server's short info of the NPC came
    public void SetNPCInfo0(UEGSS2CNPCInfo0 cmd)
    {
        // A command for another id clears InfoReady rather than leaving it set.
        InfoReady = cmd.idNPC == NID;
    }

    //------------------------------------ kind
    public bool IsMonster()
    {
        return MonDataConf != null;
    }

    public bool IsMonsterNPC()
    {
        return IsMonster();
    }

    // name_panel 5 is the boss frame
    public bool IsBoss()
    {
        return MonDataConf != null && MonDataConf.name_panel == 5u;
    }

    public bool IsTaskNpc()
    {
        return mIsTaskNpc;
    }

    // Bosses show their HP in ten bars
    public int GetHpBarNum()
    {
        return IsBoss() ? 10 : 1;
    }

    public bool ShowDetailTarget()
    {
        return IsMonster();
    }

    public override bool IsDead()
    {
        // Death follows the FSM's current state, not the HP values.
        return FSM.GetCurStateID() == STATE_ID.STATE_DEAD;
    }

    public bool CanBeAttacked()
    {
        return IsMonster() && !IsDead();
    }

    public override bool CanSelect()
    {
        return !IsHide() && !IsDead();
    }

    public bool CanSelectByTab()
    {
        return CanSelect() && IsMonster();
    }

    public override Color32 GetNameColor()
    {
        if (IsMonster())
        {
            return new Color32(255, 80, 80, 255);
        }
        return new Color32(255, 230, 120, 255);
    }

    //------------------------------------ actions
    public void PlayAction(UENPCDef.NPC_ACTION act, bool queue, bool restart = false, float speedratio = 1f)
    {
        // Does nothing until the actor is loaded, and skips an action that has no mapped name.
        if (mNPCEntity == null || !mNPCEntity.IsLoaded())
        {
            return;
        }
        string actName = UEGlobal.GetActionNames().GetNPCActionName(act);
        if (string.IsNullOrEmpty(actName))
        {
            return;
        }
        // Without restart, an action already playing only has its speed updated instead of
        // starting over.
        if (!restart && mNPCEntity.IsActionPlaying(actName))
        {
            mNPCEntity.ResetActionAnimSpeed(actName, speedratio);
            return;
        }
        UEActionParam param = new UEActionParam(actName);
        param.restart = restart;
        param.playSpeed = speedratio;
        UEObjectUtil.EntityPlayQueueAction(mNPCEntity, param, queue);
    }

    // Plays an attack action on target; returns the action id or -1
    public int PlayAtt(string attPath, UEEntity target)
    {
        if (target == null || mNPCEntity == null || string.IsNullOrEmpty(attPath))
        {
            return -1;
        }
        UEActionParam param = new UEActionParam(attPath);
        param.restart = true;
        param.targetentityid = target.ID;
        // Attacks always restart, aimed at the target entity's id.
        return mNPCEntity.PlayAttackActionByName(param);
    }

    public void OnGSCmdStopSkill(UEGSS2CStopSkill cmd)
    {
        FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);
        // The FSM handles the interrupt first, then the skill animation layer is stopped.
        StopLayerAction(UEACTIONLAYER.SKILL_LAYER);
    }

    protected override void UpdateShowEntity()
    {
        base.UpdateShowEntity();
        if (mNPCEntity != null)
        {
            mNPCEntity.Visible = Visible;
        }
    }

    public override void SetPos(Vector3 pos)
    {
        base.SetPos(pos);
        // Once parented, the actor moves with ObjTransform, so it is set directly only before the
        // load callback parents it.
        if (mNPCEntity != null && mNPCEntity.Parent != ObjTransform)
        {
            mNPCEntity.Position = pos;
        }
    }

    public override void Tick(uint deltime)
    {
        base.Tick(deltime);
        // A model-only NPC has no manager, so the distance update is skipped.
        if (NPCMan != null)
        {
            CalculateDist();
        }
        FSM.Tick(deltime);
    }

    public override void Release()
    {
        if (mNPCEntity != null)
        {
            // The entity is nulled so that a load callback still pending finds nothing and
            // returns.
            BelraVexRoot.Scene.DelEntity(mNPCEntity);
            mNPCEntity = null;
        }
        base.Release();
    }
}
