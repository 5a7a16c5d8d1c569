using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The golden touch: diamonds turned into money, as often a day as the VIP level allows. Each
/// touch the server answers (SetGetMoney) is listed with its cost and gain; a gain above the
/// usual is shown as the usual times the crit. The host's money, diamonds and vitality show too.
/// </summary>
public class DlgMidas : DlgPanel
{
    // One touch: what it cost and what it gave.
    public class MidasData
    {
        public int diamondNum;
        public bool bind;           // paid with bound diamonds
        public long getMoney;
        public long goldNum;        // the usual gain
        public long critFactor;     // the gain above the crit multiple
        public int critNum;         // the crit multiple, 1 for none
    }

    public DlgButton MidasBtn;
    public DlgGridView RecordView;
    public UILabel TimesLabel;
    public UILabel MoneyLabel;
    public UILabel CashLabel;
    public UILabel VitalLabel;

    private List<MidasData> mRecords = new List<MidasData>();
    private int mTimesToday = 0;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (MidasBtn != null)
        {
            MidasBtn.SetOnClickCallback(OnMidasClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        SendCmd(new UEGSC2SGetMidasInfo());
        DisplayVital();
    }

    static void SendCmd(UEGSCmd cmd)
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(cmd);
        }
    }

    int GetMaxTimes()
    {
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        int vip = UEGlobal.GetHostVipLevel();
        if (config == null || vip < 0 || vip >= config.level_conf.Length || config.level_conf[vip] == null)
        {
            return 0;
        }
        return config.level_conf[vip].max_midas_times;
    }

    public void SetTimes(int timesToday)
    {
        mTimesToday = timesToday;
        if (TimesLabel != null)
        {
            TimesLabel.text = Mathf.Max(0, GetMaxTimes() - mTimesToday) + "/" + GetMaxTimes();
        }
        if (MidasBtn != null)
        {
            MidasBtn.SetEnable(mTimesToday < GetMaxTimes());
        }
    }

    // A touch was answered: its record is added and the balances redrawn.
    public void SetGetMoney(int useCash, int useBindCash, long getMoney, int timesToday)
    {
        MidasData data = new MidasData();
        data.diamondNum = useCash + useBindCash;
        data.bind = useBindCash > 0;
        data.getMoney = getMoney;
        // the usual gain is the first touch's; a larger one is a crit of it
        data.goldNum = mRecords.Count > 0 ? mRecords[0].goldNum : getMoney;
        data.critNum = data.goldNum > 0 ? (int)(getMoney / data.goldNum) : 1;
        if (data.critNum < 1)
        {
            data.critNum = 1;
        }
        data.critFactor = getMoney - data.goldNum * data.critNum;
        mRecords.Add(data);
        if (RecordView != null)
        {
            RecordView.Init(mRecords.Count, OnCreateRecord, null);
            RecordView.UpdateView(-1);
        }
        SetTimes(timesToday);
        DisplayVital();
    }

    void OnCreateRecord(DlgGridCell cell, int index)
    {
        DlgMidasCell midasCell = cell as DlgMidasCell;
        if (midasCell != null && index < mRecords.Count)
        {
            midasCell.Init(index, mRecords[index]);
        }
    }

    // The host's money, diamonds and vitality.
    public void DisplayVital()
    {
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
        {
            return;
        }
        if (MoneyLabel != null)
        {
            MoneyLabel.text = treasure.GetMoneyStr();
        }
        if (CashLabel != null)
        {
            CashLabel.text = treasure.GetTotalCashStr();
        }
        if (VitalLabel != null)
        {
            VitalLabel.text = treasure.GetVitalStr(false);
        }
    }

    void OnMidasClick()
    {
        if (mTimesToday >= GetMaxTimes())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MIDAS_TIMES_OUT"), DlgTipMan.MessageType.ERROR);
            return;
        }
        SendCmd(new UEGSC2SPlayerMidas());
    }
}
