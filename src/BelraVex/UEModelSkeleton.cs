/*
 * Skeleton part of a model: after the base class instantiates the prefab, it makes sure the object
 * has a legacy Animation component that does not play on its own and always animates, hides the
 * object, and sends the entity its loaded message. It keeps a list of UEModelMixBoneData, and the
 * first entry supplies the upper and lower bone names that SetAnimMixTransform adds as mixing
 * transforms on an AnimationState. It can also add a SkinnedMeshRenderer with shadows off to its
 * own object, and RemoveSkinRenderer takes it down again together with its materials. Serialized
 * data appends the mix-data count and each entry after the base name and user id.
 */
namespace BelraVex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [UEModelTypeName(UEMODEL_TYPE.SKELETON)]
    [UEDisplayName("模型骨骼")]
    public class UEModelSkeleton : UEModelComponent
    {
        /// <summary>
        /// Cache that the Animation getter fills from CompObject.animation.
        /// </summary>
        internal Animation innerAnimation;

        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEModelMixBoneData> MixBoneData
        {
            get { return mMixData; }
            set { mMixData = value; }
        }
        /// <summary>
        /// Starts with one empty entry from the constructor; Load and CloneData replace the whole
        /// list.
        /// </summary>
        protected List<UEModelMixBoneData> mMixData = new List<UEModelMixBoneData>();
        protected string mMixBoneName = string.Empty;

        internal SkinnedMeshRenderer SkeletonRender
        {
            get;
            set;
        }

        internal Animation Animation
        {
            get
            {
                // Once cached, the component is returned without looking at CompObject again.
                if (null != innerAnimation)
                {
                    return innerAnimation;
                }

                if (null == CompObject)
                {
                    return null;
                }

                // CompObject.animation can be null, in which case nothing is cached and the lookup
                // repeats on the next get.
                innerAnimation = CompObject.animation;
                return innerAnimation;
            }
        }

        public UEModelSkeleton()
            : base(UEMODEL_TYPE.SKELETON)
        {
            mMixData.Add(new UEModelMixBoneData());
        }

        public bool IsObjectExist()
        {
            return (null != CompObject);
        }

        internal Transform[] GetSkeletonTransform()
        {
            if (null == mCompObj)
            {
                return null;
            }

            // Passing true includes inactive transforms, and the root is included as well.
            return mCompObj.GetComponentsInChildren<Transform>(true);
        }

        public void ResetAnimation()
        {
            if (null != CompObject && null != Animation)
            {
                Animation.enabled = false;
                Animation.enabled = true;
            }
        }

        public Animation GetSkeletonAnimation()
        {
            if (null != CompObject)
            {
                return Animation;
            }
            return null;
        }

        public string[] GetUpMixBoneList()
        {
            // Only the first mix entry is consulted. With no entries an empty array is returned,
            // whereas GetMixBoneLstByType returns null in that case.
            if (mMixData.Count == 0)
            {
                return new string[0];
            }
            return mMixData[0].UpBoneList;
        }

        public string[] GetDownMixBoneList()
        {
            if (mMixData.Count == 0)
            {
                return new string[0];
            }
            return mMixData[0].DownBoneList;
        }

        public string[] GetMixBoneLstByType(UEActionMixType type)
        {
            if (mMixData.Count == 0)
            {
                return null;
            }
            // Any type other than UpMix or DownMix yields null.
            if (type == UEActionMixType.UpMix)
            {
                return mMixData[0].UpBoneList;
            }
            else if (type == UEActionMixType.DownMix)
            {
                return mMixData[0].DownBoneList;
            }
            return null;
        }

        internal void SetAnimMixTransform(AnimationState state, UEActionMixType type)
        {
            if (null == state)
            {
                return;
            }
            string[] names = GetMixBoneLstByType(type);
            if (names == null)
            {
                return;
            }
            // Each name is resolved through the owning model's skeleton lookup, and names it
            // cannot find are skipped. Passing false for recursive adds only that bone, not its
            // children. Example: names Spine and Head add exactly those two transforms.
            for (int i = 0; i < names.Length; ++i)
            {
                Transform transform = GetModelTransformByName(names[i]);
                if (null != transform)
                {
                    state.AddMixingTransform(transform, false);
                }
            }
        }

        internal void SetSkinRenderer()
        {
            // Added at most once, onto the skeleton object itself, with both shadow casting and
            // shadow receiving off.
            if (null == SkeletonRender && null != CompObject)
            {
                SkeletonRender = CompObject.AddComponent<SkinnedMeshRenderer>();
                SkeletonRender.castShadows = false;
                SkeletonRender.receiveShadows = false;
            }
        }

        internal void RemoveSkinRenderer()
        {
            if (null != SkeletonRender)
            {
                // The mesh and bones are cleared first. Each non-null shared material is destroyed
                // along with the renderer, not merely detached.
                SkeletonRender.sharedMesh = null;
                SkeletonRender.bones = null;
                int len = SkeletonRender.sharedMaterials.Length;
                for (int i = 0; i < len; ++i)
                {
                    if (null != SkeletonRender.sharedMaterials[i])
                    {
                        GameObject.Destroy(SkeletonRender.sharedMaterials[i]);
                    }
                }
                GameObject.Destroy(SkeletonRender);
                SkeletonRender = null;
            }
        }

        /// <summary>
        /// 设置是否可见
        /// </summary>
        /// <param name="bv"></param>
        public override void SetVisible(bool bv)
        {
            if (null != mCompObj)
            {
                // Visibility is the active state of the whole skeleton object, children included.
                mCompObj.SetActive(bv);
            }
        }

        internal override List<Renderer> GetActiveRenderer()
        {
            if (null == SkeletonRender)
            {
                return new List<Renderer>();
            }
            // Only the added skinned renderer is reported; other renderers under the object are
            // not included.
            return new List<Renderer> { SkeletonRender };
        }

        internal override bool LoadModelPart(System.Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            // Registers the callback, then starts the prefab request through the base Load.
            base.LoadModelPart(OnLoaded, name);
            return this.Load();
        }

        internal override bool CloneData(UEModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            // The list is emptied before the type check, so a source of another type leaves no mix
            // data and returns false after the base fields were copied.
            this.MixBoneData.Clear();
            UEModelSkeleton skl = comp as UEModelSkeleton;
            if (skl == null)
            {
                return false;
            }

            for (int i = 0; i < skl.MixBoneData.Count; ++i)
            {
                UEModelMixBoneData data = new UEModelMixBoneData();
                // Each source entry is copied into a new object; Clone reads both of the entry's
                // lists, which must be non-null.
                if (data.Clone(skl.MixBoneData[i]))
                {
                    this.MixBoneData.Add(data);
                }
            }
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            if (!base.Load(fs, version))
            {
                return false;
            }
            // Replaces the default entry from the constructor. A count of zero leaves the list
            // empty, so the mix lookups then return an empty array or null.
            MixBoneData.Clear();
            int cnt = fs.Reader.ReadInt32();
            for (int i = 0; i < cnt; ++i)
            {
                UEModelMixBoneData md = new UEModelMixBoneData();
                md.Load(fs, version);
                MixBoneData.Add(md);
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            // Written in the same order the binary Load reads it.
            int cnt = MixBoneData.Count;
            fs.Writer.Write(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                MixBoneData[i].Save(fs);
            }
            return true;
        }

        protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
        {
            // The base returns true both for a new instance and for reuse of an existing instance
            // with the same name, so both paths reach this setup.
            if (base.OnLoadModelAsset(name, obj))
            {
                if (null == mCompObj)
                {
                    return false;
                }
                if (null == Animation)
                {
                    // A new Animation component does not auto-play, and AlwaysAnimate keeps it
                    // animating while it is off screen.
                    Animation anim = mCompObj.AddComponent<Animation>();
                    anim.playAutomatically = false;
                    anim.cullingType = AnimationCullingType.AlwaysAnimate;
                }
                else
                {
                    Animation.cullingType = AnimationCullingType.AlwaysAnimate;
                }
                //先设置隐藏，创建形象后显示
                mCompObj.SetActive(false);
            }
            // Runs after a successful base load and after a failed one alike, so the entity is
            // told either way; only a successful base call that leaves no object returns early.
            // The method returns true even when the base load failed.
            if (UEModel.Entity != null)
            {
                UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty);
            }

            return true;
        }
    }
}
