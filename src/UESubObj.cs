using UnityEngine;
using BelraVex;

/// <summary>
/// A sub-object in sight: a summoned thing that belongs to a player or NPC (its owner) and
/// attacks for it.
/// </summary>
public class UESubObj : UEObject
{
    public class SubObjInfo
    {
        public long sid;
        public uint tid;
        public long ownerID;
    }

    public UESubObj(UESubObjMan man)
    {
        SubObjMan = man;
        ClassID = OBJECT_CLASS.OCID_SUBOBJ;
        ObjInfo = new SubObjInfo();
    }

    public UESubObjMan SubObjMan { get; private set; }
    public SubObjInfo ObjInfo { get; private set; }

    protected UEActorEntity mSubObjEntity;

    public override UEActorEntity GetActiveEntity(bool noride = false)
    {
        return mSubObjEntity;
    }

    // Plays an attack action on target; returns the action id or -1
    public int PlayAtt(string attPath, UEEntity target)
    {
        if (target == null || mSubObjEntity == null || string.IsNullOrEmpty(attPath))
        {
            return -1;
        }
        UEActionParam param = new UEActionParam(attPath);
        param.restart = true;
        param.targetentityid = target.ID;
        return mSubObjEntity.PlayAttackActionByName(param);
    }

    public override void Tick(uint deltime)
    {
        base.Tick(deltime);
        CalculateDist();
    }

    public override void Release()
    {
        if (mSubObjEntity != null)
        {
            BelraVexRoot.Scene.DelEntity(mSubObjEntity);
            mSubObjEntity = null;
        }
        base.Release();
    }
}
