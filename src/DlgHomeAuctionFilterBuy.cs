/*
 * Drives a panel for buying a home interior type or upgrading the one the host already owns.
 * OnInit wires the buttons and tab view, reads the list of type template ids, asks the server for
 * stock and runs ReFresh. The server reply comes in through SetHomeAllHouseData, which stores the
 * remaining count and runs ReFresh again. ReFresh compares the selected index with the host's
 * owned type and the stock to pick a HouseBuyState, then toggles the matching nodes and fills in
 * price, name and picture. Tick re-reads home cash about every second and sends another stock
 * query about ten seconds after each reply. The buy and upgrade buttons confirm with a message box
 * and then send the request, using the finalPrice and targetType set by the last price refresh.
 */
using UnityEngine;

public class DlgHomeAuctionFilterBuy : DlgPanel
{
    /// <summary>
    /// Outcome that ReFresh chooses for the selected type. NotInit lasts only until the first
    /// ReFresh in OnInit, and Count is never assigned in this class.
    /// </summary>
    public enum HouseBuyState
    {
        NotInit = -1,
        MyIndoorType,
        CanBuy,
        CanUpdate,
        CanNotBuy,
        SoldOut,
        Count
    }

    public DlgButton help_Btn;
    public UILabel homeCash_Label;
    public DlgButton homeCash_Button;
    public UISprite homeCash_Sprite;

    /// <summary>
    /// Milliseconds between home cash label updates driven by fresh_counter in Tick.
    /// </summary>
    private const int FRESH_PERIOD = 1000;
    private UECounter fresh_counter;

    public UILabel houseLeftNum_Label;

    /// <summary>
    /// Counts toward the next stock query. Tick pauses it after sending a query and
    /// SetHomeAllHouseData resumes it, so after a timed query the next wait starts only when a
    /// reply arrives.
    /// </summary>
    private UECounter refreshCounter;


    public DlgButton preType_Btn;
    public DlgButton nextType_Btn;
    public UILabel houseType_Label;
    public DlgSimpleTabView homeType_TabView;
    /// <summary>
    /// Picture asset paths, indexed like indoorTids. RefreshTextrue loads nothing for indices at or
    /// past its end.
    /// </summary>
    public string[] texturePath_Str;
    public UITexture houseType_Texture;
    /// <summary>
    /// One node per type index; ReFreshInfo activates only the one at selected_hometype_index.
    /// </summary>
    public GameObject[] houseType_Nodes;
    public GameObject myIndoor_Node;

    public GameObject canNotBuy_Node;
    public GameObject canBuy_Node;
    public GameObject soldOut_Node;
    public GameObject forInSell_Node;

    public DlgButton canBuy_Btn;
    public DlgButton canUpgrade_Btn;

    public UILabel priceCanBuy_Label;
    public UILabel priceCompCanUpdate_Label;
    public UILabel priceOriCanUpdate_Label;

    /// <summary>
    /// Config template ids of the interior types, read from the client special config in OnInit. A
    /// position in this array is the type index shared by the tab view, the arrows, the nodes and
    /// the textures.
    /// </summary>
    private int[] indoorTids;
    private int selected_hometype_index;

    private int pre_selected_index;
    private const int DATA_FRESH_PERIOD = 10000;

    /// <summary>
    /// Remaining stock from the last server reply. It is 0 until that reply, so ReFresh picks
    /// SoldOut unless the selected type is the owned one.
    /// </summary>
    private int houseNum;

    /// <summary>
    /// Read by RefreshPrice and by the buy and upgrade handlers, which act only in CanBuy or
    /// CanUpdate respectively.
    /// </summary>
    private HouseBuyState buyState;

    /// <summary>
    /// Set by RefreshPrice. finalPrice is checked against home cash and shown in the confirmation,
    /// and targetType is what the confirm callbacks send.
    /// </summary>
    private int finalPrice;
    private int targetType;
    /// <summary>
    /// Texture size captured in OnInit, so HouseTextureLoaded can restore the designed size after
    /// each load.
    /// </summary>
    private int textureHigh;
    private int texturewidth;

    /// <summary>
    /// Display name of the selected type, set by ReFreshInfo and inserted into the confirmation
    /// text.
    /// </summary>
    private string indoorTypeName;

    /// <summary>
    /// Prepares the timers and widgets, starts all five state nodes, both action buttons and both
    /// arrows hidden, then selects type 0 and requests stock. indoorTids and the texture size must
    /// be read before ReFresh, because ReFresh indexes indoorTids and loads a picture.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        fresh_counter = new UECounter();
        fresh_counter.period = FRESH_PERIOD;
        fresh_counter.Reset(false);
        fresh_counter.pause = false;

        if (homeCash_Button != null)
        {
            homeCash_Button.SetOnClickCallback(OnHomeCashButtionClick);
        }

        DATA_TYPE type;
        // Looks up the home cash item's essence data only to show its icon on the cash sprite.
        var item =
            (DATA_ESSENCE)UEGlobal.GetDataMan().GetData(2523u, ID_SPACE.ID_SPACE_ESSENCE, out type);
        if (item != null && homeCash_Sprite != null)
        {
            UEUITools.SetSpriteName(homeCash_Sprite, UIUtility.GetIconName(item.item_prop.icon_path));
        }

        UpdateHomeCashInfo();

        refreshCounter = new UECounter();
        refreshCounter.pause = false;
        refreshCounter.period = DATA_FRESH_PERIOD;
        refreshCounter.Reset(false);

        if (houseLeftNum_Label != null)
        {
            houseLeftNum_Label.text = string.Empty;
        }


        if (homeType_TabView != null)
        {
            homeType_TabView.Init(OnSelectPageCallback);
            // Starts the tab view on the first cell, matching selected_hometype_index = 0 set
            // below.
            homeType_TabView.UpdateView(0);
        }

        if (preType_Btn != null)
        {
            // The arrows start hidden; RefreshTypeBtn shows them once indoorTids is known.
            preType_Btn.gameObject.SetActive(false);
            preType_Btn.SetOnClickCallback(OnPreTypeBtnClick);
        }

        if (nextType_Btn != null)
        {
            nextType_Btn.gameObject.SetActive(false);
            nextType_Btn.SetOnClickCallback(OnNextTypeBtnClick);
        }

        if (houseType_Label != null)
        {
            houseType_Label.text = string.Empty;
        }

        if (myIndoor_Node != null)
        {
            myIndoor_Node.gameObject.SetActive(false);
        }

        if (canNotBuy_Node != null)
        {
            canNotBuy_Node.gameObject.SetActive(false);
        }

        if (canBuy_Node != null)
        {
            canBuy_Node.gameObject.SetActive(false);
        }

        if (soldOut_Node != null)
        {
            soldOut_Node.gameObject.SetActive(false);
        }

        if (forInSell_Node != null)
        {
            forInSell_Node.gameObject.SetActive(false);
        }

        if (canBuy_Btn != null)
        {
            canBuy_Btn.gameObject.SetActive(false);
            canBuy_Btn.SetOnClickCallback(OnBuyBtnClick);
        }

        if (canUpgrade_Btn != null)
        {
            canUpgrade_Btn.gameObject.SetActive(false);
            canUpgrade_Btn.SetOnClickCallback(OnUpdateBtnClick);
        }

        if (help_Btn != null)
        {
            help_Btn.SetOnClickCallback(this.OnHelpBtnClickCallBack);
        }

        if (priceCanBuy_Label != null)
        {
            priceCanBuy_Label.text = string.Empty;
        }

        if (priceCompCanUpdate_Label != null)
        {
            priceCompCanUpdate_Label.text = string.Empty;
        }

        if (priceOriCanUpdate_Label != null)
        {
            priceOriCanUpdate_Label.text = string.Empty;
        }

        houseNum = 0;

        selected_hometype_index = 0;

        buyState = HouseBuyState.NotInit;


        indoorTids = UEGlobal.GetClientSpecialConf().indoorTypeTids;

        if (houseType_Texture != null)
        {
            textureHigh = houseType_Texture.height;
            texturewidth = houseType_Texture.width;
        }

        // houseNum is still 0 here, so the panel first shows SoldOut until the server reply
        // arrives, unless type 0 is the owned type.
        ReFresh();
        // RefreshTypeBtn calls ReFresh again when both arrows exist and there are at least two
        // types.
        RefreshTypeBtn();

        // Sends the first stock query; SetHomeAllHouseData takes the matching reply type.
        AskRreshAllHouseInfo();
    }

    public void AskRreshAllHouseInfo()
    {
        UEC2SCmd.HomeInventoryQuery();
    }

    /// <summary>
    /// Applies a stock reply and ignores null. It resumes the query timer that Tick paused, shows
    /// the count through the HOME_NORMAL_HOUSE_LEFT_NUM format, and reruns ReFresh so the state
    /// reflects the new stock.
    /// </summary>
    public void SetHomeAllHouseData(UEGSS2CHomeInvertoryQueryRe cmd)
    {
        if (cmd == null)
            return;

        if (refreshCounter != null)
        {
            refreshCounter.pause = false;
        }

        houseNum = cmd.num;

        if (houseLeftNum_Label != null)
        {
            houseLeftNum_Label.text = string.Format(UEGlobal.GetString("HOME_NORMAL_HOUSE_LEFT_NUM"),
                cmd.num);
        }

        ReFresh();
    }

    /// <summary>
    /// Picks buyState from the host's owned type (-1 when there is no homeland manager), the
    /// selected index and houseNum. The order of the checks matters: a host with no house can buy
    /// any type while stock lasts, and an owned type always shows as owned. After that, zero stock
    /// wins over upgrade or lower. Example: with owned type 1 and stock 5, selecting 2 gives
    /// CanUpdate and selecting 0 gives CanNotBuy; with stock 0 both give SoldOut.
    /// </summary>
    public void ReFresh()
    {
        var indoor = -1;
        UEHomeLandMan homelandman = UEGlobal.GetHomelandMan();
        if (homelandman != null)
        {
            // The selected index is compared directly with this value, so a position in indoorTids
            // is treated as being on the same scale as the host's interior type.
            indoor = homelandman.GetHostInDoorType();
        }

        if (indoor < 0 && houseNum > 0)
        {
            // buyState is set before SetCanBuy because SetCanBuy calls RefreshPrice, which
            // switches on buyState.
            buyState = HouseBuyState.CanBuy;
            SetCanBuy();
        }
        else if (selected_hometype_index == indoor)
        {
            buyState = HouseBuyState.MyIndoorType;
            SetMyIndoor();
        }
        else if (houseNum <= 0)
        {
            buyState = HouseBuyState.SoldOut;
            SetSoldOut();
        }
        else if (selected_hometype_index > indoor)
        {
            buyState = HouseBuyState.CanUpdate;
            SetCanUpdate();
        }
        else if (selected_hometype_index < indoor)
        {
            buyState = HouseBuyState.CanNotBuy;
            SetCanNotBuy();
        }
        // The name, nodes and picture follow the selection whatever state was chosen.
        ReFreshInfo();
        RefreshTextrue();
    }

    /// <summary>
    /// Shows the buy area with the sold-out mark but offers no action button.
    /// </summary>
    private void SetSoldOut()
    {
        if (myIndoor_Node != null)
        {
            myIndoor_Node.gameObject.SetActive(false);
        }

        if (canNotBuy_Node != null)
        {
            canNotBuy_Node.gameObject.SetActive(false);
        }

        if (canBuy_Node != null)
        {
            canBuy_Node.gameObject.SetActive(true);
        }

        if (soldOut_Node != null)
        {
            soldOut_Node.gameObject.SetActive(true);
        }

        if (forInSell_Node != null)
        {
            forInSell_Node.gameObject.SetActive(false);
        }

        if (canUpgrade_Btn != null)
        {
            canUpgrade_Btn.gameObject.SetActive(false);
        }

        if (canBuy_Btn != null)
        {
            canBuy_Btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the buy area, the for-sale mark and the buy button, then fills the single price label
    /// through RefreshPrice.
    /// </summary>
    private void SetCanBuy()
    {
        if (myIndoor_Node != null)
        {
            myIndoor_Node.gameObject.SetActive(false);
        }

        if (canNotBuy_Node != null)
        {
            canNotBuy_Node.gameObject.SetActive(false);
        }

        if (canBuy_Node != null)
        {
            canBuy_Node.gameObject.SetActive(true);
        }

        if (soldOut_Node != null)
        {
            soldOut_Node.gameObject.SetActive(false);
        }

        if (forInSell_Node != null)
        {
            forInSell_Node.gameObject.SetActive(true);
        }

        if (canUpgrade_Btn != null)
        {
            canUpgrade_Btn.gameObject.SetActive(false);
        }

        if (canBuy_Btn != null)
        {
            canBuy_Btn.gameObject.SetActive(true);
        }
        RefreshPrice();
    }

    /// <summary>
    /// Shows only the can-not-buy node; ReFresh uses this when the selected index is below the
    /// owned type.
    /// </summary>
    private void SetCanNotBuy()
    {
        if (myIndoor_Node != null)
        {
            myIndoor_Node.gameObject.SetActive(false);
        }

        if (canNotBuy_Node != null)
        {
            canNotBuy_Node.gameObject.SetActive(true);
        }

        if (canBuy_Node != null)
        {
            canBuy_Node.gameObject.SetActive(false);
        }

        if (soldOut_Node != null)
        {
            soldOut_Node.gameObject.SetActive(false);
        }

        if (forInSell_Node != null)
        {
            forInSell_Node.gameObject.SetActive(false);
        }

        if (canUpgrade_Btn != null)
        {
            canUpgrade_Btn.gameObject.SetActive(false);
        }

        if (canBuy_Btn != null)
        {
            canBuy_Btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Like SetCanBuy but shows the upgrade button. RefreshPrice fills the compensated and original
    /// price labels.
    /// </summary>
    private void SetCanUpdate()
    {
        if (myIndoor_Node != null)
        {
            myIndoor_Node.gameObject.SetActive(false);
        }

        if (canNotBuy_Node != null)
        {
            canNotBuy_Node.gameObject.SetActive(false);
        }

        if (canBuy_Node != null)
        {
            canBuy_Node.gameObject.SetActive(true);
        }

        if (soldOut_Node != null)
        {
            soldOut_Node.gameObject.SetActive(false);
        }

        if (forInSell_Node != null)
        {
            forInSell_Node.gameObject.SetActive(true);
        }

        if (canUpgrade_Btn != null)
        {
            canUpgrade_Btn.gameObject.SetActive(true);
        }

        if (canBuy_Btn != null)
        {
            canBuy_Btn.gameObject.SetActive(false);
        }

        RefreshPrice();
    }

    /// <summary>
    /// Shows only the owned-type node and hides both action buttons.
    /// </summary>
    private void SetMyIndoor()
    {
        if (myIndoor_Node != null)
        {
            myIndoor_Node.gameObject.SetActive(true);
        }

        if (canNotBuy_Node != null)
        {
            canNotBuy_Node.gameObject.SetActive(false);
        }

        if (canBuy_Node != null)
        {
            canBuy_Node.gameObject.SetActive(false);
        }

        if (soldOut_Node != null)
        {
            soldOut_Node.gameObject.SetActive(false);
        }

        if (forInSell_Node != null)
        {
            forInSell_Node.gameObject.SetActive(false);
        }

        if (canUpgrade_Btn != null)
        {
            canUpgrade_Btn.gameObject.SetActive(false);
        }

        if (canBuy_Btn != null)
        {
            canBuy_Btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates only the node for the selected index. When that type's INDOOR_CONFIG exists, it
    /// sets the name from the string key HOME_TYPE_ plus the index, for example HOME_TYPE_2.
    /// indoorTypeName keeps its previous value if the config or the label is missing.
    /// </summary>
    private void ReFreshInfo()
    {
        if (houseType_Nodes != null)
        {
            for (var i = 0; i < houseType_Nodes.Length; i++)
            {
                if (houseType_Nodes[i] != null)
                {
                    if (i == selected_hometype_index)
                    {
                        houseType_Nodes[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        houseType_Nodes[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        var dataMan = UEGlobal.GetDataMan();
        if (dataMan != null)
        {
            DATA_TYPE type;
            var indoor = dataMan.GetData((uint)indoorTids[selected_hometype_index], ID_SPACE.ID_SPACE_CONFIG, out type) as
                INDOOR_CONFIG;
            if (houseType_Label != null && indoor != null)
            {
                indoorTypeName = UEGlobal.GetString("HOME_TYPE_" + selected_hometype_index);
                houseType_Label.text = indoorTypeName;
            }
        }
    }

    /// <summary>
    /// Does nothing outside CanBuy and CanUpdate, so finalPrice and targetType keep their last
    /// values in other states.
    /// </summary>
    private void RefreshPrice()
    {
        switch (buyState)
        {
            case HouseBuyState.CanBuy:
            {
                DATA_TYPE type;
                var indoor =
                    UEGlobal.GetDataMan()
                        .GetData((uint)indoorTids[selected_hometype_index], ID_SPACE.ID_SPACE_CONFIG, out type) as INDOOR_CONFIG;
                // A fresh purchase costs the full configured price.
                finalPrice = indoor.price;
                targetType = indoor.home_type;
                if (indoor != null && priceCanBuy_Label != null)
                {
                    priceCanBuy_Label.text = indoor.price.ToString();
                }
            }
                break;
            case HouseBuyState.CanUpdate:
            {
                DATA_TYPE type;
                var indoor =
                    UEGlobal.GetDataMan()
                        .GetData((uint)indoorTids[selected_hometype_index], ID_SPACE.ID_SPACE_CONFIG, out type) as INDOOR_CONFIG;
                var curindoor = UEGlobal.GetHomelandMan().GetHostInDoorTemplate();
                // An upgrade costs the new price minus a share of the current interior's price,
                // rounded to an int. For example, new price 3000, current price 1000 and
                // priceCompensate 0.5 give 3000 - 500 = 2500, shown beside the original 3000.
                finalPrice = Mathf.RoundToInt(indoor.price - curindoor.price*curindoor.priceCompensate);
                targetType = indoor.home_type;
                if (indoor != null && curindoor != null)
                {
                    if (priceCompCanUpdate_Label != null)
                    {
                        priceCompCanUpdate_Label.text = finalPrice.ToString();
                    }

                    if (priceOriCanUpdate_Label != null)
                    {
                        priceOriCanUpdate_Label.text = indoor.price.ToString();
                    }
                }
            }
                break;
        }
    }

    /// <summary>
    /// Requests the selected type's picture asynchronously; HouseTextureLoaded applies it when it
    /// arrives.
    /// </summary>
    private void RefreshTextrue()
    {
        if (indoorTids == null)
        {
            return;
        }
        if (selected_hometype_index < 0 || selected_hometype_index > indoorTids.Length)
        {
            return;
        }

        if (texturePath_Str != null && selected_hometype_index < texturePath_Str.Length)
        {
            UEGlobal.GetUIAsset(texturePath_Str[selected_hometype_index], HouseTextureLoaded);
        }
    }

    /// <summary>
    /// Asset callback; a null asset leaves the current picture in place. SetDimensions restores the
    /// size captured in OnInit, so pictures of any pixel size fill the same area.
    /// </summary>
    private void HouseTextureLoaded(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }

        if (houseType_Texture != null)
        {
            houseType_Texture.mainTexture = obj as Texture;
            houseType_Texture.SetDimensions(texturewidth, textureHigh);
            houseType_Texture.SetDirty();
        }
    }

    /// <summary>
    /// Clears the shown picture and releases every path in texturePath_Str together with the
    /// HouseTextureLoaded callback.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        if (houseType_Texture != null)
        {
            houseType_Texture.mainTexture = null;
        }

        if (texturePath_Str != null)
        {
            for (var i = 0; i < texturePath_Str.Length; i++)
            {
                UEUITools.ReleaseAsset(texturePath_Str[i], HouseTextureLoaded, true);
            }
        }
    }

    /// <summary>
    /// Moves the selection one type back. Arrow visibility is set from the index before the move:
    /// leaving the last type shows next, and moving from 1 to 0 hides previous. With fewer than two
    /// types, both arrows are hidden and nothing moves. This method does not call RefreshTypeBtn or
    /// ReFresh itself; it hands the new index to the tab view through SelectCell.
    /// </summary>
    private void OnPreTypeBtnClick()
    {
        if (indoorTids == null || indoorTids.Length <= 1)
        {
            if (preType_Btn != null)
            {
                preType_Btn.gameObject.SetActive(false);
            }

            if (nextType_Btn != null)
            {
                nextType_Btn.gameObject.SetActive(false);
            }
            return;
        }

        if (selected_hometype_index == indoorTids.Length - 1)
        {
            if (nextType_Btn != null)
            {
                nextType_Btn.gameObject.SetActive(true);
            }
        }

        if (selected_hometype_index == 1)
        {
            if (preType_Btn != null)
            {
                preType_Btn.gameObject.SetActive(false);
            }
        }

        if (selected_hometype_index == 0)
        {
            return;
        }
        selected_hometype_index--;

        if (homeType_TabView != null)
        {
            homeType_TabView.SelectCell(selected_hometype_index, true);
        }
    }

    /// <summary>
    /// Mirror of OnPreTypeBtnClick. Moving from Length - 2 onto the last type hides next, leaving
    /// index 0 shows previous, and at the last type nothing moves. Example with 3 types at index 1:
    /// next is hidden and the index becomes 2.
    /// </summary>
    private void OnNextTypeBtnClick()
    {
        if (indoorTids == null || indoorTids.Length <= 1)
        {
            if (preType_Btn != null)
            {
                preType_Btn.gameObject.SetActive(false);
            }

            if (nextType_Btn != null)
            {
                nextType_Btn.gameObject.SetActive(false);
            }
            return;
        }

        if (selected_hometype_index == indoorTids.Length - 2)
        {
            if (nextType_Btn != null)
            {
                nextType_Btn.gameObject.SetActive(false);
            }
        }

        if (selected_hometype_index == 0)
        {
            if (preType_Btn != null)
            {
                preType_Btn.gameObject.SetActive(true);
            }
        }


        if (selected_hometype_index == indoorTids.Length - 1)
        {
            return;
        }
        selected_hometype_index++;

        if (homeType_TabView != null)
        {
            homeType_TabView.SelectCell(selected_hometype_index, true);
        }
    }

    /// <summary>
    /// Recomputes arrow visibility from the index alone, hiding previous at 0 and next at the last
    /// type, then runs ReFresh. It returns before ReFresh when either arrow or indoorTids is
    /// missing, or when there are fewer than two types.
    /// </summary>
    private void RefreshTypeBtn()
    {
        if (preType_Btn == null || nextType_Btn == null || indoorTids == null)
        {
            return;
        }
        if (indoorTids == null || indoorTids.Length <= 1)
        {
            preType_Btn.gameObject.SetActive(false);
            nextType_Btn.gameObject.SetActive(false);
            return;
        }

        if (selected_hometype_index == indoorTids.Length - 1)
        {
            nextType_Btn.gameObject.SetActive(false);
        }
        else
        {
            nextType_Btn.gameObject.SetActive(true);
        }
        if (selected_hometype_index == 0)
        {
            preType_Btn.gameObject.SetActive(false);
        }
        else
        {
            preType_Btn.gameObject.SetActive(true);
        }
        ReFresh();
    }

    /// <summary>
    /// Tab view selection handler. It ignores a null cell or an index outside indoorTids; otherwise
    /// it stores the index and goes through RefreshTypeBtn, which updates the arrows and the state.
    /// </summary>
    private void OnSelectPageCallback(DlgGridCell cell, int index)
    {
        if (indoorTids == null)
        {
            return;
        }
        if (cell == null || (index < 0 || index >= indoorTids.Length))
        {
            return;
        }

        selected_hometype_index = index;
        RefreshTypeBtn();
    }

    protected override void Tick()
    {
        base.Tick();
        if (fresh_counter != null)
        {
            // Frame time is truncated to whole milliseconds, so a 16.7 ms frame counts as 16.
            var delta_ms = (int) (Time.deltaTime*1000);
            if (fresh_counter.IncCounter((uint) delta_ms))
            {
                // Re-reads home cash once per FRESH_PERIOD.
                UpdateHomeCashInfo();
                fresh_counter.Reset(false);
            }
        }

        if (refreshCounter != null)
        {
            var delta_ms = (int) (Time.deltaTime*1000);
            if (refreshCounter.IncCounter((uint) delta_ms))
            {
                AskRreshAllHouseInfo();
                refreshCounter.Reset(false);
                // Pausing holds the next query until SetHomeAllHouseData resumes the counter, so
                // the ten seconds are counted from each reply rather than from each send.
                refreshCounter.pause = true;
            }
        }
    }

    /// <summary>
    /// Home cash is the host's count of item 2523u. OnInit takes the icon from the same id, and the
    /// buy and upgrade handlers compare this count with finalPrice.
    /// </summary>
    private void UpdateHomeCashInfo()
    {
        var curCash = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
        if (homeCash_Label != null)
        {
            homeCash_Label.text = curCash.ToString();
        }
    }

    private void OnHomeCashButtionClick()
    {
        UEGlobal.GetLinkOperateMan().LinkOperate(UELinkOperateMan.LinkID.HomeWelfare);
    }

    /// <summary>
    /// Acts only in CanBuy. With less cash than finalPrice, it opens a yes/no box whose callback is
    /// GoToHomeCashWelfarePage. Otherwise it asks for confirmation with the price and type name,
    /// and BuySureCallBack sends the purchase.
    /// </summary>
    private void OnBuyBtnClick()
    {
        if (buyState == HouseBuyState.CanBuy)
        {
            if (indoorTids == null)
            {
                return;
            }

            var curCash = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
            if (curCash < finalPrice)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                    UEGlobal.GetString("HOME_PRICE_LOWWERLIMIT2"), string.Empty,
                    UEHomeLandMan.GoToHomeCashWelfarePage, null, null, null);
            }
            else
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                    string.Format(UEGlobal.GetString("HOME_BUY_SURE"), finalPrice, indoorTypeName),
                    string.Empty, BuySureCallBack, null, null, null);
            }
        }
    }

    /// <summary>
    /// Acts only in CanUpdate. It refuses with an error notice while the host is inside their own
    /// home instance. It then runs the same cash check as OnBuyBtnClick before UpdateSureCallBack
    /// sends the upgrade.
    /// </summary>
    private void OnUpdateBtnClick()
    {
        if (buyState == HouseBuyState.CanUpdate)
        {
            if (indoorTids == null)
            {
                return;
            }

            var homeland = UEGlobal.GetHomelandMan();
            if (homeland == null)
            {
                BelraVex.UELogMan.LogError("Cannot find UEhomelandman", BelraVex.LoggerFile.LF_DEFAULT);
                return;
            }
            if (homeland.IsInHomeInstance() && homeland.CurrentHouseOwnerId == UEGlobal.GetHostPlayerID())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CANNOTUPDATE"),
                    DlgTipMan.MessageType.ERROR);
                return;
            }

            var curCash = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
            if (curCash < finalPrice)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                    UEGlobal.GetString("HOME_PRICE_LOWWERLIMIT2"), string.Empty,
                    UEHomeLandMan.GoToHomeCashWelfarePage, null, null, null);
            }
            else
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO,
                    string.Format(UEGlobal.GetString("HOME_UPDATE_SURE"), finalPrice, indoorTypeName),
                    string.Empty, UpdateSureCallBack, null, null, null);
            }
        }
    }

    private void OnHelpBtnClickCallBack()
    {
        UIManager.Instance.OpenDialog<DlgHomeAuctionFilterBuyhelp>(false);
    }

    /// <summary>
    /// Sends the purchase only on OK, using targetType from the last RefreshPrice.
    /// </summary>
    private void BuySureCallBack(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null,
        object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.HomeNormalHouseBuy(55, targetType);
        }
    }

    /// <summary>
    /// Sends the upgrade only on OK, using targetType from the last RefreshPrice.
    /// </summary>
    private void UpdateSureCallBack(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null,
        object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEC2SCmd.HomeIndoorUpdate(targetType);
        }
    }
}
