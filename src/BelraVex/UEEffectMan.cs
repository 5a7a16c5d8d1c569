/*
 * Creates scene effects and recycles them through a UEPool keyed by name. CreateEffect reuses a
 * pooled effect with the same name when one is available and otherwise loads a new one. Either
 * way, the effect is registered in mActive under the use mask it gets from AddUseMask. CacheEffect
 * and RemoveEffect take an effect out of mActive and then either park it under the hidden pool
 * root or destroy it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景特效管理: 创建、更新特效; 可释放的特效用完后放回池中按名字复用
    /// </summary>
    public class UEEffectMan
    {
        public UEEffectMan()
        {
            mPoolRoot = new GameObject("EffectPool");
            // The pool root survives scene loads, so effects parked under it are kept across
            // scenes.
            UnityEngine.Object.DontDestroyOnLoad(mPoolRoot);
        }

        public int ActiveCount
        {
            get { return mActive.Count; }
        }

        /// <summary>
        /// 预载特效资源(只在从包加载时有效)
        /// </summary>
        public void PreCacheEffect(string name, LOADPRIORITY priority, ASSET_STAY_TYPE staytype)
        {
            if (string.IsNullOrEmpty(name) || BelraVexRoot.ResMgr == null)
            {
                return;
            }
            // No callback is passed, so nothing here learns when the preload ends.
            BelraVexRoot.ResMgr.PreloadAsset(name, null, priority, staytype);
        }

        /// <summary>
        /// 先从池里取同名的特效, 没有时新建并加载
        /// </summary>
        public UEEffect CreateEffect(EffectParam param)
        {
            if (param == null || string.IsNullOrEmpty(param.Name))
            {
                return null;
            }
            // A reused effect gets only its position, rotation, level and parent reapplied, and it
            // restarts with Begin instead of Load.
            UEEffect effect = mPool.Pop(param.Name) as UEEffect;
            if (effect != null)
            {
                effect.Position = param.Position;
                effect.Rotation = param.Rotation;
                effect.EffectLv = param.EffectLv;
                effect.Parent = null;
                effect.Begin();
            }
            else
            {
                effect = new UEEffect(param.Name);
                effect.EffectLv = param.EffectLv;
                effect.StayType = param.StayType;
                effect.FollowBindPoint = param.FollowBindPoint;
                effect.Position = param.Position;
                effect.Rotation = param.Rotation;
                effect.Scene = BelraVexRoot.Scene;
                effect.Load();
            }
            // Both paths reach this point, so new and reused effects alike get their stay type,
            // their release state and a fresh use mask, which becomes their key in mActive.
            effect.SetStayType(param.StayType);
            effect.SetReleaseState(param.CanRelease);
            effect.AddUseMask();
            mActive[effect.UseMask] = effect;
            return effect;
        }

        /// <summary>
        /// 特效播完: 放回池中隐藏, 等下次复用
        /// </summary>
        public void CacheEffect(string path, long usemask)
        {
            UEEffect effect = null;
            // An unknown use mask means the effect is no longer active, so nothing happens.
            if (!mActive.TryGetValue(usemask, out effect))
            {
                return;
            }
            mActive.Remove(usemask);
            effect.Reset(mPoolRoot.transform);
            // For an effect pushed before, the pool releases by hash code instead of pushing
            // again; an effect the pool refuses is destroyed.
            if (mPooled.Contains(effect))
            {
                mPool.ReleaseRes(path, effect.GetHashCode());
            }
            else if (mPool.Push(path, effect))
            {
                mPooled.Add(effect);
            }
            else
            {
                effect.Destroy();
            }
        }

        /// <summary>
        /// 可释放的放回池, 其余直接删除
        /// </summary>
        public void RemoveEffect(UEEffect effect)
        {
            if (effect == null)
            {
                return;
            }
            // Only releasable effects that are still active go back to the pool; any other effect
            // is removed from both collections and destroyed.
            if (effect.CanRelease && mActive.ContainsKey(effect.UseMask))
            {
                CacheEffect(effect.PathName, effect.UseMask);
                return;
            }
            mActive.Remove(effect.UseMask);
            mPooled.Remove(effect);
            effect.Destroy();
        }

        public void Update()
        {
            // Effect updates must not add or remove active effects, because changing mActive
            // during this foreach throws.
            foreach (KeyValuePair<long, UEEffect> kv in mActive)
            {
                kv.Value.Update();
            }
            mPool.Update();
        }

        public void OnLeaveScene()
        {
            // Copied first because RemoveEffect changes mActive; GAME_LIFE effects stay active.
            List<UEEffect> effects = new List<UEEffect>(mActive.Values);
            for (int i = 0; i < effects.Count; ++i)
            {
                if (effects[i].StayType != ASSET_STAY_TYPE.GAME_LIFE)
                {
                    RemoveEffect(effects[i]);
                }
            }
            mPool.OnLeaveScene();
        }

        /// <summary>
        /// Unlike Release, this leaves active effects running.
        /// </summary>
        public void ClearPool()
        {
            mPooled.Clear();
            mPool.Release();
        }

        public void Release()
        {
            foreach (KeyValuePair<long, UEEffect> kv in mActive)
            {
                kv.Value.Destroy();
            }
            mActive.Clear();
            mPooled.Clear();
            mPool.Release();
            if (mPoolRoot != null)
            {
                UnityEngine.Object.Destroy(mPoolRoot);
                mPoolRoot = null;
            }
        }

        private GameObject mPoolRoot;
        private UEPool mPool = new UEPool("Effect");
        /// <summary>
        /// Effects that have been pushed into mPool at least once.
        /// </summary>
        private HashSet<UEEffect> mPooled = new HashSet<UEEffect>();
        private Dictionary<long, UEEffect> mActive = new Dictionary<long, UEEffect>();
    }
}
