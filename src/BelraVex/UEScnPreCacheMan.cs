/*
 * Counts the blocking preloads for a scene and calls OnPreCached once none remain. SetLstItem
 * copies the given items into fresh UEPreCacheItems that point back here. PreCache starts each
 * item and counts those whose BeginCache returned false. The completion callback of each blocking
 * item then calls DecCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UEScnPreCacheMan
    {
        private List<UEActorEntity> mLstEntity = new List<UEActorEntity>();
        public UEScnPreCacheMan(System.Action OnLoaded)
        {
            LstCacheItem = new List<UEPreCacheItem>();
            OnPreCached = OnLoaded;
        }
        public static bool NeedCache = false;
        public System.Action OnPreCached
        {
            get;
            set;
        }
        public List<UEPreCacheItem> LstCacheItem
        {
            get;
            set;
        }
        private int Count
        {
            get;
            set;
        }
        /// <summary>
        /// Releases each item's loads before dropping it, and zeroes the pending count.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < LstCacheItem.Count; i++)
            {
                LstCacheItem[i].Reset();
            }
            LstCacheItem.Clear();
            Count = 0;
        }

        public void SetLstItem(List<UEPreCacheItem> lst)
        {
            Reset();
            if (lst == null)
                return;
            for (int i = 0; i < lst.Count; i++)
            {
                // Rebuilt rather than reused, so each item gets its own model data and its
                // ScnParent set to this manager.
                UEPreCacheItem item = new UEPreCacheItem(lst[i].PathName, lst[i].PreCacheType, lst[i].StayType, lst[i].Priority);
                item.ScnParent = this;
                LstCacheItem.Add(item);
            }
        }
        public void PreCache()
        {
            Count = 0;
            for (int i = 0; i < LstCacheItem.Count; i++)
            {
                // BeginCache returns false for items still loading, and each of those adds one to
                // the pending count.
                if (!LstCacheItem[i].BeginCache())
                    Count++;
            }
            // When nothing is pending, the callback runs right away inside PreCache.
            if (Count == 0 && OnPreCached != null)
                OnPreCached();
        }
        public void DecCount()
        {
            // Example: with Count at 2, the first call leaves 1 and does nothing, and the second
            // leaves 0 and calls OnPreCached. The callback fires on every call that leaves Count
            // at or below zero.
            Count--;
            if (Count <= 0 && OnPreCached != null)
                OnPreCached();
        }
    }
}
