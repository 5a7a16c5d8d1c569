/*
 * A matter that can also carry collision geometry loaded from scene data for its TID. InitModel
 * reads the scene record, positions the object, loads the convex data and creates a model only if
 * the record names one. Collision comes either from a convex asset loaded asynchronously and
 * parsed in OnLoadConvex, or from existing terrain data found by ConvexKey. UnLoadConvex reverses
 * whichever of the two was used. After each change to collision data the scene's collision map is
 * rebuilt.
 */
using UnityEngine;
using BelraVex;

public class UEMatterDynObj : UEMatter
{
    /// <summary>
    /// Holds the active collision data, or null when none is loaded.
    /// </summary>
    private UEDynCollideData mDynCollideData;

    public UEMatterDynObj(UEMatterMan man) : base(man)
    { }

    public UEScnDataDynamicObj DynData { get; set; }

    public override bool InitModel(InfoMatter info)
    {
        // Fails, and logs the TID, when no dynamic-object scene record exists.
        this.DynData = BelraVexRoot.Scene.GetScnData(ScnDataType.SDT_DYNOBJ, info.tid) as UEScnDataDynamicObj;
        if (this.DynData == null)
        {
            UELogMan.LogError("load dyndata error: " + info.tid, LoggerFile.LF_DEFAULT);
            return false;
        }

        mMatterModelPath = this.DynData.DynPathName;

        Vector3 pos = info.pos;
        if (info.positionType == 0)
        {
            float groundheight = MatterMan.masterWorld.GetGroundHeight(pos);
            if (pos.y < groundheight)
            {
                pos.y = groundheight;
            }
        }
        Vector3 dir = Vector3.right;
        if (info.sdir > 0)
        {
            dir = UEMathUtil.DecompressDirH(info.sdir);
        }

        SetPos(pos);
        SetDir(dir);
        CalculateDist();

        // Must come after SetPos and SetDir, because OnLoadConvex moves the convex data into world
        // space with the transform's current matrix.
        LoadConvex();

        if (mMatterEntity != null)
        {
            return true;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            // An object with collision only has no model path. It succeeds without creating an
            // entity or a pick-fly effect.
            return true;
        }

        if (mMatterEntity == null)
        {
            mMatterEntity = BelraVexRoot.Scene.AddActor(mMatterModelPath);
            mMatterEntity.OnLoadResource = OnMatterModelLoaded;
            mMatterEntity.Position = GetPos();
            mMatterEntity.Load();
        }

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

    public override void Release()
    {
        // Base cleanup runs first. DynData is cleared last because UnLoadConvex needs it to choose
        // what to release.
        base.Release();
        UnLoadConvex();
        this.DynData = null;
    }

    public bool LoadConvex()
    {
        if (this.DynData == null)
        {
            return false;
        }

        // Any earlier collision data is released first, so reloading never registers it twice.
        UnLoadConvex();

        if (!string.IsNullOrEmpty(this.DynData.DynConvexPathName))
        {
            if (mDynCollideData == null)
            {
                // 读取碰撞
                return BelraVexRoot.ResMgrImp.GetAsset(this.DynData.DynConvexPathName, OnLoadConvex, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE, LOAD_ASYNC.ASYNC);
            }
            else
            {
                ResetCollisionMan();
            }

            return true;
        }
        else if (this.DynData.ConvexKey != 0)
        {
            // Terrain data found by key is marked non-dynamic while this object uses it;
            // UnLoadConvex sets the flag back.
            mDynCollideData = BelraVexRoot.Scene.GetTerrData(this.DynData.ConvexKey, TERRAINDATA_TYPE.DYN_CONVEX_DATA) as UEDynCollideData;
            if (mDynCollideData != null)
            {
                mDynCollideData.Info.IsDynamic = false;
                ResetCollisionMan();
                return true;
            }
        }
        // Also returns false when the key lookup finds nothing or when neither source is set.
        return false;
    }

    public void UnLoadConvex()
    {
        if (this.DynData == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(this.DynData.DynConvexPathName))
        {
            // 释放ASset
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(this.DynData.DynConvexPathName, OnLoadConvex);
            // Drops the pending load callback and removes the registered data by the ID that
            // OnLoadConvex gave it.
            if (mDynCollideData != null)
            {
                BelraVexRoot.Scene.RemoveTerrData(TERRAINDATA_TYPE.DYN_CONVEX_DATA, mDynCollideData.ID);
            }
        }
        else
        {
            if (mDynCollideData != null)
            {
                mDynCollideData.Info.IsDynamic = true;
            }
        }

        ResetCollisionMan();

        mDynCollideData = null;
    }

    private void OnLoadConvex(string name, object obj)
    {
        // A result that is not a TextAsset is released and logged, and no collision is added.
        TextAsset obj_conv = obj as TextAsset;
        if (null == obj_conv)
        {
            BelraVexRoot.ResMgr.ReleaseAsset(name, false);
            UELogMan.LogError("OnLoadConvex error convex name: " + name + " dynobj tid: " + TID + " dynobj mid: " + MID, LoggerFile.LF_DEFAULT);
            return;
        }

        mDynCollideData = new UEDynCollideData();
        if (UEConvexSaveTool.LoadCollide(obj_conv.bytes, mDynCollideData))
        {
            // Parsed geometry is moved into world space and registered under DynData.ID, the ID
            // that UnLoadConvex removes it by.
            mDynCollideData.Transform(ObjTransform.localToWorldMatrix);
            mDynCollideData.ID = this.DynData.ID;
            BelraVexRoot.Scene.AddTerrData(mDynCollideData);
            ResetCollisionMan();
        }
        else
        {
            mDynCollideData = null;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            ObjTransform.gameObject.name = "MATTAR_CONVEX_" + TID + "_" + MID;
        }

        // 释放ASset
        BelraVexRoot.ResMgr.ReleaseAsset(name, false);
    }

    /// <summary>
    /// Called after each change to collision data. In debug render mode it also draws the current
    /// convex.
    /// </summary>
    private void ResetCollisionMan()
    {
        BelraVexRoot.Scene.CollisioinMan.ResetCollisionMap();
        if (BelraVexRoot.Scene.CollisioinMan.DebugRender)
        {
            if (mDynCollideData != null)
            {
                mDynCollideData.DebugRender(true);
            }
        }
    }
}
