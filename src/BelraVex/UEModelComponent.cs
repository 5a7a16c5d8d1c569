/*
 * Base model part for an entity's model: it holds one named prefab asset, loads it through the
 * resource manager, instantiates it as a GameObject, and tracks progress through State, mResOK and
 * mNeedCombine. A caller usually runs LoadModelPart to register a completion callback and then
 * Load. Load asks BelraVexRoot.ResMgrImp for the asset with the owning entity's priority, stay
 * type and async mode, and the manager answers through OnLoaded into OnLoadModelAsset.
 * ReleaseData, Destroy and DestoryObject undo this by releasing the asset reference and destroying
 * or dropping the instance. The binary Load and Save persist the name and user id, and subclasses
 * append their own fields after them; CreateComponent maps each listed model type to its subclass.
 */
namespace BelraVex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// @brief 模型组件
    /// </summary>
    /// 
    public class UEModelComponent : UEBaseComponent
    {
        public const string Format_Name      = "ModelCompName: ";
        public const string Format_UserID    = "UserID: ";

        /// <summary>
        /// True once loading has reached an end the owner can act on; IsLoaded also requires
        /// mCompObj. Load sets it true on an empty name as well, together with LOADING_FAILED.
        /// </summary>
        protected bool              mResOK;
        protected GameObject        mCompObj;
        protected UnityEngine.Object   mObj;
        /// <summary>
        /// Completion callbacks that the owning entity's SendModelLoaded receives as a whole chain;
        /// AddLoadedAction and LoadModelPart keep each delegate subscribed at most once.
        /// </summary>
        public System.Action<UEEntityMessageParam> OnResLoaded;
        protected string            mName = string.Empty;
        protected int               mUserID = -1;
        protected UEModelCombineData    mModelData = new UEModelCombineData();
        /// <summary>
        /// Set when a fresh instance has been made from the loaded asset; cleared on a failed load,
        /// on reuse of the existing instance, and by DestoryObject.
        /// </summary>
        protected bool              mNeedCombine;
        protected bool              mVisible = true;
        protected bool              mMultiple;
        protected UEMODEL_TYPE      _Type;

        /// <summary>
        /// 初始化模型组件
        /// </summary>
        /// <param name="type"></param>
        public UEModelComponent(UEMODEL_TYPE type)
        {
            // Every component starts in INIT; LoadModelPart resets it to INIT again before each
            // load.
            _Type = type;
            State = MODEL_PART_LOAD_STATE.INIT;
        }

        /// <summary>
        /// 模型部件加载状态
        /// </summary>
        internal MODEL_PART_LOAD_STATE State
        {
            get;
            set;
        }

        /// <summary>
        /// 加载优先级
        /// </summary>
        internal LOADPRIORITY LoadPriority
        {
            get;
            set;
        }

        /// <summary>
        /// 加载时间
        /// </summary>
        internal float LoadTime
        {
            get;
            set;
        }

        /// <summary>
        /// 部件的资源名
        /// </summary>
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("prefab名字")]
        public virtual string Name
        {
            get { return mName; }
            // Goes through CheckName, so names containing Fbx or fbx are not stored; the binary
            // Load and CloneData also assign through here.
            set { CheckName(value); }
        }

        /// <summary>
        /// 所属于的模型
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEModel UEModel
        {
            // Null when the owner is not a UEModel. Load reads UEModel.Entity, so a component must
            // be owned by a model that has an entity before Load runs.
            get { return (mOwner as UEModel); }
        }

        /// <summary>
        /// 模型的GameObject
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        internal GameObject CompObject
        {
            get { return mCompObj; }
        }

        /// <summary>
        /// 合并数据
        /// </summary>
        internal UEModelCombineData ModelData
        {
            get { return mModelData; }
        }

        /// <summary>
        /// 是否需要合并的
        /// </summary>
        internal bool NeedCombine
        {
            get { return mNeedCombine; }
            set { mNeedCombine = value; }
        }

        /// <summary>
        /// 是否可以多个
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public bool CanMulity
        {
            get { return mMultiple; }
        }

        /// <summary>
        /// 类型
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.UnEditable)]
        public UEMODEL_TYPE ModelType
        {
            get { return _Type; }
        }

        /// <summary>
        /// Attaches a listener without starting a load. Calling it twice with the same delegate
        /// still leaves one subscription, so the delegate fires once per loaded message.
        /// </summary>
        public void AddLoadedAction(System.Action<UEEntityMessageParam> action)
        {
            //防止重复添加
            OnResLoaded -= action;
            OnResLoaded += action;
        }
        ////////////////////////////////////////////////////////////
        /// <summary>
        /// 加载模型部件
        /// </summary>
        /// <returns></returns>
        internal virtual bool LoadModelPart(System.Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            // Only prepares a load: the state goes back to INIT, any callback still pending for
            // the current name is withdrawn, and OnLoaded is subscribed once. It requests nothing
            // itself and always returns true; subclasses call Load afterwards.
            State = MODEL_PART_LOAD_STATE.INIT;
            ClearCallBack();
            //防止重复添加
            OnResLoaded -= OnLoaded;
            OnResLoaded += OnLoaded;
            return true;
        }

        /// <summary>
        /// 获取加载的完整路径名
        /// </summary>
        /// <returns></returns>
        internal virtual string GetLoadPathName()
        {
            return Name;
        }

        /// <summary>
        /// 加载组件
        /// </summary>
        /// <returns></returns>
        public virtual bool Load()
        {
            bool bRes = false;
            // Empty name: the part is marked failed, mResOK is set true, nothing is requested and
            // false is returned.
            if (mName.Length <= 0)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mResOK = true;
                return false;
            }
            State = MODEL_PART_LOAD_STATE.LOADING_COMPONENT;
            // LoadTime records when the request started, in real seconds since startup, unaffected
            // by time scale.
            LoadTime = Time.realtimeSinceStartup;
            mResOK = false;
            // The manager's callback goes through OnLoaded into OnLoadModelAsset. UEModel and its
            // Entity must be non-null here. If the manager refuses the request, the state becomes
            // LOADING_FAILED and false is returned.
            bRes = BelraVexRoot.ResMgrImp.GetAsset(mName, new System.Action<string, object>(this.OnLoaded), this.UEModel.Entity.Priority, this.UEModel.Entity.StayType, this.UEModel.Entity.AsyncType);
            if (!bRes)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
            }
            return bRes;
        }

        protected void OnLoaded(string name, object obj)
        {
            // A payload that is not a UnityEngine.Object becomes null and is handled as a failed
            // load.
            OnLoadModelAsset(name, obj as UnityEngine.Object);
        }

        /// <summary>
        /// 首次预加载Asset
        /// </summary>
        protected virtual void PreLoadAsset()
        {
            // Fires a request with no callback, using the component's own LoadPriority, the
            // USE_LIFE stay type and async loading; nothing is instantiated.
            if (!string.IsNullOrEmpty(mName))
            {
                BelraVexRoot.ResMgrImp.GetAsset(
                     mName,
                     null,
                     LoadPriority,
                     ASSET_STAY_TYPE.USE_LIFE,
                     LOAD_ASYNC.ASYNC);
            }
        }

        /// <summary>
        /// 加载后，生成对象
        /// </summary>
        /// <param name="name"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected virtual bool OnLoadModelAsset(string name, UnityEngine.Object obj)
        {
            // Null asset: the state becomes failed, combining is cleared, and no loaded message is
            // sent from here.
            if (null == obj)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mNeedCombine = false;
                mResOK = false;
                return false;
            }

            // The current instance already came from an asset with this name, so it is kept. The
            // reference just obtained is released again, leaving one outstanding reference for the
            // kept instance, which ReleaseData or Destroy later release. The entity is notified
            // straight away. Example: reloading prefab A while an A instance exists costs no new
            // instantiate.
            if (mCompObj != null && mCompObj.name == obj.name)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
                BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
                mNeedCombine = false;
                mResOK = true;
                if (UEModel.Entity != null)
                {
                    UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty);
                }
                return true;
            }
            // Any other instance is destroyed first, which also clears mResOK and mNeedCombine, so
            // the check below finds mCompObj null and makes a new one.
            DestoryObject();
            if (null == mCompObj)
            {
                mCompObj = UEGameObjectUtil.Instantiate(obj) as GameObject;
                // DontDestroyOnLoad keeps the instance across scene loads, so it goes away through
                // DestoryObject. The new instance is flagged as needing combining.
                UnityEngine.Object.DontDestroyOnLoad(mCompObj);
                mNeedCombine = true;
            }

            if (null == mCompObj)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                UELogMan.LogMsg("obj: " + name + " is null", LoggerFile.LF_DEFAULT);
                return false;
            }

            mResOK = true;
            // Instantiate names the copy with a (Clone) suffix. Removing it makes the name equal
            // to the asset's name, which the same-name check above relies on. Example: prefab Hero
            // gives Hero(Clone), which is renamed to Hero.
            mCompObj.name = mCompObj.name.Replace("(Clone)", string.Empty);
            // Unlike the reuse path, success here sends no loaded message; subclasses such as the
            // skeleton send it after their own setup.
            State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
            return true;
        }

        /// <summary>
        /// 资源回收对象
        /// </summary>
        internal void ReleaseData()
        {
            // Acts only when an instance exists: it destroys the instance, withdraws the pending
            // OnLoaded callback and releases the asset reference. The name and model data are
            // kept, so Load can run again.
            if (null != mCompObj)
            {
                DestoryObject();
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mName, OnLoaded);
                BelraVexRoot.ResMgrImp.ReleaseAsset(mName, false);
            }
        }

        internal virtual void Destroy(bool delobj = true)
        {
            ClearCallBack();
            if (null != mCompObj)
            {
                // The asset reference is released only while an instance exists, matching the
                // reference that instance holds.
                BelraVexRoot.ResMgrImp.ReleaseAsset(mName, false);
            }

            // With delobj false the GameObject stays alive in the scene and is only forgotten. The
            // flags are cleared by hand, as DestoryObject would do.
            if (delobj)
            {
                DestoryObject();
            }
            else
            {
                mCompObj = null;
                mResOK = false;
                mNeedCombine = false;
            }
            // After the name is cleared, a later Load with no new name stops at the empty-name
            // check.
            mName = string.Empty;
            mModelData.Clear();
        }

        /// <summary>
        /// 加载部件
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            // Binary layout: the name string, then an Int32 user id; subclasses read their fields
            // after this. The name goes through the setter, so the CheckName filtering applies.
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            Name = EditSLBinary.LoadString(fs);
            mUserID = fs.Reader.ReadInt32();
            return true;
        }

        /// <summary>
        /// 保存部件
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            // Must mirror the binary Load exactly: the name, then the user id.
            EditSLBinary.SaveString(fs, Name);
            fs.Writer.Write(mUserID);
            return true;
        }

        internal virtual bool CloneData(UEModelComponent comp)
        {
            // Copies only the name and user id; the instance, load state and callbacks are not
            // copied.
            Name = comp.Name;
            mUserID = comp.mUserID;
            return true;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        /// <returns></returns>
        public virtual void DestoryObject()
        {
            if (null != mCompObj)
            {
                // The editor build uses the two-argument Destroy with true.
                if (BelraVexRoot.IsEditor)
                {
                    UEGameObjectUtil.Destroy(mCompObj, true);
                }
                else
                {
                    UEGameObjectUtil.Destroy(mCompObj);
                }
                mCompObj = null;
            }
            // The flags are cleared even when there was no instance.
            mResOK = false;
            mNeedCombine = false;
        }

        /// <summary>
        /// 清除AssetBundle回调。强制的，如果不管用，编辑器下可用Resources.UnloadAsset清除
        /// </summary>
        public virtual void ClearCallBack()
        {
            // Withdraws OnLoaded for the current name, so it must run before mName changes to
            // reach the right asset.
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mName, OnLoaded);
        }

        /// <summary>
        /// 添加完整性检查，比如模型的数量和位置正不正确之类的问题
        /// </summary>
        /// <returns></returns>
        public virtual bool IsCompMatchSkeleton()
        {
            if (null == CompObject)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 模型绑定到骨骼上
        /// </summary>
        /// <returns></returns>
        public virtual bool BindToSkeleton()
        {
            return true;
        }

        public virtual bool IsLoaded()
        {
            // Both conditions are needed, because mResOK can be true with no instance, as after
            // Load with an empty name.
            return (mResOK && null != mCompObj);
        }

        public virtual void RemoveFromSkeleton()
        {
            if (null != mCompObj)
            {
                // Setting the parent to null moves the object to the scene root; the object itself
                // is kept.
                mCompObj.transform.parent = null;
            }
        }

        protected virtual void SetName()
        {
        }

        protected Transform GetModelTransformByName(string name)
        {
            if (this.UEModel == null)
            {
                return null;
            }
            // Null when the component is not owned by a UEModel; otherwise the owning model
            // resolves the bone name.
            return this.UEModel.GetSkeletonTransform(name);
        }

        public virtual void SetVisible(bool bv)
        {
        }

        internal virtual void SetRenderLayer(int layer, string excepthang = "")
        {
        }

        internal virtual List<Renderer> GetActiveRenderer()
        {
            // Base parts report no renderers; a fresh empty list is returned on each call.
            return new List<Renderer>();
        }

        protected void CheckName(string name)
        {
            // Worked cases: setting hero.fbx is refused and, if the current name also contains Fbx
            // or fbx, the name is cleared to empty; setting hero_prefab replaces the name; null or
            // empty is stored as given. The match is case-sensitive on Fbx and fbx only, so a name
            // with FBX passes.
            if (!string.IsNullOrEmpty(name) && (name.Contains("Fbx") || name.Contains("fbx")))
            {
                if (mName.Contains("Fbx") || mName.Contains("fbx"))
                {
                    mName = string.Empty;
                }
            }
            else
            {
                mName = name;
            }
        }

        internal static UEModelComponent CreateComponent(UEMODEL_TYPE type)
        {
            UEModelComponent comp = null;
            // Types without a case return null, so callers must check the result.
            switch (type)
            {
                case UEMODEL_TYPE.SKELETON:
                    {
                        comp = new UEModelSkeleton();
                        break;
                    }
                case UEMODEL_TYPE.SKIN:
                    {
                        comp = new UEModelSkin();
                        break;
                    }
                case UEMODEL_TYPE.ATTACH:
                    {
                        comp = new UEModelAttach();
                        break;
                    }
                case UEMODEL_TYPE.ANIMATION:
                    {
                        comp = new UEModelAnimation();
                        break;
                    }
                case UEMODEL_TYPE.DYNCOV:
                    {
                        comp = new UEModelDynCov();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return comp;
        }

    }
}//namespace
