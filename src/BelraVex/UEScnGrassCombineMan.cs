/*
 * Answers skill-affected events by swapping the grass in range for combined meshes whose material
 * "_power" value is animated up and then back down. OnEvent takes active grass within the event
 * radius and groups it by material. It merges each group into one mesh with its own material copy
 * inside a CombineGrassHolder, hides the source grass, and stores the holders under the event
 * parameter object. Update, run once per frame, raises each holder's power toward the event's
 * power for _showTime seconds and then lowers it. When the power reaches zero, Update destroys the
 * holder, shows the grass again and drops empty event entries. UnLoad destroys every holder
 * without showing the grass again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BelraVex
{
    public class UEScnGrassCombineMan
    {
        /// <summary>
        /// A struct, so Update works on a copy and must write changed fields back into its list.
        /// </summary>
        public struct CombineGrassHolder
        {
            public Mesh CombineMesh;
            public GameObject CombineGrassObj;
            public Material CombineMaterial;
            public List<UEScnGrass> CombineGrassList;

            public float StartTime;
            public bool IsIncrease;
            public float CurPow;

            public CombineGrassHolder(List<UEScnGrass> grassLst)
            {
                CombineGrassList = grassLst;
                CombineMesh = null;
                CombineGrassObj = null;
                CombineMaterial = null;
                StartTime = 0.0f;
                IsIncrease = false;
                CurPow = 0.0f;
            }

            /// <summary>
            /// Returns false when the mesh cannot be built or mat is null. On success, it copies
            /// mat so _power can be set for each holder without touching the shared grass material,
            /// and it starts the rising phase at the current time.
            /// </summary>
            public bool Create(Material mat )
            {
                CombineMesh = UEScnGrassCombineMan.CombineGrassMesh(CombineGrassList);
                if (null == CombineMesh || null == mat)
                    return false;

                CombineGrassObj = UEGameObjectUtil.NewGameObject();
                CombineGrassObj.name = "CombineGrass";
                MeshFilter meshFilter = CombineGrassObj.AddComponent<MeshFilter>();
                meshFilter.mesh = CombineMesh;
                MeshRenderer meshRenderer = CombineGrassObj.AddComponent<MeshRenderer>();
                meshRenderer.castShadows = false;
                meshRenderer.receiveShadows = false;
                CombineMaterial = new Material(mat);
                meshRenderer.sharedMaterial = CombineMaterial;

                StartTime = Time.time;
                IsIncrease = true;
                return true;
            }

            /// <summary>
            /// Destroys whichever of the material, mesh and object were created; the grass list is
            /// left alone.
            /// </summary>
            public void Destroy()
            {
                if (null != CombineMaterial)
                    UEGameObjectUtil.Destroy(CombineMaterial, false);
                if (null != CombineMesh)
                    UEGameObjectUtil.Destroy( CombineMesh, false );
                if (null != CombineGrassObj)
                    UEGameObjectUtil.Destroy( CombineGrassObj, false );
            }
        }

        /// <summary>
        /// The timing works like this. Power rises at 10 per second, capped at the event's power,
        /// for 1.5 seconds, then falls at 5 per second. Example: with power 4, the value reaches 4
        /// after 0.4 s, holds until 1.5 s, then falls to 0 over the next 0.8 s, about 2.3 s in all.
        /// </summary>
        private float _showTime = 1.5f;
        private float _increaseSpeed = 10.0f;
        private float _decreaseSpeed = 5.0f;

        /// <summary>
        /// Keyed by the parameter object. The same parameter passed to OnEvent again while its
        /// holders still exist makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<UEScnSkillAffectedObjParam, List<CombineGrassHolder>> mAffectedGrassDic = new Dictionary<UEScnSkillAffectedObjParam, List<CombineGrassHolder>>();
        /// <summary>
        /// Scratch collections reused across calls; their contents only matter within a single
        /// OnEvent or Update.
        /// </summary>
        private Dictionary<Material,List<UEScnGrass>>  mTempAffectedGrassDic = new Dictionary<Material,List<UEScnGrass>>();
        private List<UEScnSkillAffectedObjParam> mTempParamLst = new List<UEScnSkillAffectedObjParam>();
        public UEScnGrassCombineMan()
        {
        }
        public void UnLoad()
        {
            mTempAffectedGrassDic.Clear();
            mTempParamLst.Clear();
            if (mAffectedGrassDic.Count==0)
            {
                return;
            }
            
            foreach (KeyValuePair<UEScnSkillAffectedObjParam,List<CombineGrassHolder>> pair in mAffectedGrassDic)
            {
                List<CombineGrassHolder> holderLst = pair.Value;
                for (int i = 0; i < holderLst.Count; ++i )
                {
                    holderLst[i].Destroy();
                }
            }
            mAffectedGrassDic.Clear();
        }
        public void Update()
        {
            if (mAffectedGrassDic.Count > 0)
            {
                mTempParamLst.Clear();
                foreach (KeyValuePair<UEScnSkillAffectedObjParam, List<CombineGrassHolder>> pair in mAffectedGrassDic)
                {
                    UEScnSkillAffectedObjParam skillAffectedParam = pair.Key;
                    List<CombineGrassHolder> holderLst = pair.Value;
                    for (int i = 0; i < holderLst.Count; ++i )
                    {
                        CombineGrassHolder holder = holderLst[i];
                        if (holder.IsIncrease)
                        {
                            holder.CurPow += _increaseSpeed * Time.deltaTime;
                            if (holder.CurPow > skillAffectedParam.power)
                            {
                                holder.CurPow = skillAffectedParam.power;
                            }

                            // The rising phase ends by elapsed time, not by reaching the target
                            // power.
                            if( ( Time.time - holder.StartTime ) >= _showTime )
                                holder.IsIncrease = false;
                        }
                        else
                            holder.CurPow -= _decreaseSpeed * Time.deltaTime;

                        // Only the value sent to the material is clamped to 0..10; CurPow itself
                        // may drop below zero.
                        float power = Mathf.Clamp(holder.CurPow, 0, 10);
                        holder.CombineMaterial.SetFloat("_power", power);
                        if (!holder.IsIncrease && holder.CurPow <= 0)
                        {
                            holder.Destroy();
                            SetActiveGrassList(holder.CombineGrassList, true);
                            holderLst.RemoveAt(i);
                            // Steps back so the element that moved into slot i is not skipped.
                            --i;
                        }
                        else
                            holderLst[i] = holder;
                    }
                    if (holderLst.Count <= 0)
                        mTempParamLst.Add(skillAffectedParam);
                }

                // Removal is deferred because the dictionary cannot be modified while it is being
                // enumerated.
                if (mTempParamLst.Count > 0)
                {
                    for (int i = 0; i < mTempParamLst.Count; ++i )
                    {
                        mAffectedGrassDic.Remove(mTempParamLst[i]);
                    }
                    mTempParamLst.Clear();
                }
            }
        }
        public void OnEvent(UEScnSkillAffectedObjParam param, List<UEScnGrass> scnGrassList)
        {
            if (scnGrassList == null || scnGrassList.Count == 0)
                return;
            mTempAffectedGrassDic.Clear();
            for ( int i = 0; i < scnGrassList.Count; ++i)
            {
                UEScnGrass grass = scnGrassList[i];
                // Only grass that reports IsActive and lies within effectRadius of centerPos is
                // taken.
                if (!grass.IsActive() || !grass.IsInRange(param.centerPos, param.effectRadius))
                    continue;

                Material grassMaterial = grass.GetGrassMaterial();
                // Grouping by material lets each group become one mesh drawn with one material.
                if (mTempAffectedGrassDic.ContainsKey(grassMaterial))
                {
                    mTempAffectedGrassDic[grassMaterial].Add(grass);
                }
                else
                {
                    List<UEScnGrass> grassCombinableLst = new List<UEScnGrass>();
                    grassCombinableLst.Add(grass);
                    mTempAffectedGrassDic.Add(grassMaterial, grassCombinableLst);
                }
            }

            if (mTempAffectedGrassDic.Count == 0)
                return;

            // Each per-material list goes into its holder. Clearing the scratch dictionary on the
            // next call only drops references, so the holders keep their lists.
            List<CombineGrassHolder> holderLst = new List<CombineGrassHolder>();
            foreach (KeyValuePair<Material, List<UEScnGrass>> pair in mTempAffectedGrassDic)
            {  
                Material grassMaterial = pair.Key;
                List<UEScnGrass> grassCombinableLst = pair.Value;

                CombineGrassHolder holder = new CombineGrassHolder( grassCombinableLst );
                // Grass is hidden only when its holder was created, so a failed group stays
                // visible.
                if (holder.Create(grassMaterial))
                {
                    SetActiveGrassList(grassCombinableLst, false);
                    holderLst.Add(holder);
                }
            }
            
            // Nothing is stored for the event when no group could be combined.
            if (holderLst.Count == 0)
                return;
            mAffectedGrassDic.Add(param, holderLst );
        }
        private static void SetActiveGrassList(List<UEScnGrass> grassList, bool isActive)
        {
            for (int i = 0; i < grassList.Count; ++i)
            {
                UEScnGrass grass = grassList[i];
                grass.SetActive(isActive);
            }
        }

        /// <summary>
        /// Each grass fills its own CombineInstance slot. A null entry aborts the whole merge and
        /// returns null, which makes Create fail.
        /// </summary>
        private static Mesh CombineGrassMesh(List<UEScnGrass> grassList)
        {
            Mesh combineMesh = new Mesh();
            CombineInstance[] combineInstances = new CombineInstance[grassList.Count];
            for (int i = 0; i < grassList.Count; ++i)
            {
                UEScnGrass grass = grassList[i];
                if (grass == null)
                    return null;
                grass.CombineGrassMesh(ref combineInstances[i]);
            }
            combineMesh.CombineMeshes(combineInstances);
            return combineMesh;
        }
    }
}
