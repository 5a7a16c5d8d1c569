/*
 * Keeps the region events that have already fired, keyed by event ID, with the trigger type
 * recorded at first firing. Reads and writes are ignored until DataReady is set, which UnMarshal
 * does after loading life-once IDs. ResetWorldOnceEventRecords drops world-once entries, while
 * life-once ones persist and are the only ones Marshal writes.
 */
using System;
using System.Collections.Generic;
using GNET.Common;
using BelraVex;

/// <summary>
/// 地图事件触发记录
/// </summary>
public class UEWorldEventRecord
{
    /// <summary>
    /// The first type stored for an ID wins; later sets of the same ID are ignored.
    /// </summary>
    private Dictionary<uint, REGION_EVENT_TRIGGER_TYPE> mDictEventRec = new Dictionary<uint, REGION_EVENT_TRIGGER_TYPE>();      // event执行缓存

    // 外部接口
    public UEWorldEventRecord()
    {
        ResetWorldOnceEventRecords();
    }

    public void Init()
    {

    }

    public bool DataReady { get; set; }

    // 清除所有存储记录
    private void ClearEventRecords()
    {
        mDictEventRec.Clear();
    }

    //清除所有转换场景清除的事件记录
    public void ResetWorldOnceEventRecords()
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws;
        // only WORLD_ONCE entries go, e.g. {5: LIFE_ONCE, 7: WORLD_ONCE} leaves only 5.
        List<uint> lstResetEvent = new List<uint>();
        var enumData = mDictEventRec.GetEnumerator();
        while (enumData.MoveNext())
        {
            if (enumData.Current.Value == REGION_EVENT_TRIGGER_TYPE.WORLD_ONCE)
            {
                lstResetEvent.Add(enumData.Current.Key);
            }
        }

        for (int i = 0; i < lstResetEvent.Count; i++)
        {
            mDictEventRec.Remove(lstResetEvent[i]);
        }
    }
    // 移除事件触发记录
    private void RemoveEventRecord(uint idevent)
    {
        if (idevent == 0) return;
        if (mDictEventRec.ContainsKey(idevent))
            mDictEventRec.Remove(idevent);
    }
    // 设置事件触发记录
    public void SetEventRecord(uint idevent, REGION_EVENT_TRIGGER_TYPE type)
    {
        if (!DataReady) return;
        // ID 0 is never stored.
        if (idevent == 0) return;
        if (!mDictEventRec.ContainsKey(idevent))
            mDictEventRec.Add(idevent, type);
    }

    // 获取事件触发记录
    public REGION_EVENT_TRIGGER_TYPE GetEventRecord(uint idevent)
    {
        REGION_EVENT_TRIGGER_TYPE rectype = REGION_EVENT_TRIGGER_TYPE.NO_LIMIT;
        // Before data is ready, and for unknown IDs, the result is NO_LIMIT, which
        // ExcuteRegionEvent reads as not yet fired.
        if (!DataReady) return rectype;
        if (mDictEventRec.TryGetValue(idevent, out rectype))
        {
            return rectype;
        }
        return rectype;
    }

    // 存储函数
    /// <summary>
    /// 网络协议 - 兼容不再使用
    /// </summary>
    public OctetsStreamLE Marshal(OctetsStreamLE os)
    {
        //事件触发记录 Init Data
        List<uint> lstLifeEvents = new List<uint>();
        var enumItem = mDictEventRec.GetEnumerator();
        while (enumItem.MoveNext())
        {
            if (enumItem.Current.Value == REGION_EVENT_TRIGGER_TYPE.LIFE_ONCE)
            {
                lstLifeEvents.Add(enumItem.Current.Key);
            }
        }

        // The layout is an int count followed by each ID; the example above writes 1 then 5.
        os.marshal(lstLifeEvents.Count);
        for (int i = 0; i < lstLifeEvents.Count; i++)
        {
            os.marshal(lstLifeEvents[i]);
        }
        return os;
    }

    /// <summary>
    /// 网络协议 - 兼容不再使用
    /// </summary>
    public bool UnMarshal(OctetsStreamLE os, int confver)
    {
        //事件触发记录
        int lifeEventCount = os.unmarshal_int();
        // Loaded IDs are added as LIFE_ONCE without replacing existing entries; a count of 0 or
        // less reads no IDs.
        for (int i = 0; i < lifeEventCount; i++)
        {
            uint eventID = os.unmarshal_uint();
            if (!mDictEventRec.ContainsKey(eventID))
            {
                mDictEventRec.Add(eventID, REGION_EVENT_TRIGGER_TYPE.LIFE_ONCE);
            }
        }
        // Loading enables the record, and then the current world's region check count is reset if
        // a world exists.
        DataReady = true;
        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null) world.ResetRegionCheckCnt();

        return true;
    }
}
