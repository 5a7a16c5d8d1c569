/*
 * Keeps at most one running material effect per UEMaterialType for an entity and times them with
 * the real frame delta. SetMaterial registers or restarts an effect and may show the entity;
 * Update advances each effect that is not Continued and removes those whose time is up, hiding the
 * entity when the effect has Hide set and does not end visible.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Entity的材质效果: 每种类型一个, 计时结束后去掉; 结束时要隐藏的会隐藏Entity
    /// 淡入开始时显示Entity; 反向溶解开始时显示
    /// </summary>
    public class UEMaterialMan
    {
        public UEMaterialMan(UEEntity entity)
        {
            mEntity = entity;
        }

        /// <summary>
        /// 同类型的效果在播时, 不ReStart就不替换
        /// </summary>
        public bool SetMaterial(MaterialParam param)
        {
            if (param == null)
            {
                return false;
            }
            MaterialParam old = null;
            // A running effect of the same type keeps going and the new param is dropped unless
            // ReStart is set; the call still returns true.
            if (mActive.TryGetValue(param.MatType, out old) && !param.ReStart)
            {
                return true;
            }
            // CurTime is reset on the param object itself, so a reused param starts over from 0.
            param.CurTime = 0;
            mActive[param.MatType] = param;
            FadeParam fade = param as FadeParam;
            DissolveParam dissolve = param as DissolveParam;
            // This only ever sets Visible to true; other effects leave visibility as it is.
            if ((fade != null && fade.IsFadeIn) || (dissolve != null && dissolve.AntiSolvent))
            {
                mEntity.Visible = true;
            }
            return true;
        }

        public void StopMaterial(UEMaterialType type)
        {
            // Removing never changes visibility; only a timed end in Update can hide the entity.
            mActive.Remove(type);
        }

        public bool IsInMaterialActive()
        {
            return mActive.Count > 0;
        }

        public bool IsMaterialActive(UEMaterialType type)
        {
            return mActive.ContainsKey(type);
        }

        public void StopAll()
        {
            mActive.Clear();
        }

        public void Update()
        {
            if (mActive.Count == 0)
            {
                return;
            }
            float dt = BelraVexRoot.RealTime.DeltaTime;
            List<MaterialParam> over = null;
            foreach (KeyValuePair<UEMaterialType, MaterialParam> kv in mActive)
            {
                MaterialParam param = kv.Value;
                // Continued effects never advance, so they stay until StopMaterial or StopAll.
                if (param.Continued)
                {
                    continue;
                }
                param.CurTime += dt;
                // With TotalTime 0.5 and 0.2 second frames, the effect ends on the third frame at
                // 0.6; a TotalTime of 0 or less ends it on the next Update.
                if (param.CurTime >= param.TotalTime)
                {
                    if (over == null)
                    {
                        over = new List<MaterialParam>();
                    }
                    over.Add(param);
                }
            }
            // Removal waits until after the loop because changing a Dictionary while enumerating
            // it throws.
            if (over == null)
            {
                return;
            }
            for (int i = 0; i < over.Count; ++i)
            {
                mActive.Remove(over[i].MatType);
                // A fade-out with Hide hides the entity, while a fade-in or reverse dissolve with
                // Hide leaves it shown.
                if (over[i].Hide && !IsShowAtEnd(over[i]))
                {
                    mEntity.Visible = false;
                }
            }
        }

        // 淡入和反向溶解结束时是显示的
        private static bool IsShowAtEnd(MaterialParam param)
        {
            FadeParam fade = param as FadeParam;
            DissolveParam dissolve = param as DissolveParam;
            return (fade != null && fade.IsFadeIn) || (dissolve != null && dissolve.AntiSolvent);
        }

        private UEEntity mEntity;
        private Dictionary<UEMaterialType, MaterialParam> mActive = new Dictionary<UEMaterialType, MaterialParam>();
    }
}
