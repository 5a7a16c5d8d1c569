/*
 * Shows two purchasable maids side by side, a valet and a woman, each with a 3D preview, price,
 * livability requirement and buy and use buttons. OnInit builds each preview from its config id
 * and wires the buttons. The click handlers send buy or activate commands to the server, or open a
 * top-up path chosen by the maid's buy type. Tick calls Refresh each time mCounter's period fills.
 * Refresh rereads the maid configs, the host's item count and cash, and which maids are bought and
 * current, then toggles nodes and colours to match. Each half is updated only when all of its
 * bound widgets are set.
 */
using UnityEngine;

public class DlgMaid : DlgPanel
{
    /// <summary>
    /// Config ids for the two maids; each is used as template id, maid id, buy and activate
    /// argument, and config lookup key.
    /// </summary>
    public int maidTidValet = 10071;
    public int maidTidWoman = 10070;

    /// <summary>
    /// Appearance index copied into the valet preview's MaidInfo.
    /// </summary>
    public int outwardValetIndex = 0;
    public DlgMaidDemoPlayer maidValet = null;
    public GameObject HaveBuyNodeValet = null;
    public DlgButton UseBtnValet = null;
    public GameObject HaveUsedNodeValet = null;
    public GameObject BuyNodeValet = null;
    public DlgInventoryItem CoinItemValet = null;
    public DlgButton CoinItemBtnValet = null;
    public UISprite CashSpriteValet = null;
    public UILabel priceLabelValet = null;
    public DlgButton AddLinkBtnValet = null;
    /// <summary>
    /// Link id run by the link-operate manager when the valet's add button is pressed and the buy
    /// type is COIN or COMPLEMENT.
    /// </summary>
    public int linkIdValet = 0;
    public DlgButton BuyBtnValet = null;
    public GameObject CashComplementTipValet = null;
    public UILabel needlivabelLabelValet = null;

    /// <summary>
    /// Woman-side counterparts of the valet fields above, used the same way.
    /// </summary>
    public int outwardWomanIndex = 0;
    public DlgMaidDemoPlayer maidWoman = null;
    public GameObject HaveBuyNodeWoman = null;
    public DlgButton UseBtnWoman = null;
    public GameObject HaveUsedNodeWoman = null;
    public GameObject BuyNodeWoman = null;
    public DlgInventoryItem CoinItemWoman = null;
    public DlgButton CoinItemBtnWoman = null;
    public UISprite CashSpriteWoman = null;
    public UILabel priceLabelWoman = null;
    public DlgButton AddLinkBtnWoman = null;
    /// <summary>
    /// Link id run by the link-operate manager for the woman's add button under COIN or COMPLEMENT.
    /// </summary>
    public int linkIdWoman = 0;
    public DlgButton BuyBtnWoman = null;
    public GameObject CashComplementTipWoman = null;
    public UILabel needlivabelLabelWoman = null;

    /// <summary>
    /// Paces Refresh from Tick; OnInit replaces this instance with a fresh one.
    /// </summary>
    UECounter mCounter = new UECounter();

    public override void OnInit()
    {
        base.OnInit();
        //fresh
        mCounter = new UECounter();
        // Refresh runs once this period fills in Tick, counted in the units returned by
        // UEGlobal.GetTickTime.
        mCounter.period = 1000;
        mCounter.Reset(true);

        //ValetPart
        if (maidValet != null)
        {
            // Tid and Mid both take the config id; the demo player builds its preview maid from
            // this info.
            MaidInfo info = new MaidInfo();
            info.outwardIndex = outwardValetIndex;
            info.Tid = (uint)maidTidValet;
            info.Mid = maidTidValet;
            maidValet.Init(info);
        }
        if (CoinItemValet != null)
        {
            CoinItemValet.SetItem(2523);///安居金币道具
        }
        if (CoinItemBtnValet != null)
        {
            // Both coin buttons share one handler, because both slots show the same item id.
            CoinItemBtnValet.SetOnClickCallback(CoinItemBtnOnclick);
        }

        if (AddLinkBtnValet != null)
        {
            AddLinkBtnValet.SetOnClickCallback(AddLinkBtnValetOnclick);
        }

        if (BuyBtnValet != null)
        {
            BuyBtnValet.SetOnClickCallback(BuyMaidBtnValetOnlcik);
        }

        if (UseBtnValet != null)
        {
            UseBtnValet.SetOnClickCallback(UseBtnValetOnclick);
        }

        //WomenPart
        if (maidWoman != null)
        {
            MaidInfo info = new MaidInfo();
            info.outwardIndex = outwardWomanIndex;
            info.Tid = (uint)maidTidWoman;
            info.Mid = maidTidWoman;
            maidWoman.Init(info);
        }

        if (CoinItemWoman != null)
        {
            CoinItemWoman.SetItem(2523);///安居金币道具
        }

        if (CoinItemBtnWoman != null)
        {
            CoinItemBtnWoman.SetOnClickCallback(CoinItemBtnOnclick);
        }

        if (AddLinkBtnWoman != null)
        {
            AddLinkBtnWoman.SetOnClickCallback(AddLinkBtnWomanOnclick);
        }

        if (BuyBtnWoman != null)
        {
            BuyBtnWoman.SetOnClickCallback(BuyMaidBtnWomanOnlcik);
        }

        if (UseBtnWoman != null)
        {
            UseBtnWoman.SetOnClickCallback(UseBtnWomanOnclick);
        }

    }
    /// <summary>
    /// Asks the server to make the valet the current maid; Refresh hides this button once the maid
    /// manager reports the valet as current.
    /// </summary>
    public void UseBtnValetOnclick()
    {
        UEC2SCmd.HomeActiveMaid(maidTidValet);
        
    }
    public void UseBtnWomanOnclick()
    {
        UEC2SCmd.HomeActiveMaid(maidTidWoman);
    }
    /// <summary>
    /// The buy command is sent only when the maid manager exists and isMaidCanBuy accepts the
    /// valet; otherwise this click does nothing.
    /// </summary>
    public void BuyMaidBtnValetOnlcik()
    {
        if (UEGlobal.GetHomeMaidMan() != null && UEGlobal.GetHomeMaidMan().isMaidCanBuy((uint)maidTidValet, true))
        {
            UEC2SCmd.HomeBuyMaid(maidTidValet);
        }
    }
    /// <summary>
    /// Same gate as the valet purchase, checked against the woman's config id.
    /// </summary>
    public void BuyMaidBtnWomanOnlcik()
    {
        if (UEGlobal.GetHomeMaidMan() != null && UEGlobal.GetHomeMaidMan().isMaidCanBuy((uint)maidTidWoman, true))
        {
            UEC2SCmd.HomeBuyMaid(maidTidWoman);
        }
    }

    /// <summary>
    /// Picks the top-up path from the valet's buy type: CASH opens the charge dialog on its charge
    /// tab, while COIN and COMPLEMENT run linkIdValet. Any other type, or a missing config, does
    /// nothing.
    /// </summary>
    public void AddLinkBtnValetOnclick()
    {
        DataMan data_man = UEGlobal.GetDataMan();
        if (data_man == null)
            return;

        DATA_TYPE data_type;
        MAID_CONFIG cfg = data_man.GetData((uint)maidTidValet, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MAID_CONFIG;
        if (cfg == null)
            return;

        if (cfg != null)
        {
            if (cfg.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.CASH)
            {
                DlgChargeMain main = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
                if (main != null)
                {
                    main.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
                }
            }
            else if (cfg.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COIN || cfg.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COMPLEMENT)
            {
                if (UEGlobal.GetLinkOperateMan() != null)
                {
                    UEGlobal.GetLinkOperateMan().LinkOperate(linkIdValet, string.Empty);
                }
            }
        }
    }
    /// <summary>
    /// Same routing as AddLinkBtnValetOnclick, using the woman's config and linkIdWoman.
    /// </summary>
    public void AddLinkBtnWomanOnclick()
    {
        DataMan data_man = UEGlobal.GetDataMan();
        if (data_man == null)
            return;

        DATA_TYPE data_type;
        MAID_CONFIG cfg = data_man.GetData((uint)maidTidWoman, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MAID_CONFIG;
        if (cfg == null)
            return;

        if (cfg != null)
        {
            if (cfg.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.CASH)
            {
                DlgChargeMain main = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
                if (main != null)
                {
                    main.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
                }
            }
            else if (cfg.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COIN || cfg.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COMPLEMENT)
            {
                if (UEGlobal.GetLinkOperateMan() != null)
                {
                    UEGlobal.GetLinkOperateMan().LinkOperate(linkIdWoman, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Shows the item hover for the same item id that both coin slots display.
    /// </summary>
    public void CoinItemBtnOnclick()
    {
        UIUtility.ShowIvtrItemHover(2523, DlgEquipHover.From.Other);///安居金币道具
    }

    /// <summary>
    /// Rebuilds both halves from current state, returning early without touching any widget if a
    /// manager or either config is missing.
    /// </summary>
    public void Refresh()
    {
        DataMan data_man = UEGlobal.GetDataMan();
        UEHomeMaidMan homeMaidMan = UEGlobal.GetHomeMaidMan();
        UEHomeLandMan homeLandMan = UEGlobal.GetHomelandMan();
        if (data_man == null || homeMaidMan == null || homeLandMan == null)
            return;

        DATA_TYPE data_type;
        MAID_CONFIG cfgValet = data_man.GetData((uint)maidTidValet, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MAID_CONFIG;
        if (cfgValet == null)
            return;
        MAID_CONFIG cfgWoman = data_man.GetData((uint)maidTidWoman, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MAID_CONFIG;
        if (cfgWoman == null)
            return;

        // Host's count of the coin item, left at 0 without a pack set; the COIN and COMPLEMENT
        // price checks use it.
        int num = 0;
        if (UEGlobal.GetHostPackSet() != null)
        {
            num = UEGlobal.GetHostPackSet().GetItemNum(2523, true);///安居金币道具
        }

        //刷新按钮状态
        uint presentMaidTid = 0;
        // With no current maid, presentMaidTid stays 0, so a bought maid shows its Use button and
        // hides its used marker.
        if (homeMaidMan.GetCurentMaid() != null)
        {
            presentMaidTid = homeMaidMan.GetCurentMaid().Tid;
        }
        if (HaveBuyNodeValet != null && UseBtnValet != null && HaveUsedNodeValet != null && BuyNodeValet != null)
        {
            // Bought maids show the owned node with either the used marker or the Use button,
            // never both; unbought maids show the buy node instead.
            if (homeMaidMan.isMaidHaveBuy((uint)maidTidValet))
            {
                HaveBuyNodeValet.SetActive(true);
                BuyNodeValet.SetActive(false);
                HaveUsedNodeValet.SetActive(presentMaidTid == maidTidValet ? true : false);
                UseBtnValet.gameObject.SetActive(!(presentMaidTid == maidTidValet ? true : false));
            }
            else
            {
                HaveBuyNodeValet.SetActive(false);
                BuyNodeValet.SetActive(true);
            }
        }
        // Same toggling as the valet block, for the woman's nodes and config id.
        if (HaveBuyNodeWoman != null && UseBtnWoman != null && HaveUsedNodeWoman != null && BuyNodeWoman != null)
        {
            if (homeMaidMan.isMaidHaveBuy((uint)maidTidWoman))
            {
                HaveBuyNodeWoman.SetActive(true);
                BuyNodeWoman.SetActive(false);
                HaveUsedNodeWoman.SetActive(presentMaidTid == maidTidWoman ? true : false);
                UseBtnWoman.gameObject.SetActive(!(presentMaidTid == maidTidWoman ? true : false));
            }
            else
            {
                HaveBuyNodeWoman.SetActive(false);
                BuyNodeWoman.SetActive(true);
            }
        }


        //Valet
        if (CashSpriteValet != null && CashComplementTipValet != null && CoinItemValet != null && priceLabelValet != null && needlivabelLabelValet !=null)
        {
            UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
            if (hostTreasure != null)
            {
                priceLabelValet.text = cfgValet.price.ToString();

                needlivabelLabelValet.text = string.Format(UEGlobal.GetString("HOME_MAID_NEED_LIVABLE"), cfgValet.need_livable);
                // Red when the home's livability is below the requirement and green otherwise, so
                // an equal value counts as enough.
                needlivabelLabelValet.color = homeLandMan.GetHostHomeLivable() < cfgValet.need_livable ? Color.red : Color.green;
                // COIN prices are paid in the item alone; e.g. a price of 50 with 49 items shows
                // red, and with 50 items green.
                if (cfgValet.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COIN)
                {
                    CoinItemValet.gameObject.SetActive(true);
                    CashSpriteValet.gameObject.SetActive(false);
                    CashComplementTipValet.gameObject.SetActive(false);
                    priceLabelValet.color = num < cfgValet.price ? Color.red : Color.green;
                }
                else if (cfgValet.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.CASH)
                {
                    CoinItemValet.gameObject.SetActive(false);
                    CashSpriteValet.gameObject.SetActive(true);
                    CashComplementTipValet.gameObject.SetActive(false);
                    long deltaCash = 0;
                    bool bEnought = hostTreasure.CheckCash(cfgValet.price, ref deltaCash, false, false);
                    priceLabelValet.color = bEnought ? Color.green : Color.red;
                }
                else if (cfgValet.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COMPLEMENT)
                {
                    CoinItemValet.gameObject.SetActive(true);
                    CashSpriteValet.gameObject.SetActive(false);
                    CashComplementTipValet.gameObject.SetActive(true);
                    long deltaCash = 0;
                    bool bEnought = false;
                    if (cfgValet.price <= num)
                    {
                        bEnought = true;
                    }
                    else
                    {
                        bEnought = hostTreasure.CheckCash(cfgValet.price - num, ref deltaCash, false, false);
                    }
                    priceLabelValet.color = bEnought ? Color.green : Color.red;
                }
            }
        }

        //Woman
        if (CashSpriteWoman != null && CashComplementTipWoman != null && CoinItemWoman != null && priceLabelWoman != null && needlivabelLabelWoman != null)
        {
            UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
            if (hostTreasure != null)
            {
                priceLabelWoman.text = cfgWoman.price.ToString();

                needlivabelLabelWoman.text = string.Format(UEGlobal.GetString("HOME_MAID_NEED_LIVABLE"), cfgWoman.need_livable);
                needlivabelLabelWoman.color = homeLandMan.GetHostHomeLivable() < cfgWoman.need_livable ? Color.red : Color.green;
                if (cfgWoman.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COIN)
                {
                    CoinItemWoman.gameObject.SetActive(true);
                    CashSpriteWoman.gameObject.SetActive(false);
                    CashComplementTipWoman.gameObject.SetActive(false);
                    priceLabelWoman.color = num < cfgWoman.price ? Color.red : Color.green;
                }
                else if (cfgWoman.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.CASH)
                {
                    CoinItemWoman.gameObject.SetActive(false);
                    CashSpriteWoman.gameObject.SetActive(true);
                    CashComplementTipWoman.gameObject.SetActive(false);
                    long deltaCash = 0;
                    bool bEnought = hostTreasure.CheckCash(cfgWoman.price, ref deltaCash, false, false);
                    priceLabelWoman.color = bEnought ? Color.green : Color.red;
                }
                else if (cfgWoman.maid_buy_type == (int)HomeMaidMan.maid_buy_type_enum.COMPLEMENT)
                {
                    CoinItemWoman.gameObject.SetActive(true);
                    CashSpriteWoman.gameObject.SetActive(false);
                    CashComplementTipWoman.gameObject.SetActive(true);
                    long deltaCash = 0;
                    bool bEnought = false;
                    if (cfgWoman.price <= num)
                    {
                        bEnought = true;
                    }
                    else
                    {
                        bEnought = hostTreasure.CheckCash(cfgWoman.price - num, ref deltaCash, false, false);
                    }
                    priceLabelWoman.color = bEnought ? Color.green : Color.red;
                }
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        // mCounter advances by the engine tick time; once full, Refresh runs and the counter
        // restarts, so the next Refresh waits another whole period.
        if (mCounter != null)
        {
            mCounter.IncCounter(UEGlobal.GetTickTime());
            if (mCounter.IsFull())
            {
                Refresh();
                mCounter.Reset(false);
            }
        }
    }

}
