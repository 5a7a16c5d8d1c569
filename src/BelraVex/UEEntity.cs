/*
 * Engine-side object that owns at most one GameObject and caches its pose, scale, layer,
 * visibility and parent, so these can be set before the GameObject exists. Load asks
 * BelraVexRoot.ResMgrImp for the asset at PathName. Its callback instantiates the asset, or a
 * blank named object when nothing usable arrives, then SetGameObjectState copies the cached state
 * on, marks the entity OK and reports through SendModelLoaded. Update and LateUpdate drive the
 * attached components, the UEMaterialMan and the bound effects until Destroy unregisters any
 * pending load and releases everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 资源状态
    /// </summary>
    public enum ResStatus
    {
        NONE = 0,       // 未加载
        LOADING = 1,    // 加载中
        OK = 2,         // 加载完成
        FAILED = 3,     // 加载失败
    }

    /// <summary>
    /// Entity的加载方式: NONE/NO_WAITING只是登记, 场景下一帧再真正加载
    /// </summary>
    public enum UEENTITY_LOAD_TYPE
    {
        NONE = 0,
        NO_WAITING = 1,
        LOADING = 2,
        LOADING_NO_WAITING = 3,
    }

    // What UEPlayer.RayTrace reports it hit: USERPLAYER is the trace's UETraceRt.EntityTag.Player
    public enum ENTITY_TYPE
    {
        NORMAL = 0,
        USERPLAYER = 4,
    }

    /// <summary>
    /// 引擎中的物体: 持有GameObject、位置朝向缩放、部件和材质效果
    /// </summary>
    public class UEEntity
    {
        /// <summary>
        /// Shared counter; the pre-increment makes GUIDs start at 1.
        /// </summary>
        private static long sEntityGUID = 0;

        public UEEntity()
        {
            GUID = ++sEntityGUID;
            // ID starts equal to GUID but, unlike GUID, can be reassigned later.
            ID = GUID;
            Priority = LOADPRIORITY.NORMAL;
            StayType = ASSET_STAY_TYPE.USE_LIFE;
            AsyncType = LOAD_ASYNC.ASYNC;
            LoadType = UEENTITY_LOAD_TYPE.NONE;
            ResStatus = ResStatus.NONE;
            MaterialMan = new UEMaterialMan(this);
        }

        public UEEntity(string name)
            : this()
        {
            PathName = name;
        }

        #region attribute
        public long ID { get; set; }
        public long GUID { get; private set; }
        public string PathName { get; set; }
        public LOADPRIORITY Priority { get; set; }
        public ASSET_STAY_TYPE StayType { get; set; }
        public LOAD_ASYNC AsyncType { get; set; }
        public UEENTITY_LOAD_TYPE LoadType { get; set; }
        public ResStatus ResStatus { get; protected set; }
        public UEScene Scene { get; set; }
        public UEMaterialMan MaterialMan { get; private set; }
        public bool UpdateHeadName { get; set; }

        // 加载回调, 每个部件加载完成和Entity自己加载完成都会调用
        public Action<UEEntityMessageParam> OnLoadResource;

        /// <summary>
        /// Setting this swaps the object without applying the cached state or changing ResStatus.
        /// </summary>
        public GameObject GameObject
        {
            get { return mGameObject; }
            set { mGameObject = value; }
        }

        public Transform transform
        {
            get { return mGameObject != null ? mGameObject.transform : null; }
        }

        public int Layer
        {
            get { return mLayer; }
            // Before the GameObject exists, the layer is only stored; SetGameObjectState applies
            // it after load.
            set
            {
                mLayer = value;
                if (mGameObject != null)
                {
                    SetRenderLayer(mLayer);
                }
            }
        }

        public Transform Parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public Vector3 Position
        {
            get
            {
                // The getter refreshes the cache from the transform, so the cache follows moves
                // made directly on the GameObject.
                if (mGameObject != null)
                {
                    mPosition = mGameObject.transform.position;
                }
                return mPosition;
            }
            set
            {
                mPosition = value;
                if (mGameObject != null)
                {
                    mGameObject.transform.position = value;
                }
            }
        }

        // the position under the entity's parent (a view port's node)
        public Vector3 LocalPosition
        {
            // Before load, a local value is kept in mPosition, so SetGameObjectState later applies
            // it as a world position.
            get
            {
                return mGameObject != null ? mGameObject.transform.localPosition : mPosition;
            }
            set
            {
                if (mGameObject != null)
                {
                    mGameObject.transform.localPosition = value;
                    // After a local move, the world-position cache is refreshed from the
                    // transform.
                    mPosition = mGameObject.transform.position;
                }
                else
                {
                    mPosition = value;
                }
            }
        }

        public Quaternion Rotation
        {
            get
            {
                if (mGameObject != null)
                {
                    mRotation = mGameObject.transform.rotation;
                }
                return mRotation;
            }
            set
            {
                mRotation = value;
                if (mGameObject != null)
                {
                    mGameObject.transform.rotation = value;
                }
            }
        }

        public Vector3 Scale
        {
            // Read from the cache only; the setter goes through SetScale, so the bounding box is
            // rebuilt.
            get { return mScale; }
            set { SetScale(value); }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { SetVisible(value); }
        }
        #endregion

        #region components
        public T AddComponent<T>() where T : UEEntityComponent, new()
        {
            // There is no duplicate check: the same type can be attached twice, and GetComponent
            // then returns the one added first.
            T comp = new T();
            comp.Entity = this;
            mComponents.Add(comp);
            return comp;
        }

        public T GetComponent<T>() where T : UEEntityComponent
        {
            for (int i = 0; i < mComponents.Count; ++i)
            {
                // The as cast also matches subclasses of T.
                T comp = mComponents[i] as T;
                if (comp != null)
                {
                    return comp;
                }
            }
            return null;
        }

        public T GetUnityComponent<T>() where T : Component
        {
            if (mGameObject == null)
            {
                return null;
            }
            return mGameObject.GetComponent<T>();
        }
        #endregion

        #region load
        public bool IsLoaded()
        {
            return ResStatus == ResStatus.OK;
        }

        /// <summary>
        /// 加载PathName指向的资源, 加载完成后实例化成GameObject
        /// </summary>
        public virtual bool Load()
        {
            // An empty PathName fails at once, and a load already in flight returns true without a
            // second request; any other status, OK included, starts a new request.
            if (string.IsNullOrEmpty(PathName))
            {
                ResStatus = ResStatus.FAILED;
                return false;
            }
            if (ResStatus == ResStatus.LOADING)
            {
                return true;
            }
            ResStatus = ResStatus.LOADING;
            // The remembered name lets OnLoadAsset drop callbacks for an older PathName and lets
            // Destroy unregister the callback.
            mLoadingName = PathName;
            return BelraVexRoot.ResMgrImp.GetAsset(PathName, OnLoadAsset, Priority, StayType, AsyncType);
        }

        private void OnLoadAsset(string name, object obj)
        {
            // ReleaseAsset runs before the staleness check, so it happens for ignored callbacks
            // too.
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
            // 过期的回调不处理
            if (mDestroyed || name != mLoadingName)
            {
                return;
            }
            UnityEngine.Object res = obj as UnityEngine.Object;
            if (res == null)
            {
                UELogMan.LogError("entity load error: " + name, LoggerFile.LF_DEFAULT);
            }
            else
            {
                // The as cast yields null when the asset is not a GameObject, and that also leads
                // to the blank object below, so a failed load still ends with a placeholder that
                // SetGameObjectState reports as loaded.
                mGameObject = UnityEngine.Object.Instantiate(res) as GameObject;
            }
            if (mGameObject == null)
            {
                mGameObject = CreateBlankObject();
            }
            // Strips the suffix Unity adds to instantiated copies, so the name matches the asset.
            mGameObject.name = mGameObject.name.Replace("(Clone)", string.Empty);
            // Subclasses can refuse the object here, which marks the entity FAILED and skips the
            // steps below; the base check always passes because a GameObject was ensured above.
            if (!OnLoadRes(name))
            {
                ResStatus = ResStatus.FAILED;
                return;
            }
            // The order is parenting first, then the auto-destroy hook, then the cached state and
            // the load report.
            OnLoadSetParent();
            SetAutoDestory();
            SetGameObjectState();
        }

        protected virtual bool OnLoadRes(string name)
        {
            return mGameObject != null;
        }

        protected virtual void OnLoadSetParent()
        {
            SetParent(mParent);
        }

        /// <summary>
        /// Empty hook that runs after parenting on load.
        /// </summary>
        protected virtual void SetAutoDestory()
        {
        }

        protected virtual void OnDestroyEffect()
        {
            Destroy();
        }

        /// <summary>
        /// 资源没有时的空物体(缺少的美术资源为空的占位)
        /// </summary>
        private GameObject CreateBlankObject()
        {
            // Named after the file part of PathName, so the placeholder can be told apart in the
            // hierarchy.
            return new GameObject(BelraVexFileUtil.GetFileNameByPathName(PathName));
        }

        /// <summary>
        /// GameObject就绪后应用保存的状态, 并通知Entity加载完成
        /// 模型没有物体时用空物体, 这时由模型自己发加载完成的消息
        /// </summary>
        public void SetGameObjectState()
        {
            // The blank flag is taken before the placeholder is created.
            bool blank = (mGameObject == null);
            if (blank)
            {
                mGameObject = CreateBlankObject();
            }
            // A null parent leaves the current parent unchanged.
            if (mParent != null)
            {
                mGameObject.transform.parent = mParent;
            }
            mGameObject.transform.position = mPosition;
            mGameObject.transform.rotation = mRotation;
            mGameObject.transform.localScale = mScale;
            SetRenderLayer(mLayer);
            mGameObject.SetActive(mVisible);
            // ResStatus becomes OK before the bounding box update and the callbacks, so callbacks
            // already see IsLoaded() as true.
            ResStatus = ResStatus.OK;
            UpdateModelAABB();
            if (!blank)
            {
                SendModelLoaded(UEMODEL_TYPE.ENTITY, PathName, OnLoadResource, string.Empty, true);
            }
        }

        /// <summary>
        /// 通知部件或Entity的加载结果: 先调传入的回调, 再调Entity的OnLoadResource(传入的就是它时只调一次)
        /// </summary>
        public void SendModelLoaded(UEMODEL_TYPE type, string path, Action<UEEntityMessageParam> callback, string hanger, bool success = true)
        {
            // Only an ENTITY message is marked IsAllLoaded; messages for parts are not.
            UEEntityMessageParam param = new UEEntityMessageParam(type);
            param.Path = path;
            param.HangerName = hanger;
            param.IsAllLoaded = (type == UEMODEL_TYPE.ENTITY);
            param.LoadSuccess = success;
            if (callback != null)
            {
                callback(param);
            }
            // Delegate equality decides the dedup: a part load with its own callback calls twice,
            // first its callback and then OnLoadResource, while passing OnLoadResource itself
            // calls once.
            if (OnLoadResource != null && callback != OnLoadResource)
            {
                OnLoadResource(param);
            }
        }
        #endregion

        #region update
        public void Update()
        {
            if (mDestroyed)
            {
                return;
            }
            // Each frame runs components first, then material changes, then removes effects whose
            // load failed.
            for (int i = 0; i < mComponents.Count; ++i)
            {
                mComponents[i].Update();
            }
            MaterialMan.Update();
            RemoveOverEffects();
        }

        public virtual void LateUpdate()
        {
            for (int i = 0; i < mComponents.Count; ++i)
            {
                // Components of type UEModel, subclasses included, are left out here even though
                // Update runs them.
                if (!(mComponents[i] is UEModel))
                {
                    mComponents[i].LateUpdate();
                }
            }
        }

        public void Destroy()
        {
            // mDestroyed stays true for good, so a second Destroy, any later Update and any late
            // OnLoadAsset do nothing.
            if (mDestroyed)
            {
                return;
            }
            mDestroyed = true;
            if (!string.IsNullOrEmpty(mLoadingName))
            {
                // Unregisters the pending load callback so it cannot arrive for a destroyed
                // entity.
                BelraVexRoot.ResMgrImp.ReleaseAssetCallback(mLoadingName, OnLoadAsset);
            }
            foreach (KeyValuePair<long, UEEffect> kv in mEffects)
            {
                kv.Value.Destroy();
            }
            mEffects.Clear();
            for (int i = 0; i < mComponents.Count; ++i)
            {
                mComponents[i].OnDestroy();
            }
            mComponents.Clear();
            MaterialMan.StopAll();
            if (mGameObject != null)
            {
                UnityEngine.Object.Destroy(mGameObject);
                mGameObject = null;
            }
            // Status and load type go back to NONE, and the load callback is cleared.
            ResStatus = ResStatus.NONE;
            LoadType = UEENTITY_LOAD_TYPE.NONE;
            OnLoadResource = null;
        }
        #endregion

        #region transform
        public virtual Transform GetTransform(string name)
        {
            if (mGameObject == null)
            {
                return null;
            }
            // An empty name means the root transform.
            if (string.IsNullOrEmpty(name))
            {
                return mGameObject.transform;
            }
            return FindChild(mGameObject.transform, name);
        }

        /// <summary>
        /// Depth-first search that checks the node itself first and returns the first match in
        /// child order; for example, a root Body whose child Hand holds Weapon finds Weapon through
        /// Hand before visiting Body's later children.
        /// </summary>
        private static Transform FindChild(Transform parent, string name)
        {
            if (parent.name == name)
            {
                return parent;
            }
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform tf = FindChild(parent.GetChild(i), name);
                if (tf != null)
                {
                    return tf;
                }
            }
            return null;
        }

        /// <summary>
        /// 挂到parent下时放在parent的位置和朝向上, 随它移动(玩家的模型, 坐骑)
        /// </summary>
        protected virtual void SetParent(Transform parent)
        {
            mParent = parent;
            if (mGameObject != null)
            {
                mGameObject.transform.parent = parent;
                // mPosition and mRotation are not changed, so clearing the parent puts the object
                // back on the cached pose.
                mGameObject.transform.position = parent != null ? parent.position : mPosition;
                mGameObject.transform.rotation = parent != null ? parent.rotation : mRotation;
            }
        }

        protected virtual void SetScale(Vector3 scale)
        {
            mScale = scale;
            if (mGameObject != null)
            {
                mGameObject.transform.localScale = scale;
            }
            // The box is rebuilt even before load, because it depends only on the scale.
            UpdateModelAABB();
        }

        internal virtual Vector3 GetEntityScale()
        {
            // Scale used for the default bounding box; subclasses can report a different one.
            return mScale;
        }

        public void SetVisible(bool visible)
        {
            mVisible = visible;
            if (mGameObject != null)
            {
                mGameObject.SetActive(visible);
            }
        }

        public virtual void SetRenderLayer(int layer, string excepthang = "")
        {
            mLayer = layer;
            if (mGameObject == null)
            {
                return;
            }
            // Passing true includes inactive children.
            Transform[] tfs = mGameObject.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < tfs.Length; ++i)
            {
                // Only the transform with exactly that name is skipped; its children still get the
                // layer.
                if (!string.IsNullOrEmpty(excepthang) && tfs[i].name == excepthang)
                {
                    continue;
                }
                tfs[i].gameObject.layer = layer;
            }
        }

        internal virtual List<Renderer> GetActiveRenderer()
        {
            List<Renderer> list = new List<Renderer>();
            if (mGameObject != null)
            {
                // Passing false leaves out renderers on inactive objects; before load the list is
                // empty, and a new list is built on each call.
                list.AddRange(mGameObject.GetComponentsInChildren<Renderer>(false));
            }
            return list;
        }
        #endregion

        #region aabb
        /// <summary>
        /// 没有渲染包围盒时, 用一个0.5半径、高2的盒子立在脚下
        /// </summary>
        protected virtual void UpdateModelAABB()
        {
            // Example: a scale of (2, 1, 2) gives extents (1, 1, 1) and center (0, 1, 0), a box
            // from the entity origin up to height 2.
            Vector3 scale = GetEntityScale();
            mAABB.Extents = new Vector3(0.5f * scale.x, 1.0f * scale.y, 0.5f * scale.z);
            mAABB.Center = new Vector3(0, mAABB.Extents.y, 0);
            SetAABB();
        }

        public void SetAABB()
        {
            // Run after changing mAABB's center or extents, as UpdateModelAABB does; it also runs
            // the debug box hook.
            mAABB.CompleteMinsMaxs();
            UpdateDebugAABB();
        }

        protected virtual void UpdateDebugAABB()
        {
        }

        /// <summary>
        /// 包围盒中心以Entity位置为原点
        /// </summary>
        public AABB GetAABBInWorld()
        {
            AABB aabb = new AABB();
            // Translation only: rotation is ignored, and scale is already in the extents. Example:
            // Position (10, 0, 5) with a local center of (0, 1, 0) gives a world center of (10, 1,
            // 5).
            aabb.Center = Position + mAABB.Center;
            aabb.Extents = mAABB.Extents;
            aabb.CompleteMinsMaxs();
            return aabb;
        }
        #endregion

        #region material and effect
        public void StopAllMaterialChanges()
        {
            MaterialMan.StopAll();
        }

        /// <summary>
        /// 在挂点上加一个特效, 返回特效id, RemoveEffect用
        /// </summary>
        public long AddEffect(EffectParam param)
        {
            if (param == null || string.IsNullOrEmpty(param.Name))
            {
                // 0 is returned for a missing param or name.
                return 0;
            }
            UEEffect effect = new UEEffect(param.Name);
            effect.EffectLv = param.EffectLv;
            effect.StayType = param.StayType;
            effect.FollowBindPoint = param.FollowBindPoint;
            Transform bind = GetTransform(param.BindPoint);
            // The param offset is used only without a bind point; with one, the effect sits at the
            // bind transform and is parented to it. An unknown bind name leaves Parent null.
            effect.Position = bind != null ? bind.position : Position + param.Position;
            effect.Rotation = param.Rotation;
            effect.Parent = bind;
            effect.Scene = Scene;
            effect.Load();
            long id = effect.AddUseMask();
            // Dictionary.Add throws if AddUseMask ever returns an id already held.
            mEffects.Add(id, effect);
            return id;
        }

        public void RemoveEffect(long id)
        {
            UEEffect effect = null;
            // Unknown ids are ignored.
            if (mEffects.TryGetValue(id, out effect))
            {
                effect.Destroy();
                mEffects.Remove(id);
            }
        }

        private void RemoveOverEffects()
        {
            if (mEffects.Count == 0)
            {
                return;
            }
            // Keys are gathered first, because removing from mEffects inside the foreach would
            // throw; the list is created only when some effect has failed.
            List<long> over = null;
            foreach (KeyValuePair<long, UEEffect> kv in mEffects)
            {
                if (kv.Value.ResStatus == ResStatus.FAILED)
                {
                    if (over == null)
                    {
                        over = new List<long>();
                    }
                    over.Add(kv.Key);
                }
            }
            if (over != null)
            {
                for (int i = 0; i < over.Count; ++i)
                {
                    RemoveEffect(over[i]);
                }
            }
        }
        #endregion

        #region member
        protected GameObject mGameObject;
        protected Transform mParent;
        protected Vector3 mPosition = Vector3.zero;
        protected Quaternion mRotation = Quaternion.identity;
        protected Vector3 mScale = Vector3.one;
        protected bool mVisible = true;
        protected internal bool mRendererVisible = true;
        protected int mLayer = 0;
        /// <summary>
        /// Box relative to the entity position; see GetAABBInWorld.
        /// </summary>
        protected internal AABB mAABB = new AABB();
        protected bool mDestroyed = false;
        /// <summary>
        /// Name of the latest load request.
        /// </summary>
        private string mLoadingName;
        private List<UEEntityComponent> mComponents = new List<UEEntityComponent>();
        /// <summary>
        /// Effects added through AddEffect, keyed by the id it returned.
        /// </summary>
        private Dictionary<long, UEEffect> mEffects = new Dictionary<long, UEEffect>();
        #endregion
    }
}
