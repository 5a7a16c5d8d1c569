/*
 * UEEffect is an entity for a pooled visual effect. It is loaded, shown with Begin, and hidden and
 * re-parented with Reset; when its effect setting signals destruction, it is either returned to
 * the effect manager's cache or just hidden. A static counter gives each use a rising mask value
 * that goes back to the cache with the effect. Positioning depends on FollowBindPoint: when set,
 * parenting follows the base entity, and otherwise the effect keeps its own stored position,
 * rotation and scale after being attached.
 */
using UnityEngine;

namespace BelraVex
{
    // UE3的特效
    public class UEEffect : UEEntity
    {
        /// <summary>
        /// Shared by all effects. AddUseMask pre-increments it, so the first mask issued is 1 and
        /// each later call returns the next value.
        /// </summary>
        private static long mEffectUseMask = 0;

        private UEEffectSetting _Setting = null;
        private bool mOriAutoDestroy = false;

        private Vector3 mOriScale = Vector3.one;
        private LineRenderer[] mCachedLR = null;

        public UEEffect(string name)
            :
            base(name)
        {
            // Both constructors put the effect on layer 9, and Reset sets it again when line
            // renderers are cached.
            Layer = 9;       
        }

        public UEEffect()
        {
            Layer = 9;
        }

        public EffectLV EffectLv { get; set; }

        public long UseMask { get; set; }

        public bool FollowBindPoint { get; set; }


        /// <summary>
        /// Set through SetReleaseState and cleared by Reset; OnDestroyEffect uses it to decide
        /// whether the effect goes back to the cache.
        /// </summary>
        public bool CanRelease { get; private set; }

        public UEEffectSetting EffectSetting
        {
            get
            {
                return _Setting;
            }
            private set
            {
                _Setting = value;
            }
        }

        internal void SetReleaseState(bool canrelease)
        {
            CanRelease = canrelease;
        }

        internal void SetStayType(ASSET_STAY_TYPE staytype)
        {
            // Only GAME_LIFE is accepted, and any other stay type leaves the current one
            // unchanged.
            if (staytype == ASSET_STAY_TYPE.GAME_LIFE)
            {
                StayType = staytype;
            }
        }

        internal long AddUseMask()
        {
            UseMask = ++mEffectUseMask;
            return UseMask;
        }

        public void Begin()
        {
            // Begin restores the scale captured when the resource loaded, makes the effect and its
            // renderers visible, and initialises the setting again with the current EffectLv.
            Scale = mOriScale;
            SetVisible(true);
            mRendererVisible = true;
            if (null != _Setting)
            {
                _Setting.Init(EffectLv);
            }
        }

        public void Reset(Transform parent)
        {
            // Reset hides the effect, blocks release until SetReleaseState allows it, and
            // re-parents it. Cached line renderers lose their vertices, so no old line shows on
            // the next use.
            mRendererVisible = false;
            SetVisible(false);
            CanRelease = false;
            Parent = parent;

            if (mCachedLR != null)
            {
                for (int i = 0; i < mCachedLR.Length; ++i)
                {
                    if (mCachedLR[i] != null)
                    {
                        mCachedLR[i].SetVertexCount(0);
                    }
                }

                Layer = 9;
            }
        }

        public void InitSetting()
        {
            if (null != _Setting)
            {
                _Setting.Init(EffectLv);
            }
        }

        protected override void UpdateDebugAABB()
        {
            // 特效暂时不更新对调试用的AABB包围盒
        }

        protected override void SetScale(Vector3 scale)
        {
            if (GameObject != null)
            {
                GameObject.transform.localScale = scale;
            }
            mScale = scale;
        }

        protected override void SetParent(Transform parent)
        {
            // Without FollowBindPoint a null parent is ignored, and the stored pose is applied
            // again after any attach.
            if (FollowBindPoint)
            {
                base.SetParent(parent);
            }
            else
            {
                if (parent != null)
                {
                    if (GameObject != null)
                    {
                        GameObject.transform.parent = parent;
                    }
                    mParent = parent;
                }

                Position = mPosition;
                Rotation = mRotation;
                Scale = mScale;
            }
            
        }

        public void SetEffectParentToEffectPool(Transform parent)
        {
            // A null pool parent only reapplies the stored pose. Before the GameObject exists the
            // parent is only remembered, and OnLoadSetParent applies it after loading.
            if (parent == null)
            {
                Position = mPosition;
                Rotation = mRotation;
            }
            else
            {
                if (GameObject == null)
                {
                    mParent = parent;
                }
                else
                {
                    // An effect that is inactive in the hierarchy is marked invisible before it
                    // moves under the pool.
                    if (!GameObject.activeInHierarchy)
                    {
                        Visible = false;
                    }
                    GameObject.transform.parent = parent;
                    Position = mPosition;
                    Rotation = mRotation;
                }
            }

        }

        protected override void OnLoadSetParent()
        {
            // Applies a parent deferred before loading; with none, the stored pose is applied in
            // place.
            if (mParent != null)
            {
                Parent = mParent;
            }
            else
            {
                Position = mPosition;
                Rotation = mRotation;
            }
        }

        protected override bool OnLoadRes(string name)
        {
           if(!base.OnLoadRes(name))
            {
                return false;
            }

           // The setting component is initialised with EffectLv as soon as the resource has
           // loaded.
           _Setting = GetUnityComponent<UEEffectSetting>();
            if (_Setting != null)
            {
                _Setting.Init(EffectLv);
            }

            if(mCachedLR == null && GameObject != null)
            {
                // Line renderers are collected once, including those on inactive children, so
                // Reset can clear them later.
                mCachedLR = GameObject.GetComponentsInChildren<LineRenderer>(true);
            }

            // The scale at load time becomes the scale that Begin restores on each reuse.
            mOriScale = mScale;
            return true;
        }

        protected override void SetAutoDestory()
        {
            UEEffectSetting setting = mGameObject.GetComponent<UEEffectSetting>();
            if(null != setting)
            {
                // The setting's destroy handler is pointed at OnDestroyEffect, so that method
                // decides between caching and hiding.
                setting.OnDestroyHandler = OnDestroyEffect;
            }

            return;
        }

        protected override void OnDestroyEffect()
        {
            if (CanRelease)
            {
                // Releasable effects go back to the effect manager's cache under their path name
                // and the mask from AddUseMask; all others are only hidden.
                BelraVexRoot.EffectMan.CacheEffect(PathName,UseMask);
            }
            else
            {
                SetVisible(false);
            }
        }

        protected override void UpdateModelAABB()
        {

        }
    }
}
