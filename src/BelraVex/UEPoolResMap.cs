/*
 * Keeps a capped list of pooled resource records, hands out idle ones and ages out released ones.
 * Push wraps an object through the parent pool's CreateInfo and appends the record. Pop marks the
 * first idle record that holds an object as BUSY and returns that object. ReleaseRes finds a
 * record by hash code and marks it IDLE with a fresh DestroyTime. Update is meant to run
 * repeatedly: it ticks non-busy records and drops those whose timer has run out while in DEL
 * status. OnLeaveScene trims the list and OnDestroy empties it, releasing the records they remove.
 */
using UnityEngine;
using System.Collections.Generic;
namespace BelraVex
{
    public class UEPoolResMap
    {
        public UEPoolResMap(string name,UEPool parent)
        {
            Name = name;  
            _Parent = parent;
        }
        /// <summary>
        /// Static, so one limit is shared by every map; OnLeaveScene uses it.
        /// </summary>
        public static int MaxStayCount = 5;
        protected UEPool _Parent = null;
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// Per-map cap that Push checks; Pop and the removal methods never consult it.
        /// </summary>
        public int MaxInfoCount = 20;
        protected List<UEPoolResInfo> _ListPool = new List<UEPoolResInfo>();
        protected RES_POOL_PRIORITY _Priority = RES_POOL_PRIORITY.LOW;
        public RES_POOL_PRIORITY Priority
        {
            get
            { return _Priority; }
            set
            {
                _Priority = value;
            }
        }
        public int Count
        {
            get
            {
                return _ListPool.Count;
            }
        }
        /// <summary>
        /// Returns false without adding when name or res is missing, or when the list already holds
        /// MaxInfoCount records. The name is only checked, never stored, so Pop does not filter by
        /// it. _Parent must be set, because CreateInfo is called on it.
        /// </summary>
        public bool Push(string name,object res)
        {
            if(string.IsNullOrEmpty(name) || res == null)
            {
                return false;
            }
            if( Count >= MaxInfoCount )
            {
                return false;
            }
            UEPoolResInfo info = _Parent.CreateInfo(res);
            _ListPool.Add(info);
            return true;
        }
        #region 成员方法
        /// <summary>
        /// Scans from the front. Returns null when no record is both IDLE and holding an object,
        /// and leaves it to the caller to create a new one.
        /// </summary>
        public object Pop(string name )
        {
            if (string.IsNullOrEmpty(name) )
            {
                UELogMan.LogWarning(" Name Is NULL or Empty :pool ",LoggerFile.LF_DEFAULT);
                return null ;
            }
            for (int i =0;i< _ListPool.Count; i++)
            {
                if ((_ListPool[i].Status == PoolObjStatus.IDLE) && _ListPool[i].ResObj != null )
                {
                    _ListPool[i].Status = PoolObjStatus.BUSY;
                    return _ListPool[i].ResObj;
                }
            }
            return null;
        }
        /// <summary>
        /// The lookup goes through GetResInfo, which matches on hash code alone, so a record is
        /// found whatever its current status.
        /// </summary>
        public bool ReleaseRes(string name,long hashcode)
        {
            if ( string.IsNullOrEmpty(name) )
            {
                return false;
            }
            UEPoolResInfo info = GetResInfo( hashcode );
            if ( info != null)
            {
                info.Status = PoolObjStatus.IDLE;
                // Each release restarts the countdown from MAXLEFTTIME, so a record reused often
                // is kept longer.
                info.DestroyTime = UEPoolResInfo.MAXLEFTTIME;
                return true;
            }
            return false;
        }
        public void Update()
        {
            // Walks backwards so RemoveAt(i) only shifts entries that have already been visited.
            for (int i = _ListPool.Count - 1; i >= 0; --i)
            {
                if (_ListPool[i].Status == PoolObjStatus.BUSY)
                    continue;
                _ListPool[i].Update();
                // A record is dropped only when both hold: DestroyTime is at or below zero and
                // Status is DEL.
                if (_ListPool[i].DestroyTime <= 0 
                    && _ListPool[i].Status == PoolObjStatus.DEL)
                {
                    _ListPool.RemoveAt(i);
                }
            }

        }
        public void OnDestroy()
        {
            for (int i = 0; i < _ListPool.Count; ++i)
            {
                _ListPool[i].Release();
            }
		    _ListPool.Clear();
        }

        /// <summary>
        /// Counts non-busy records from the end and releases each one from the MaxStayCount-th
        /// onward. Example: with 10 idle records and the default of 5, indices 9 to 6 are kept and
        /// indices 5 to 0 are released, so four records stay.
        /// </summary>
        public void OnLeaveScene()
        {
            int counter = 0;
            for (int i = _ListPool.Count - 1; i >= 0; --i)
            {
                if (_ListPool[i].Status == PoolObjStatus.BUSY)
                    continue;
                ++counter;
                if (counter >= MaxStayCount)
                {
                    _ListPool[i].Release();
                    _ListPool.RemoveAt(i);
                }
                
            }
        }
        /// <summary>
        /// Removes only the first non-busy record with that hash code. A busy record with the id is
        /// skipped, and the search goes on past it.
        /// </summary>
        public void DestroyResInfo(long id)
        {

            for (int i = 0; i < _ListPool.Count; ++i)
            {
                if (_ListPool[i].Status == PoolObjStatus.BUSY)
                    continue;
                if (_ListPool[i].HashCode == id)
                {
                    _ListPool[i].Release();
                    _ListPool.RemoveAt(i);
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the first record with a matching hash code whatever its status, or null if none
        /// matches.
        /// </summary>
        public UEPoolResInfo GetResInfo(long id)
        {
            for(int i = 0;i<_ListPool.Count ; i++)
            {
                if (_ListPool[i].HashCode == id)
                {
                    return _ListPool[i];
                }
            }
            return null;
        }
        #endregion
    }
}
