/*
 * Shows the host's stamina, the stamina added by one purchase, the diamond price of the next
 * purchase, today's buy count and how many stamina items are held, and sends a buy request that
 * pays either cash or the item. OnShow fills the view from UEHostTreasure, and SetVital refreshes
 * it whenever it is called with new values. The Free flag makes the price read as free and is sent
 * with the request.
 */
using UnityEngine;

/// <summary>
/// Stamina: the host's stamina against its level's cap, and buying one more step of
/// VITAL_BUY_CONFIG with the stamina item or diamonds (the price rises with today's buys); a daily
/// task can give a free step.
/// </summary>
public class DlgStrengthPoint : DlgPanel
{
    public UILabel _vitalLabel;
    public UILabel _addLabel;
    public UILabel _priceLabel;
    public UILabel _timesLabel;
    public UILabel _itemNumLabel;
    public UILabel _moneyLabel;
    public DlgButton _buyBtn;
    public DlgButton _itemBtn;

    // Set by a daily task: the next step is free
    public bool Free { get; set; }

    public override void OnInit()
    {
        base.OnInit();
        // _buyBtn must be assigned; _itemBtn may be absent.
        _buyBtn.SetOnClickCallback(OnBuyClick);
        if (_itemBtn != null)
            _itemBtn.SetOnClickCallback(OnItemClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            SetVital(treasure.CurVital, treasure.VitalBuyTimes, 0, 0);
        }
    }

    public override void OnClose()
    {
        // Clearing Free here keeps a free step from carrying over to the next time the dialog
        // opens.
        Free = false;
        base.OnClose();
    }

    private static int GetPrice(VITAL_BUY_CONFIG conf, int times)
    {
        if (conf == null || conf.vital_cash_price.Length == 0)
        {
            return 0;
        }
        // The price is picked by today's buy count, clamped so counts past the table reuse its
        // last entry: with prices {10, 20, 50}, times 0 costs 10 and times 5 costs 50. A missing
        // config or an empty table gives 0.
        return conf.vital_cash_price[Mathf.Clamp(times, 0, conf.vital_cash_price.Length - 1)];
    }

    /// <summary>
    /// Shows the stamina the server reports; delta and reason say what changed it.
    /// </summary>
    public void SetVital(int vital, int timesToday, int delta, int reason)
    {
        VITAL_BUY_CONFIG conf = UEDataUtil.GetVitalBuyConfig();
        if (_vitalLabel != null && UEGlobal.GetHostTreasure() != null)
            _vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr(false);
        if (_addLabel != null)
            _addLabel.text = conf != null ? "+" + conf.vital_add_each_time : string.Empty;
        // Without Free, this shows the price of the next buy, picked by timesToday.
        if (_priceLabel != null)
            _priceLabel.text = Free ? UEGlobal.GetString("VITAL_BUY_FREE") : GetPrice(conf, timesToday).ToString();
        if (_timesLabel != null)
            _timesLabel.text = timesToday.ToString();
        if (_itemNumLabel != null)
        {
            UEHostPackSet packSet = UEGlobal.GetHostPackSet();
            // A missing config or pack shows 0 items.
            _itemNumLabel.text = conf != null && packSet != null ? packSet.GetItemNum(conf.vital_buy_item_tid).ToString() : "0";
        }
        DisplayMoney();
    }

    public void DisplayMoney()
    {
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (_moneyLabel != null && treasure != null)
            _moneyLabel.text = treasure.Money.ToString();
    }

    private void Send(bool useItem)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        UEGSC2SBuyVital cmd = new UEGSC2SBuyVital();
        cmd.use_item = (byte)(useItem ? 1 : 0);
        cmd.free = (byte)(Free ? 1 : 0);
        session.SendGameData(cmd);
        // Free is cleared only once a request has gone out; with no session, nothing is sent and
        // Free stays set.
        Free = false;
    }

    private void OnBuyClick()
    {
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        VITAL_BUY_CONFIG conf = UEDataUtil.GetVitalBuyConfig();
        if (treasure == null || conf == null)
        {
            return;
        }
        // A free step skips the cash check. Otherwise CheckCash tests the price for the host's
        // current buy count and stops the purchase when the host can't pay.
        if (!Free)
        {
            long lack = 0;
            if (!treasure.CheckCash(GetPrice(conf, treasure.VitalBuyTimes), ref lack, true, true))
            {
                return;
            }
        }
        Send(false);
    }

    // Uses a stamina item of the bag instead of diamonds
    private void OnItemClick()
    {
        VITAL_BUY_CONFIG conf = UEDataUtil.GetVitalBuyConfig();
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        // A missing config or pack counts as having no item and shows the lack notice instead of
        // sending.
        if (conf == null || packSet == null || packSet.GetItemNum(conf.vital_buy_item_tid) <= 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VITAL_ITEM_LACK"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        Send(true);
    }
}
