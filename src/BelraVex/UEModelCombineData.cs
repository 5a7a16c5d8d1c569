/*
 * Gathers one skin object's mesh, materials and bone names, then applies them to a skinned
 * renderer on the model's skeleton. Collect must run before SetSkinRender. Bones are stored only
 * by name and resolved against the skeleton when applied, so the skin's own bone transforms are
 * not kept.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 一个皮肤要合并到骨骼渲染器上的数据: 网格、材质和骨骼名
    /// </summary>
    public class UEModelCombineData
    {
        public UEModelSkin ModelSkin { get; private set; }

        /// <summary>
        /// 记下皮肤物体上的蒙皮渲染器
        /// </summary>
        public void Collect(UEModelSkin skin, GameObject obj)
        {
            // Clearing first makes a repeated Collect replace rather than append; ModelSkin is set
            // even when obj is null.
            Clear();
            ModelSkin = skin;
            if (obj == null)
            {
                return;
            }
            SkinnedMeshRenderer[] renders = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            for (int i = 0; i < renders.Length; ++i)
            {
                // Only the first renderer's mesh is kept, while materials and bone names from
                // every renderer are appended.
                if (mMesh == null)
                {
                    mMesh = renders[i].sharedMesh;
                }
                mMaterials.AddRange(renders[i].sharedMaterials);
                for (int j = 0; j < renders[i].bones.Length; ++j)
                {
                    if (renders[i].bones[j] != null)
                    {
                        mBoneNames.Add(renders[i].bones[j].name);
                    }
                }
            }
        }

        /// <summary>
        /// 网格和材质放到骨骼的渲染器上, 骨骼按名字换成骨架上的
        /// </summary>
        public void SetSkinRender(SkinnedMeshRenderer render)
        {
            if (render == null)
            {
                return;
            }
            // Without a prior Collect this sets a null mesh and an empty material array.
            render.sharedMesh = mMesh;
            render.sharedMaterials = mMaterials.ToArray();
            List<Transform> bones = new List<Transform>();
            UEModel model = ModelSkin != null ? ModelSkin.UEModel : null;
            for (int i = 0; i < mBoneNames.Count; ++i)
            {
                // Bones the skeleton lacks are skipped, and so is every bone when the skin has no
                // model.
                Transform tf = model != null ? model.GetSkeletonTransform(mBoneNames[i]) : null;
                if (tf != null)
                {
                    bones.Add(tf);
                }
            }
            render.bones = bones.ToArray();
        }

        /// <summary>
        /// 合并后只保留ModelSkin
        /// </summary>
        public void Clear()
        {
            mMesh = null;
            mMaterials.Clear();
            mBoneNames.Clear();
        }

        private Mesh mMesh;
        private List<Material> mMaterials = new List<Material>();
        private List<string> mBoneNames = new List<string>();
    }
}
