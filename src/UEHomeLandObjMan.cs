using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

/// <summary>
/// The objects standing in the home lands (billboards, teleports, landmark points ...): on
/// entering a home land map it creates one UEHomeLandObj a row of the home land object table,
/// ticks them and drops them on leaving.
/// </summary>
public class UEHomeLandObjMan : UEManager
{
    private List<UEHomeLandObj> mObjs = new List<UEHomeLandObj>();

    public UEHomeLandObjMan(UEWorld world)
        : base(world)
    {
        this.idManger = (int)MAN.AT_HOME_LAND_OBJ;
    }

    public override bool OnEnterWorld(UEWorld world)
    {
        ReleaseObjs();
        UEHomeLandMan home = UEGlobal.GetHomelandMan();
        if (home == null || world == null || !home.IsInHomeMap(world.InstanceID))
        {
            return true;
        }
        this.ManObj = UEMonoTools.NewGameObject("HomeLandObj");
        List<UIDataHomeLandObj> rows = UIDataUtil.GetLstHomeObj();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            UIDataHomeLandObj row = rows[i];
            UEHomeLandObj obj = new UEHomeLandObj(this);
            obj.SetModelPath(row.modelPath);
            obj.SetPos(new Vector3(row.px, row.py, row.pz));
            obj.SetRotation(new Vector3(row.rx, row.ry, row.rz));
            obj.ObjTransform.parent = this.ManObj.transform;
            if (obj.Init(row.dateId, (UEHomeLandObjType)row.type))
            {
                mObjs.Add(obj);
            }
            else
            {
                obj.Release();
            }
        }
        return true;
    }

    public override bool OnLeaveWorld()
    {
        ReleaseObjs();
        return base.OnLeaveWorld();
    }

    private void ReleaseObjs()
    {
        for (int i = 0; i < mObjs.Count; i++)
        {
            mObjs[i].Release();
        }
        mObjs.Clear();
    }

    public override void Tick(uint deltime)
    {
        for (int i = 0; i < mObjs.Count; i++)
        {
            mObjs[i].Tick(deltime);
        }
        base.Tick(deltime);
    }

    /// <summary>
    /// Where the object of a type stands for a landmark (its data id); the table's position is
    /// used while the object isn't created. Vector3.zero when there is none.
    /// </summary>
    public Vector3 GetHomeLandObjPos(uint dataId, UEHomeLandObjType type)
    {
        for (int i = 0; i < mObjs.Count; i++)
        {
            if (mObjs[i].homeDateID == dataId && mObjs[i].type == type)
            {
                return mObjs[i].GetPos();
            }
        }
        List<UIDataHomeLandObj> rows = UIDataUtil.GetLstHomeObj();
        for (int i = 0; rows != null && i < rows.Count; i++)
        {
            if (rows[i].dateId == dataId && rows[i].type == (int)type)
            {
                return new Vector3(rows[i].px, rows[i].py, rows[i].pz);
            }
        }
        return Vector3.zero;
    }
}
