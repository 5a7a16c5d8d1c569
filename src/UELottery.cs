using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lucky draw: the cost and shown awards of each fund type's LOTTERY_CONFIG, the free draws
/// the server reports (UEGSS2CLuckyDrawData), the last draw's result and the servants it brought
/// still to be shown one by one, and the world-chat lines of the host's own draws kept back while
/// the lottery dialog is open.
/// </summary>
public class UELottery
{
    // Fund types, in the order of the server's free-draw data
    public enum FUND_TYPE
    {
        MONEY = 0,
        CASH,
        HONOR,
        JUSTICE,
        MONEY_MOUNT,
        CASH_MOUNT,
        CAMPA,
        CAMPB,
        COUNT,
    }

    public enum DRAW_TYPE
    {
        ONE_TIME = 0,
        TEN_TIME = 1,
    }

    // What a lucky-draw chat message announces
    public enum ResultType
    {
        Item = 0,
        Servant = 1,
    }

    public class LotteryResultChatInfo
    {
        public string Msg;
        public UEIvtrItem Item;
    }

    // A drawn servant waiting for DlgLotteryServant
    public class WaitServant
    {
        public UEHostServant.ServantItem Servant;
        public int Count;
        public UEGSS2CLuckyDrawResult.Item Item;
    }

    private UEGSS2CLuckyDrawData.FREE_DATA[] mFreeDatas = new UEGSS2CLuckyDrawData.FREE_DATA[(int)FUND_TYPE.COUNT];
    private int[] mLimitTimes = new int[(int)FUND_TYPE.COUNT];
    private UEGSS2CLuckyDrawResult.Item[] mResultItems = new UEGSS2CLuckyDrawResult.Item[0];
    private List<WaitServant> mWaitShowServant = new List<WaitServant>();
    private List<LotteryResultChatInfo> mResultChatInfos = new List<LotteryResultChatInfo>();

    // The last draw asked for, which the result dialog can ask for again
    public FUND_TYPE LastFundType { get; private set; }
    public DRAW_TYPE LastDrawType { get; private set; }

    public UEGSS2CLuckyDrawResult.Item[] ResultItems
    {
        get { return mResultItems; }
    }

    public List<WaitServant> WaitShowServant
    {
        get { return mWaitShowServant; }
    }

    public List<LotteryResultChatInfo> ResultChatInfos
    {
        get { return mResultChatInfos; }
    }

    public static LOTTERY_CONFIG GetConfig(FUND_TYPE fundType)
    {
        switch (fundType)
        {
            case FUND_TYPE.MONEY: return UEDataUtil.GetMoneyLotteryConfig();
            case FUND_TYPE.CASH: return UEDataUtil.GetDiamondLotteryConfig();
            case FUND_TYPE.HONOR: return UEDataUtil.GetHonorLotteryConfig();
            case FUND_TYPE.JUSTICE: return UEDataUtil.GetJusticeLotteryConfig();
            case FUND_TYPE.MONEY_MOUNT: return UEDataUtil.GetMountLotteryConfig();
            case FUND_TYPE.CASH_MOUNT: return UEDataUtil.GetCashMountLotteryConfig();
            case FUND_TYPE.CAMPA: return UEDataUtil.GetCampALotteryConfig();
            case FUND_TYPE.CAMPB: return UEDataUtil.GetCampBLotteryConfig();
        }
        return null;
    }

    public int GetCost(FUND_TYPE fundType, DRAW_TYPE drawType)
    {
        LOTTERY_CONFIG conf = GetConfig(fundType);
        if (conf == null)
        {
            return 0;
        }
        return drawType == DRAW_TYPE.TEN_TIME ? conf.cost_ten_time : conf.cost_one_time;
    }

    /// <summary>
    /// The awards to show for a fund type: those of at least minQuality that fit the host's level
    /// and profession, each tid once.
    /// </summary>
    public List<LOTTERY_CONFIG.Award> GetLotteryAwardShow(FUND_TYPE fundType, int minQuality)
    {
        List<LOTTERY_CONFIG.Award> ret = new List<LOTTERY_CONFIG.Award>();
        LOTTERY_CONFIG conf = GetConfig(fundType);
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (conf == null)
        {
            return ret;
        }
        int level = UEGlobal.GetHostPlayerLevel();
        for (int i = 0; i < conf.awards.Length; i++)
        {
            LOTTERY_CONFIG.Award award = conf.awards[i];
            if (award == null || award.tid == 0 || award.show_quality < minQuality)
            {
                continue;
            }
            if ((award.min_level_required > 0 && level < award.min_level_required)
                || (award.max_level_required > 0 && level > award.max_level_required))
            {
                continue;
            }
            if (host != null && award.prof_mask != 0 && (award.prof_mask & (1u << host.Profession)) == 0)
            {
                continue;
            }
            bool known = false;
            for (int j = 0; j < ret.Count; j++)
            {
                if (ret[j].tid == award.tid)
                {
                    known = true;
                    break;
                }
            }
            if (!known)
            {
                ret.Add(award);
            }
        }
        return ret;
    }

    // Only the money draws (items and mounts) have free draws
    public bool IsFreeLotteryType(FUND_TYPE fundType)
    {
        return GetMaxFreeTime(fundType) > 0;
    }

    public int GetMaxFreeTime(FUND_TYPE fundType)
    {
        SPECIAL_ID_CONFIG sc = UEDataUtil.GetSpecialIDConfig();
        if (sc == null)
        {
            return 0;
        }
        if (fundType == FUND_TYPE.MONEY)
        {
            return (int)sc.free_lottery_perday;
        }
        if (fundType == FUND_TYPE.MONEY_MOUNT)
        {
            return (int)sc.free_mount_perDay;
        }
        return 0;
    }

    // Free draws left today
    public int GetFreeLeftTime(FUND_TYPE fundType)
    {
        int max = GetMaxFreeTime(fundType);
        int used = mFreeDatas[(int)fundType].free_draw_times;
        return Mathf.Max(max - used, 0);
    }

    /// <summary>
    /// Seconds until the next free draw; 0 or less when one is ready or none is left today.
    /// </summary>
    public int GetFreeCoolDownTime(FUND_TYPE fundType)
    {
        if (GetFreeLeftTime(fundType) <= 0)
        {
            return 0;
        }
        UEGame game = UEGlobal.GetGame();
        int now = game != null ? game.GetServGMTTime() : 0;
        return mFreeDatas[(int)fundType].next_free_draw_timestamp - now;
    }

    public bool IsFreeNow(FUND_TYPE fundType)
    {
        return IsFreeLotteryType(fundType) && GetFreeLeftTime(fundType) > 0 && GetFreeCoolDownTime(fundType) <= 0;
    }

    public bool CanFreeLuckyLottery()
    {
        return IsFreeNow(FUND_TYPE.MONEY);
    }

    public bool CanFreeLotteryMount()
    {
        return IsFreeNow(FUND_TYPE.MONEY_MOUNT);
    }

    public void RequestLuckyDraw(FUND_TYPE fundType, DRAW_TYPE drawType)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        LastFundType = fundType;
        LastDrawType = drawType;
        UEGSC2SLuckyDraw cmd = new UEGSC2SLuckyDraw();
        cmd.fund_type = (byte)fundType;
        cmd.draw_type = (byte)drawType;
        session.SendGameData(cmd);
    }

    // ---- data from the server ----

    public void SetLuckyDrawData(UEGSS2CLuckyDrawData cmd)
    {
        for (int i = 0; i < mFreeDatas.Length && cmd.freeDatas != null && i < cmd.freeDatas.Length; i++)
        {
            mFreeDatas[i] = cmd.freeDatas[i];
        }
        for (int i = 0; i < mLimitTimes.Length && cmd.limitTimes != null && i < cmd.limitTimes.Length; i++)
        {
            mLimitTimes[i] = cmd.limitTimes[i];
        }
    }

    /// <summary>
    /// A draw's result: keeps the items, updates the free-draw data of that fund type, and queues
    /// the servants drawn (LOTTERY_CONFIG awards of type SERVANT) to be shown.
    /// </summary>
    public void SetLuckyDrawResult(UEGSS2CLuckyDrawResult cmd)
    {
        mResultItems = cmd.items != null ? cmd.items : new UEGSS2CLuckyDrawResult.Item[0];
        mWaitShowServant.Clear();
        if (cmd.fund_type < mFreeDatas.Length)
        {
            mFreeDatas[cmd.fund_type].free_draw_times = cmd.free_single_draw_times;
            mFreeDatas[cmd.fund_type].next_free_draw_timestamp = cmd.next_free_timestamp;
        }
        DataMan dataMan = UEGlobal.GetDataMan();
        for (int i = 0; i < mResultItems.Length && dataMan != null; i++)
        {
            DATA_TYPE dt;
            SERVANT_CONFIG conf = dataMan.GetData((uint)mResultItems[i].id, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_CONFIG;
            if (conf == null)
            {
                continue;
            }
            UEHostServant hostServant = UEGlobal.GetHostServant();
            UEHostServant.ServantItem servant = hostServant != null ? hostServant.GetServantItem(conf.id) : null;
            if (servant == null)
            {
                servant = UEHostServant.ServantItem.CreateServantItem(conf.id);
            }
            WaitServant wait = new WaitServant();
            wait.Servant = servant;
            wait.Count = mResultItems[i].count;
            wait.Item = mResultItems[i];
            mWaitShowServant.Add(wait);
        }
    }

    // Position of item in the last result; -1 when absent
    public int GetItemIndex(UEGSS2CLuckyDrawResult.Item item)
    {
        for (int i = 0; i < mResultItems.Length; i++)
        {
            if (mResultItems[i] == item)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Once the lottery dialog is closed, the chat lines kept back go to the world channel.
    /// </summary>
    public void Tick(uint delTime)
    {
        if (mResultChatInfos.Count == 0)
        {
            return;
        }
        DlgLottery dlg = UEGlobal.GetUIMan().GetDialog<DlgLottery>();
        if (dlg != null && dlg.IsShow())
        {
            return;
        }
        for (int i = 0; i < mResultChatInfos.Count; i++)
        {
            UEGlobal.AddChatMessage(mResultChatInfos[i].Msg, UENetDef.ChatChannel.WORLD, -1, null, 0, 0, mResultChatInfos[i].Item);
        }
        mResultChatInfos.Clear();
    }
}
