/*
 * Collision part of a model: instead of a prefab it loads a convex collision file named by
 * DynCovName as a TextAsset, parses it into UEDynCollideData, and keeps that data for later
 * transforms. LoadModelPart registers the completion callback, then Load runs LoadConvex, which
 * requests the asset synchronously and receives it in OnLoadConvex. Every outcome of that
 * callback, and an empty DynCovName, ends with mResOK true and a loaded message to the entity,
 * even when no collision data results. UnLoadConvex, also run by DestoryObject, discards the
 * parsed data and clears mResOK. Serialized data appends DynCovName after the base fields.
 */
namespace BelraVex
{
    using System;
    using UnityEngine;

    [UEDisplayName("动态凸包"), UEModelTypeName(UEMODEL_TYPE.DYNCOV)]
    public class UEModelDynCov : UEModelComponent
    {
        private UEDynCollideData mDynCollideData;

        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public override string Name
        {
            // Skips the base CheckName filter: any value, including one containing Fbx, is stored
            // as is.
            get { return mName; }
            set { mName = value; }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("凸包名字")]
        public string DynCovName
        {
            get;
            set;
        }

        internal Transform DynCovTrans
        {
            get;
            set;
        }

        public UEModelDynCov()
            : base(UEMODEL_TYPE.DYNCOV)
        {
            DynCovName = string.Empty;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            // DynCovName follows the base name and user id in the stream; Save writes it in the
            // same position.
            this.DynCovName = EditSLBinary.LoadString(fs);

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, DynCovName);
            return true;
        }

        internal override bool CloneData(UEModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            // The base fields are copied before the type check, so a source of another type still
            // overwrites the name and user id before false is returned.
            UEModelDynCov dyn = comp as UEModelDynCov;
            if (dyn == null)
            {
                return false;
            }
            DynCovName = dyn.DynCovName;
            return true;
        }

        internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);
            // For this type Load means LoadConvex; the base prefab request is not used.
            return this.Load();
        }

        public override bool Load()
        {
            //加载动态凸包ECD文件
            LoadConvex();
            // Returns true whatever LoadConvex returns.
            return true;
        }

        public Transform GetTransformByName(string name)
        {
            // Only the single transform in DynCovTrans can match; its children are not searched,
            // and the comparison is exact and case-sensitive.
            if (null == DynCovTrans)
            {
                return null;
            }
            if (DynCovTrans.name.Equals(name))
            {
                return DynCovTrans;
            }

            return null;
        }

        /// <summary>
        /// 动画特效跟之走
        /// </summary>
        /// <param name="mat"></param>
        public void SetTransform(Matrix4x4 mat, uint id)
        {
            // With no parsed data, as after a failed parse or an empty name, the call does
            // nothing. Otherwise the data is tagged with id, then transformed by mat, and drawn
            // for debugging when the collision manager asks for it.
            if (mDynCollideData == null)
            {
                return;
            }
            mDynCollideData.ID = id;
            mDynCollideData.TransformFromOrigin(mat);
            if (BelraVexRoot.Scene.CollisioinMan.DebugRender)
            {
                mDynCollideData.DebugRender();
            }
        }

        public override void DestoryObject()
        {
            base.DestoryObject();
            // The base pass destroys any GameObject; the convex data lives outside it and needs
            // its own unload.
            UnLoadConvex();
        }

        public UEDynCollideData GetCollide()
        {
            return mDynCollideData;
        }

        public bool LoadConvex()
        {
            // Any earlier data is dropped first, so mDynCollideData stays null until OnLoadConvex
            // fills it.
            UnLoadConvex();
            if (!string.IsNullOrEmpty(DynCovName))
            {
                if (mDynCollideData == null)
                {
                    // The request uses LOAD_ASYNC.UNASYNC with USE_LIFE and normal priority; the
                    // method returns whether the manager accepted it.
                    return BelraVexRoot.ResMgrImp.GetAsset(DynCovName, new System.Action<string,object>(OnLoadConvex), LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE, LOAD_ASYNC.UNASYNC);
                }
                else
                {
                    UELogMan.LogError(DynCovName + "重复加载！", LoggerFile.LF_DEFAULT);
                    return true;
                }
            }
            else
            {
                // An empty name still counts as finished: mResOK is set true and a loaded message
                // is sent, then an error is logged and false is returned.
                mResOK = true;
                if (UEModel.Entity != null)
                {
                    UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty);
                }
                UELogMan.LogError("DynCovName 为空！", LoggerFile.LF_DEFAULT);
            }
            return false;
        }

        public override bool IsLoaded()
        {
            // No GameObject is involved, so only mResOK counts, unlike the base check.
            return mResOK;
        }

        public void UnLoadConvex()
        {
            // With a convex name, ReleaseAssetCallback is called with a new OnReleaseConvex
            // delegate for that asset. With no name, any existing data has Info.IsDynamic set to
            // true before the unload below.
            if (!string.IsNullOrEmpty(DynCovName))
            {
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(DynCovName, new System.Action<string, object>(OnReleaseConvex));
            }
            else if (mDynCollideData != null)
            {
                mDynCollideData.Info.IsDynamic = true;
            }
            // The data is unloaded and dropped in either case, and the part is marked as not
            // loaded.
            if (mDynCollideData != null)
            {
                mDynCollideData.UnLoad();
                mDynCollideData = null;
            }
            mResOK = false;
        }

        void OnLoadConvex(string name, object obj)
        {
            TextAsset textAsset = obj as TextAsset;
            if (null == textAsset)
            {
                // Anything other than a TextAsset is released and logged, and the part is still
                // reported as loaded, with no collision data.
                BelraVexRoot.ResMgr.ReleaseAsset(name, false);
                UELogMan.LogError("OnLoadConvex error convex name: " + name, LoggerFile.LF_DEFAULT);
                mResOK = true;
                if (UEModel.Entity != null)
                {
                    UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty);
                }
                return;
            }

            //接下来实际解析凸包
            mDynCollideData = new UEDynCollideData();
            // A parse failure discards the half-filled object, leaving mDynCollideData null, so
            // SetTransform and GetCollide then see nothing.
            if (UEConvexSaveTool.LoadCollide(textAsset.bytes, mDynCollideData))
            {
                if (BelraVexRoot.Scene.CollisioinMan.DebugRender)
                {
                    mDynCollideData.DebugRender();
                }
            }
            else
            {
                mDynCollideData = null;
            }
       
			// Reached after both a successful and a failed parse.
			mResOK = true;
			if (UEModel.Entity != null)
            {
                UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty);
            }
            // The text asset is released once its bytes have been parsed.
            BelraVexRoot.ResMgr.ReleaseAsset(name, false);
        }

        void OnReleaseConvex(string name, object obj)
        {
            // Parses the same way as OnLoadConvex but leaves mResOK alone and sends no loaded
            // message; anything other than a TextAsset is released and logged.
            TextAsset textAsset = obj as TextAsset;
            if (null == textAsset)
            {
                BelraVexRoot.ResMgr.ReleaseAsset(name, false);
                UELogMan.LogError("OnLoadConvex error convex name: " + name, LoggerFile.LF_DEFAULT);
                return;
            }

            //接下来实际解析凸包
            mDynCollideData = new UEDynCollideData();
            if (UEConvexSaveTool.LoadCollide(textAsset.bytes, mDynCollideData))
            {
                if (BelraVexRoot.Scene.CollisioinMan.DebugRender)
                {
                    mDynCollideData.DebugRender();
                }
            }
            else
            {
                mDynCollideData = null;
            }

            BelraVexRoot.ResMgr.ReleaseAsset(name, false);
        }

    }
}
