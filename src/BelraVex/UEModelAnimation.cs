/*
 * Holds a model's animation table as a list of clip entries, and turns an entry into runtime
 * animation data the first time it is looked up, caching the result by clip name. The clip list is
 * the state that is saved and edited. The dictionary is only derived from it, so every path that
 * replaces or reloads the list (the ClipData setter, CloneData, Load, Destroy) also clears the
 * cache. Loading this part needs no asset: LoadModelPart marks it loaded at once and reports to
 * the owning entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型的动画表
    /// </summary>
    [UEModelTypeName(UEMODEL_TYPE.ANIMATION)]
    [UEDisplayName("模型动画")]
    public class UEModelAnimation : UEModelComponent
    {
        public UEModelAnimation()
            : base(UEMODEL_TYPE.ANIMATION)
        {
        }

        [UEEditorField(UEEditorFieldTypes.HasChildren)]
        public List<UEModelAnimationClipData> ClipData
        {
            get { return mClipData; }
            // Cached entries were built from the old list's items, so replacing the list drops
            // them and later lookups rebuild from the new list.
            set { mClipData = value; mDicAnimData.Clear(); }
        }

        /// <summary>
        /// Checks the cache first, then scans the list for the first entry whose AnimDataClipName
        /// matches, converting and caching it so later calls return the same object. With duplicate
        /// clip names only the first entry is ever used. Misses are not cached, so an unknown name
        /// rescans the list on every call.
        /// </summary>
        public UEModelAnimationData GetAnimDataByClipName(string clipname)
        {
            if (string.IsNullOrEmpty(clipname))
            {
                return null;
            }
            UEModelAnimationData data = null;
            if (mDicAnimData.TryGetValue(clipname, out data))
            {
                return data;
            }
            for (int i = 0; i < mClipData.Count; ++i)
            {
                if (mClipData[i].AnimDataClipName == clipname)
                {
                    data = new UEModelAnimationData(mClipData[i]);
                    mDicAnimData.Add(clipname, data);
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// 不在表中的动画为None
        /// </summary>
        public UEAnimationLayer GetAnimLayerByName(string clipname)
        {
            UEModelAnimationData data = GetAnimDataByClipName(clipname);
            if (data == null)
            {
                return UEAnimationLayer.None;
            }
            return data.Layer;
        }

        // 动画表是数据, 没有要加载的物体
        internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);
            mResOK = true;
            // The state is set even when there is no model or entity to notify; IsLoaded reads
            // mResOK, so the table counts as ready immediately.
            State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
            if (UEModel != null && UEModel.Entity != null)
            {
                // The entity is notified synchronously inside this call, with an empty hanger
                // name.
                UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty);
            }
            return true;
        }

        public override bool IsLoaded()
        {
            return mResOK;
        }

        internal override void Destroy(bool delobj = true)
        {
            base.Destroy(delobj);
            mDicAnimData.Clear();
        }

        internal override bool CloneData(UEModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            UEModelAnimation anim = comp as UEModelAnimation;
            if (anim == null)
            {
                return false;
            }
            // Clearing first makes cloning replace rather than append, and each clip is copied
            // into a new object so the two tables never share entries.
            mClipData.Clear();
            mDicAnimData.Clear();
            for (int i = 0; i < anim.ClipData.Count; ++i)
            {
                UEModelAnimationClipData clip = new UEModelAnimationClipData();
                clip.CloneData(anim.ClipData[i]);
                mClipData.Add(clip);
            }
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            mClipData.Clear();
            mDicAnimData.Clear();
            // The count read here is the 32-bit value Save writes first; a zero or negative count
            // leaves the table empty.
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                UEModelAnimationClipData clip = new UEModelAnimationClipData();
                // On a failed clip read this returns false at once, keeping the clips already
                // read.
                if (!clip.Load(fs, version))
                {
                    return false;
                }
                mClipData.Add(clip);
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            // The count goes before the entries because Load needs it to know how many clips to
            // read.
            fs.Writer.Write(mClipData.Count);
            for (int i = 0; i < mClipData.Count; ++i)
            {
                mClipData[i].Save(fs);
            }
            return true;
        }

        private List<UEModelAnimationClipData> mClipData = new List<UEModelAnimationClipData>();
        private Dictionary<string, UEModelAnimationData> mDicAnimData = new Dictionary<string, UEModelAnimationData>();
    }
}
