/*
 * Keeps the host's cooldown timers in two stores: a 100-slot array for general indices 1 to 99,
 * and a dictionary for skill cooldowns addressed as 1024 plus the skill's cooldown id. Each Tick
 * subtracts the game's real tick time from every running timer, clamping at 0. Once the 1000 ms
 * counter fills, Tick also drops long cooldowns whose day, week or month window has passed by
 * server time. Long cooldowns come from the server: MsgLongCoolDownData replaces the whole map,
 * and SetLongCoolDown updates one entry in the map that message created.
 */
using SvrSS2C;
using System.Collections.Generic;
using UnityEngine;

public class UEHostCoolTime
{

    /// <summary>
    /// Slot 0 is never written or read, because SetCoolTime and GetCoolTime reject indices of 0 or
    /// below.
    /// </summary>
    private CoolTime[] mArrNormalCT = new CoolTime[100];
    /// <summary>
    /// Keyed by cooldown index minus 1024.
    /// </summary>
    private Dictionary<int, CoolTime> mDictSkillCT;
    // 长cd缓存
    public Dictionary<int, LongCoolDown> LongCoolDownMap { get; set; }
    // 长cd的tick计数器，1000ms(1s)检查一次
    private UECounter mLongCounter;
    // tick的时候，把所有到cd时间的Id先放到这个表里。
    // 不能在while循环里进行remove
    private List<int> removeList = new List<int>();

    public UEHostCoolTime()
    {
        mDictSkillCT = new Dictionary<int, CoolTime>();
        mLongCounter = new UECounter();
        // 初始1秒
        mLongCounter.period = 1000;
        // Clear fills every array slot, which Tick and GetCoolTime rely on to avoid dereferencing
        // null.
        Clear();
    }
    public class LongCoolDown
    {
        public int Id;
        public ushort Cd_type;
        // 已兑换的次数
        public ushort Exchange_Count;
        // 最后一次兑换的时间戳
        public int timestamp;
    }

    // cool-down slots the dialogs read (the wing and mount slots are E_COOLTIME's)
    public enum UECoolType
    {
        COOL_PKMODEL = 10,      // changing the PK mode
    };

    //长cd的类型
    public enum LongCoolDownCdType
    {
        CD_TYPE_DAY = 0, // 跨天
        CD_TYPE_WEEK = 1, // 跨周
        CD_TYPE_MONTH = 2, // 跨月
        /// <summary>
        /// This type has no case in TickLongCoolDown, so such entries are never removed there.
        /// </summary>
        CD_TYPE_FOREVER = 3, // 永久
    };

    /// <summary>
    /// CurTime counts down to 0 in the same units as RealTickTime; MaxTime keeps the full length
    /// for computing a fraction.
    /// </summary>
    public class CoolTime
    {
        //冷却计时
        public int CurTime;
        //冷却时间
        public int MaxTime;
    }

    public void Clear()
    {
        for (int i = 0; i < 100; i++)
        {
            mArrNormalCT[i] = new CoolTime();
            mArrNormalCT[i].CurTime = 0;
            mArrNormalCT[i].MaxTime = 0;
        }

        mDictSkillCT.Clear();
    }

    public bool Tick(uint deltime)
    {
        // The elapsed time comes from RealTickTime; the deltime argument is not used. For example,
        // with CurTime 30 and a 50 tick, CurTime becomes -20 and is then clamped to 0.
        int deltatime = (int)(UEGlobal.GetGame().RealTickTime);

        for (int i = 0; i < 100; i++)
        {
            if (mArrNormalCT[i].CurTime > 0)
            {
                mArrNormalCT[i].CurTime -= deltatime;
                if (mArrNormalCT[i].CurTime < 0)
                {
                    mArrNormalCT[i].CurTime = 0;
                }
            }
        }

        var ita = mDictSkillCT.GetEnumerator();
        while (ita.MoveNext())
        {
            CoolTime ct = ita.Current.Value;
            if (ct != null && ct.CurTime > 0)
            {
                // The CoolTime objects are changed in place, so enumerating the dictionary is not
                // disturbed.
                ct.CurTime -= deltatime;

                if (ct.CurTime <= 0)
                {
                    ct.CurTime = 0;
                }
            }

        }

        // Tick长cd
        if (mLongCounter.IncCounter((uint)deltatime))
        {
            mLongCounter.Reset(false);
            TickLongCoolDown();
        }

        return true;
    }

    public void TickLongCoolDown()
    {
        if (LongCoolDownMap != null
            && UEGlobal.GetGame() != null)
        {
            // now设为服务器时间
            int now = UEGlobal.GetGame().GetServGMTTime();
            var it = LongCoolDownMap.GetEnumerator();
            removeList.Clear();
            while (it.MoveNext())
            {
                LongCoolDown cool = it.Current.Value;
                // An entry is dropped once the server's current time is no longer in the same day,
                // week or month as its stored timestamp.
                switch ((LongCoolDownCdType)(cool.Cd_type))
                {
                    case LongCoolDownCdType.CD_TYPE_DAY:
                        {
                            if (!UETimeUtil.InSameDay(cool.timestamp, now))
                            {
                                removeList.Add(it.Current.Key);
                            }
                            break;
                        }
                    case LongCoolDownCdType.CD_TYPE_WEEK:
                        {
                            if (!UETimeUtil.InSameWeek(cool.timestamp, now))
                            {
                                removeList.Add(it.Current.Key);
                            }
                            break;
                        }
                    case LongCoolDownCdType.CD_TYPE_MONTH:
                        {
                            if (!UETimeUtil.InSameMonth(cool.timestamp, now))
                            {
                                removeList.Add(it.Current.Key);
                            }
                            break;
                        }
                }
            }
            // Removal waits until enumeration ends, because removing keys during enumeration would
            // break the enumerator.
            for (int j = 0; j < removeList.Count; ++j)
            {
                LongCoolDownMap.Remove(removeList[j]);
            }
        }
    }

    public void SetCoolTime(int ctIdx, int curtime, int maxtime)
    {
        // Indices of 0 or below, and indices from 100 to 1023, match neither store and are
        // ignored. For example, 1030 writes dictionary key 6.
        if (ctIdx <= 0)
        {
            return;
        }

        if (ctIdx < 100)//数组形式
        {
            mArrNormalCT[ctIdx].CurTime = curtime;
            mArrNormalCT[ctIdx].MaxTime = maxtime;
        }

        if (ctIdx >= 1024)
        {
            if (!mDictSkillCT.ContainsKey(ctIdx - 1024))
            {
                mDictSkillCT.Add(ctIdx - 1024, new CoolTime());
            }
            mDictSkillCT[ctIdx - 1024].CurTime = curtime;
            mDictSkillCT[ctIdx - 1024].MaxTime = maxtime;
        }
    }

    /// <summary>
    /// Returns the live object, so later ticks show through to the caller. An unknown skill key
    /// gives null.
    /// </summary>
    public CoolTime GetCoolTime(int ctIdx)
    {
        if (ctIdx <= 0)
        {
            return null;
        }

        if (ctIdx < 100)
        {
            return mArrNormalCT[ctIdx];
        }

        if (ctIdx >= 1024)
        {
            CoolTime ret = null;
            mDictSkillCT.TryGetValue(ctIdx - 1024, out ret);
            return ret;
        }

        return null;
    }

    public CoolTime GetSkillCT(int idSkill)
    {
        SkillExpTypes.SKILL_ESSENCE ess = UESkill.GetEssence(idSkill);
        if (ess == null)
        {
            return null;
        }

        // For example, a cooldown_id of 6 becomes index 1030, which reads dictionary key 6, the
        // same slot SetCoolTime(1030, ...) writes.
        return GetCoolTime(ess.cooldown_id + 1024);
    }

    /// <summary>
    /// Gives the remaining fraction of the cooldown. CurTime 1500 of MaxTime 3000 gives 0.5; a
    /// MaxTime of 0 gives 0; a timer at 0 or a missing skill gives 0.
    /// </summary>
    public float GetSkillCTPercent(int idSkill)
    {
        CoolTime ct = GetSkillCT(idSkill);
        if (ct == null)
        {
            return 0;
        }
        float pro = 0;
        if (ct.CurTime > 0)
        {
            float pro2 = 0;
            if (ct.MaxTime == 0)
            {
                pro2 = 0f;
            }
            else if (ct.CurTime == ct.MaxTime)
            {
                pro2 = 1f;
            }
            else
            {
                pro2 = ct.CurTime / (float)ct.MaxTime;
            }
            if (pro2 > pro)
            {
                pro = pro2;
            }
        }

        return pro;
    }

    // 收到服务器下发的长cd列表
    public void MsgLongCoolDownData(UEGSS2CLongCoolDown cmd)
    {
        // A fresh map replaces the old one, so entries absent from this message disappear.
        // Repeated ids keep the last one listed.
        LongCoolDownMap = new Dictionary<int, LongCoolDown>();
        for(int i = 0; i<cmd.cools.Count; ++i)
        {
            LongCoolDown cool = new LongCoolDown();
            cool.Id = cmd.cools[i].id;
            cool.Cd_type = cmd.cools[i].cd_type;
            cool.Exchange_Count = cmd.cools[i].limit_count;
            cool.timestamp = cmd.cools[i].timestamp;
            LongCoolDownMap[cool.Id] = cool;
        }
    }

    /// <summary>
    /// Creates the entry when the id is new, then overwrites its type, count and timestamp either
    /// way.
    /// </summary>
    public void SetLongCoolDown(UEGSS2CSetLongCoolDown cmd)
    {
        LongCoolDown cool;
        LongCoolDownMap.TryGetValue(cmd.id, out cool);
        if(cool == null)
        {
            cool = new LongCoolDown();
            cool.Id = cmd.id;
            LongCoolDownMap[cmd.id] = cool;
        }
        cool.Cd_type = cmd.cd_type;
        cool.Exchange_Count = cmd.limit_count;
        cool.timestamp = cmd.timestamp;
    }
}
