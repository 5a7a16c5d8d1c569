/// <summary>
/// Shows one furniture entry in a scrolling list: its icon, name and livable value, its owned and
/// in-use counts, and which one of the buy, already-bought, unusable or upgrade nodes is visible.
/// Init stores the furniture id and the shop flag, starts a counter and draws the cell once. Tick
/// then redraws it each time the counter fills, so counts and node states follow changes made
/// elsewhere. Every draw reads the furniture config and the homeland and upgrade managers afresh,
/// and draws nothing if any of them is missing.
/// </summary>
internal class DlgHomeFurnitureCell : DlgScrollCell
{
    //DEBUG
    public UILabel CmdTidLabel;

    public UISprite furnitureIcon;
    public UILabel furnitureNameLabel;
    public UILabel livableNum;
    public UILabel ownNumLabel;

    public UnityEngine.GameObject BuyOneMoreNode;
    public UnityEngine.GameObject HaveBuyOneNode;
    public UnityEngine.GameObject isUingNode;

    public UnityEngine.GameObject CanNotUseNode;
    public UnityEngine.GameObject CanUpgradeNode;

    private UECounter mCounter;
    private uint Tid;
    private bool isInShop;

    public void Init(uint dataId, bool isShop)
    {
        // Each Init replaces the counter, so binding the cell to a new id restarts the refresh
        // interval from zero.
        mCounter = new UECounter();
        // Tick redraws the cell after this many units of accumulated tick time.
        mCounter.period = 1000;
        mCounter.Reset(false);
        Tid = dataId;

        isInShop = isShop;

        if (CmdTidLabel != null)
        {
            CmdTidLabel.text = Tid.ToString();
            // The id label is filled whenever it exists but is only visible when the debug config
            // asks for ids.
            CmdTidLabel.gameObject.SetActive(UEGlobal.GetConfig().DebugSet.showID);
        }

        Refresh();
    }

    private void Refresh()
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null)
        {
            return;
        }
        DATA_TYPE dataType;
        FURNITURE_CONFIG furnitureInfo = dataMan.GetData(Tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
        UEHomeLandMan qLandMan = UEGlobal.GetHomelandMan();
        UEHomeFunitureUpgradeMan upgradeMan = UEGlobal.GetHomeFunitureUpgradeMan();
        // Any missing piece stops the whole draw, so every widget keeps whatever it showed before.
        if (furnitureInfo == null || qLandMan == null || qLandMan.GetCurrentHouseXML() == null || upgradeMan == null)
        {
            return;
        }
        if (furnitureIcon != null)
        {
            UEUITools.SetSpriteName(furnitureIcon, UIUtility.GetIconName(furnitureInfo.icon_id));
        }

        //更改按钮状态
        bool isCanUpgradeBase = upgradeMan.CanUpgradeBase(Tid);
        // The four nodes are switched only when all of them are assigned. Precedence below is an
        // upgradable base first, then a house type mismatch, then the logic type.
        if (BuyOneMoreNode != null && HaveBuyOneNode != null
            && CanNotUseNode != null && CanUpgradeNode != null)
        {
            if (isCanUpgradeBase)//升级家园基地是特殊处理
            {
                BuyOneMoreNode.SetActive(false);
                HaveBuyOneNode.SetActive(false);
                CanNotUseNode.SetActive(false);
                CanUpgradeNode.SetActive(true);

            }
            else if ((furnitureInfo.home_type & qLandMan.GetCurrentHouseTypeMask()) == 0)
            {
                BuyOneMoreNode.SetActive(false);
                HaveBuyOneNode.SetActive(false);
                CanNotUseNode.SetActive(true);
                CanUpgradeNode.SetActive(false);
              
            }
            else
            {
                CanNotUseNode.SetActive(false);
                CanUpgradeNode.SetActive(false);

                //根据直物品类型区分，单品或leadcount类的
                FurnitureLogicType logicType = UEHomeFurnitureMan.GetLogicType((UEHomeFurnitureType)furnitureInfo.furniture_type);
                // For logic types other than these two, the buy and bought nodes are left as they
                // were.
                if (logicType == FurnitureLogicType.OtherCustom)
                {
                    BuyOneMoreNode.SetActive(true);
                    HaveBuyOneNode.SetActive(false);
                }
                else if (logicType == FurnitureLogicType.SingleFixed)
                {
                    // Element 0 of the count array decides: zero shows the buy node, anything else
                    // the bought node.
                    if (qLandMan.GetFurnitureNumByTid(Tid)[0] == 0)
                    {
                        BuyOneMoreNode.SetActive(true);
                        HaveBuyOneNode.SetActive(false);
                    }
                    else
                    {
                        BuyOneMoreNode.SetActive(false);
                        HaveBuyOneNode.SetActive(true);
                    }
                }
            }
        }

        if (furnitureNameLabel != null)
        {
            furnitureNameLabel.text = furnitureInfo.name;
        }

        if (livableNum != null)
        {
            livableNum.text = furnitureInfo.livable_value.ToString();
        }

        if (ownNumLabel != null && isUingNode != null)
        {
            // Example: counts {3, 1} give "1/3". The label shows only when element 0 is above
            // zero, the in-use node only when element 1 is, and both stay hidden for an upgradable
            // base.
            int[] furnitureNum = qLandMan.GetFurnitureNumByTid(Tid);
            ownNumLabel.text = furnitureNum[1] + "/" + furnitureNum[0];
            ownNumLabel.gameObject.SetActive(furnitureNum[0] > 0 && !isCanUpgradeBase);
            isUingNode.SetActive(furnitureNum[1] > 0 && !isCanUpgradeBase);
        }

        // An upgradable base always sets its red point from the upgrade check. Other cells set it
        // from the compose check only when bound in shop mode, so outside the shop their red point
        // is not touched here.
        if (isCanUpgradeBase)
        {
            ShowRedPoint(upgradeMan.CanUpgrade(Tid, false), DlgButton.RedPointType.Red);
        }
        else
        {
            if (this.isInShop)
            {
                ShowRedPoint(qLandMan.isFurnitureCanCompose(Tid, false), DlgButton.RedPointType.Red);
            }
        }


    }

    protected override void Tick()
    {
        base.Tick();
        if (mCounter != null)
        {
            // Refresh runs on the tick that fills the counter, and Reset then starts the next
            // interval.
            mCounter.IncCounter(UEGlobal.GetTickTime());
            if (mCounter.IsFull())
            {
                Refresh();
                mCounter.Reset(false);
            }
        }
    }
}
