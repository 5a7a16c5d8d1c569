/*
 * Loads one skin part of a model. Once the asset arrives, its skinned renderers are recorded in
 * mModelData and the source object is hidden, so the mesh is meant to show through the skeleton's
 * renderer. SkinType names the body part as a SkinModelType enum name and is the only field this
 * type adds to the saved data. LoadModelPart can swap in a new asset name first, and
 * OnLoadModelAsset reports completion to the entity whether the asset loaded or failed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型部件的加载状态
    /// </summary>
    public enum MODEL_PART_LOAD_STATE
    {
        INIT = 0,
        LOADING_COMPONENT = 1,
        LOADING_SUCCED = 2,
        LOADING_FAILED = 3,
    }

    /// <summary>
    /// 皮肤部位; 皮肤按枚举名匹配
    /// </summary>
    public enum SkinModelType
    {
        All = 0,
    }

    /// <summary>
    /// 模型的皮肤: 加载后网格合并到骨骼的渲染器上
    /// </summary>
    [UEModelTypeName(UEMODEL_TYPE.SKIN)]
    [UEDisplayName("模型皮肤")]
    public class UEModelSkin : UEModelComponent
    {
        public UEModelSkin()
            : base(UEMODEL_TYPE.SKIN)
        {
            // The default is the string form of SkinModelType.All, so skin types are compared as
            // enum names, not numbers.
            SkinType = Enum.GetName(typeof(SkinModelType), SkinModelType.All);
        }

        [UEDisplayName("皮肤部位")]
        public string SkinType { get; set; }

        /// <summary>
        /// Returns the stored name field directly, the same string as Name.
        /// </summary>
        public string SkinPath
        {
            get { return mName; }
        }

        /// <summary>
        /// name不为空时换成这个皮肤
        /// </summary>
        internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);
            // A non-empty name replaces the saved skin before loading; an empty one reloads the
            // current skin.
            if (!string.IsNullOrEmpty(name))
            {
                Name = name;
            }
            return Load();
        }

        protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
        {
            bool ret = base.OnLoadModelAsset(name, obj);
            // 同一个物体再次加载时基类已经通知过
            if (ret && !mNeedCombine)
            {
                return true;
            }
            if (ret && mCompObj != null)
            {
                // Collect reads the renderers while the object still holds them; deactivating the
                // object afterwards stops the separate skin from rendering.
                mModelData.Collect(this, mCompObj);
                mCompObj.SetActive(false);
            }
            if (!ret)
            {
                // 失败也算加载完, 模型不会一直等它
                mResOK = true;
            }
            if (UEModel != null && UEModel.Entity != null)
            {
                // The notification goes out on both success and failure, with an empty hanger
                // name.
                UEModel.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty);
            }
            return ret;
        }

        public override bool IsLoaded()
        {
            return mResOK;
        }

        internal override List<Renderer> GetActiveRenderer()
        {
            List<Renderer> list = new List<Renderer>();
            // Because a loaded skin object is deactivated after collecting, this normally returns
            // an empty list once loading succeeds.
            if (mCompObj != null && mCompObj.activeSelf)
            {
                list.AddRange(mCompObj.GetComponentsInChildren<Renderer>(false));
            }
            return list;
        }

        internal override bool CloneData(UEModelComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            UEModelSkin skin = comp as UEModelSkin;
            if (skin == null)
            {
                return false;
            }
            // Only SkinType is copied here; collected mesh data is not.
            SkinType = skin.SkinType;
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            // Read after the base fields, matching the order Save writes.
            SkinType = EditSLBinary.LoadString(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveString(fs, SkinType);
            return true;
        }
    }
}
