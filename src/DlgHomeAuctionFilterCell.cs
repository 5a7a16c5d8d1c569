/*
 * Drives one row of the house auction list. SetCellInfo stores a House_Info record, looks up its
 * HOME_CONFIG by tid, and fills the name, the icon and the state panels through SetBidderAndPrice.
 * SetHomeProperty copies the config's flags into the check boxes. Every handler reads the same
 * stored record and config, so SetCellInfo must run before SetHomeProperty, the bid flow or
 * navigation can do any work. Tick drives a countdown that rewrites the remaining-time label only
 * when the hour or minute value changes. A bid passes level and home-ownership checks, then asks
 * the server for house details and records the pending bid with the homeland manager.
 */
using System;
using UnityEngine;

public class DlgHomeAuctionFilterCell : DlgFoldingScrollCell
{
    public DlgButton position_Btn;
    public DlgButton navToHouse_Btn;

    public UISprite home_icon;
    public UILabel  homeName_Label;

    public DlgButton    bid_button;
    public UILabel      bid_label;
    public GameObject   bidder;
    public UILabel      bidderName_Label;         // 竞标者名字
    public GameObject   forInBidding;
    public UILabel      curPrice_Label;           // 当前价
    public UILabel      leftTime_Label;           // 剩余时间
    public GameObject   forSoldOut;
    public UILabel      bidderName_Label2;        // 买受人名字
    public GameObject   forInShow;
    public UILabel      basePrice_Label;          // 起拍价

    public DlgCheckBox isVilla_CheckBox;          //独栋别墅
    public DlgCheckBox ishome_active_CheckBox;    //有宠物住宅
    public DlgCheckBox isnear_tp_CheckBox;        //近传点
    public DlgCheckBox issea_view_CheckBox;       //海景
    public UILabel     indoor_area_Label;         //室内面积
    public UILabel     yard_area_Lable;           //院子面积
   
    /// <summary>
    /// Record of the house shown in this row, set by SetCellInfo. It is null until then, and most
    /// handlers return early or skip work while it is null.
    /// </summary>
    UEGSS2CHomeGetAllHouseInfoRe.House_Info        cell_info = null;
    /// <summary>
    /// Config entry looked up from cell_info.tid. It stays null when the lookup fails, and then the
    /// name, icon, base price and property boxes are not updated.
    /// </summary>
    HOME_CONFIG                                    config    = null;
    /// <summary>
    /// Last hour and minute that UpdateTime wrote to leftTime_Label. A computed value is never -1,
    /// so the first update after OnInit always writes the label.
    /// </summary>
    System.Int32                                   LastMinute = -1;
    System.Int32                                   LastHour = -1;

    /// <summary>
    /// Wires the three buttons that are present and clears the countdown cache so the next tick
    /// redraws the time.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if( null != navToHouse_Btn )
        {
            navToHouse_Btn.SetOnClickCallback( OnNavToHomeBtnClick );
        }

        if( null != position_Btn )
        {
            position_Btn.SetOnClickCallback( OnPostionBtnClick );
        }

        if( null != bid_button )
        {
            bid_button.SetOnClickCallback( OnBidClick );
        }

        LastMinute = -1;
        LastHour = -1;
    }
        
    /// <summary>
    /// Re-reads the config and redraws name, icon and state panels for the record already stored,
    /// without replacing it. It does nothing while no record is set.
    /// </summary>
    public void ReFreshPage()
    {
         if(cell_info != null)
         {
            DATA_TYPE dwDataType;
            config = UEGlobal.GetDataMan().GetData((uint)cell_info.tid,ID_SPACE.ID_SPACE_CONFIG,out dwDataType) as HOME_CONFIG;        

            if(config != null)
            {
                if(null != homeName_Label)
                homeName_Label.text = UEGlobal.GetDataMan().GetTextByID((uint)config.house_id_name);

                if( null != home_icon)
                UEUITools.SetSpriteName(home_icon, UIUtility.GetIconName((uint)config.house_id_icon));
                
            }

            SetBidderAndPrice((UEHouseState)(cell_info.house_state));
        }
    }
        
    /// <summary>
    /// Stores the record, then does the same lookup and redraw as ReFreshPage. Passing null clears
    /// the record but leaves the labels showing the previous house.
    /// </summary>
    public void SetCellInfo(UEGSS2CHomeGetAllHouseInfoRe.House_Info info)
    {
        cell_info = info;
        if(cell_info != null)
        {
            DATA_TYPE dwDataType;
            config = UEGlobal.GetDataMan().GetData((uint)cell_info.tid,ID_SPACE.ID_SPACE_CONFIG,out dwDataType) as HOME_CONFIG;             

            if(config != null)
            {
                if(null != homeName_Label)
                homeName_Label.text = UEGlobal.GetDataMan().GetTextByID((uint)config.house_id_name);

                if( null != home_icon)
                UEUITools.SetSpriteName(home_icon, UIUtility.GetIconName((uint)config.house_id_icon));
                
            }

            SetBidderAndPrice((UEHouseState)(cell_info.house_state));
        }
    }

    public UEGSS2CHomeGetAllHouseInfoRe.House_Info GetCellHouseInfo()
    {
        return cell_info;
    }

    /// <summary>
    /// Resets all four boxes, then checks each one whose config flag is positive. For example,
    /// villa 1 checks isVilla_CheckBox and villa 0 leaves it unchecked. SetCellInfo must have found
    /// a config first; otherwise every box stays unchecked. The yard label gets the text looked up
    /// by the config's yard_area value.
    /// </summary>
    public void SetHomeProperty()//设置筛选栏里房屋属性
    {
        FilterCellInit();

        if(cell_info != null && config != null)
        {
            if(null != isVilla_CheckBox)
            {
                if(config.villa > 0)
                {
                    isVilla_CheckBox.SetChecked(true,true);

                }
                else
                    isVilla_CheckBox.SetChecked(false,true);
            }

            if(null != ishome_active_CheckBox)
            {
                if(config.home_active > 0)
                {
                    ishome_active_CheckBox.SetChecked(true,true);

                }
                else
                    ishome_active_CheckBox.SetChecked(false,true);
            }

            if(null != yard_area_Lable)
            {
                yard_area_Lable.text = UEGlobal.GetDataMan().GetTextByID((uint)config.yard_area);

            }

            if(null != isnear_tp_CheckBox)
            {
                if(config.near_tp > 0)
                {
                    isnear_tp_CheckBox.SetChecked(true,true);

                }
                else
                    isnear_tp_CheckBox.SetChecked(false,true);
            }

     
          if(null != issea_view_CheckBox)
            {
                if(config.sea_view > 0)
                {
                    issea_view_CheckBox.SetChecked(true,true);

                }
                else
                    issea_view_CheckBox.SetChecked(false,true);
            }           

        }
    }

    /// <summary>
    /// Turns off isClickSetCheck and unchecks each box that is present, so SetHomeProperty starts
    /// from a known state.
    /// </summary>
    private void FilterCellInit()
    {
        if(null != isVilla_CheckBox)
        {
            isVilla_CheckBox.isClickSetCheck = false;
            isVilla_CheckBox.SetChecked(false,true);
        }

        if(null != ishome_active_CheckBox)
        {
            ishome_active_CheckBox.isClickSetCheck = false;
            ishome_active_CheckBox.SetChecked(false,true);
        }

        if(null != isnear_tp_CheckBox)
        {
            isnear_tp_CheckBox.isClickSetCheck = false;
            isnear_tp_CheckBox.SetChecked(false,true);
        }

        if(null != issea_view_CheckBox)
        {
            issea_view_CheckBox.isClickSetCheck = false;
            issea_view_CheckBox.SetChecked(false,true);
        }
    }

    /// <summary>
    /// Shows exactly one of the three state panels (forInBidding, forInShow, forSoldOut) and sets
    /// the bidder row and bid button to match. HAVE_AUCTION and any value outside the named cases
    /// take the sold branch.
    /// </summary>
    private void SetBidderAndPrice(UEHouseState state)
    {
        switch(state)
        {
            case UEHouseState.AUCTION:
            {
                if(null != forSoldOut)
                {
                    forSoldOut.SetActive(false);
                }

                if( null != forInBidding )
                {
                    forInBidding.SetActive(true);
                }

                if( null != forInShow )
                {
                    forInShow.SetActive(false);
                }
            
                // Bidder name and current price come from the record itself, not from config.
                if(cell_info != null)
                {
                    if( null != bidder)
                    {
                        bidder.SetActive(true);
                    }

                    if( null != bidderName_Label )
                    {
                        bidderName_Label.text = cell_info.owner_name;
                    }
                    
                    if( null != curPrice_Label)
                    {
                        curPrice_Label.text = cell_info.price.ToString();
                    }
                }

                if( null != bid_button )
                {
                    bid_button.gameObject.SetActive(true);
                }

                // The button reads as a cancel action when the host is the recorded bidder
                // (role_id equals the host id), and as a plain bid otherwise.
                if( null != bid_label )
                {
                    if( cell_info.role_id == UEGlobal.GetHostPlayerID())
                    {
                        bid_label.text = UEGlobal.GetString("HOME_BID_CANCEL");
                    }
                    else
                    {
                        bid_label.text = UEGlobal.GetString("HOME_BID");
                    }                                
                }
            }
            break;
            case UEHouseState.NO_ONE_AUCTION:
            {
                if(null != forSoldOut)
                {
                    forSoldOut.SetActive(false);
                }

                if( null != forInBidding )
                {
                    forInBidding.SetActive(false);
                }

                if( null != forInShow )
                {
                    forInShow.SetActive(true);
                }

                // With nobody bidding, the price shown is the config's starting price and the
                // bidder row shows a fixed no-owner string.
                if(config != null)
                {
                    if( null != basePrice_Label)
                    {
                        basePrice_Label.text = (config.auction_base_price).ToString();
                    }
                }
            
                if( null != bidder)
                {
                    bidder.SetActive(true);
                }

                if( null != bidderName_Label )
                {
                    bidderName_Label.text = UEGlobal.GetString("HOME_NO_OWER");
                }

                if( null != bid_button)
                {
                    bid_button.gameObject.SetActive(true);
                }

                if( null != bid_label )
                {
                    bid_label.text = UEGlobal.GetString("HOME_BID");
                }
            }
            break;
            // Sold state hides the bidder row and bid button and writes the buyer's name into the
            // second label.
            case UEHouseState.HAVE_AUCTION:
            default:
            {
                if(null != forSoldOut)
                {
                    forSoldOut.SetActive(true);
                }

                if( null != forInBidding )
                {
                    forInBidding.SetActive(false);
                }

                if( null != forInShow )
                {
                    forInShow.SetActive(false);
                }

                if( null != bidder)
                {
                    bidder.SetActive(false);
                }

                if( null != bid_button )
                {
                    bid_button.gameObject.SetActive(false);
                }

                if( null != bidderName_Label2 )
                {
                    bidderName_Label2.text = (cell_info.owner_name);
                }
            }
            break;
        }

    }

    /// <summary>
    /// Checks a bid in this order: the record, the homeland manager and the config must exist; a
    /// host without a home is offered the indoor auction instead; a host below auction_level_limit
    /// gets an error quoting that limit. Only after these does house_state pick the action: 0 and 1
    /// may request house info, 3 shows a closed notice, and any other value does nothing.
    /// </summary>
    private void OnBidClick()
    {

        if( null == cell_info )
        {
            return;
        }
        
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        if( null == homeMan )
        {
            return;
        }
        if( null == cell_info )
        {
            return;
        }    
        
        DATA_TYPE dwDataType;
        HOME_CONFIG data =  UEGlobal.GetDataMan().GetData ( (uint)cell_info.tid , ID_SPACE.ID_SPACE_CONFIG, out dwDataType ) as HOME_CONFIG;
        if( null == data )
        {
            return;
        }
        // 如果当前用户还没有房产
        if( !homeMan.IsHostHaveHome() )
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                    UEGlobal.GetString("HOME_GoTO_INDOORAUCTION"),
                    string.Empty,
                    GoToInDoorAuctionConfirm);
            return;
        }
        
        if( null != data && UEGlobal.GetHostPlayerLevel() < data.auction_level_limit )
        {
            // 如果用户的等级不足 
            UEGlobal.ShowNotify( string.Format( UEGlobal.GetString("HOME_LANDMARK_LEVEL_LOW"),data.auction_level_limit ), DlgTipMan.MessageType.ERROR );
            return;
        }

        // States 0 and 1 both stop when CanHostBidHouse rejects the house type. Otherwise they
        // request fresh house info and record world, tid and house id as the pending bid with the
        // homeland manager.
        if( 0 == cell_info.house_state )     // 占默状态，则先获取信息
        {
            if( !homeMan.CanHostBidHouse( cell_info.house_type , true ) )  // 已经拍卖到一个同类型的房屋了，所以不能进行出价
            {
                return;
            }

            UEC2SCmd.GetHouseInfo (cell_info.world_id,cell_info.house_id);

            if( null != homeMan )
            {
                homeMan.SetOnBidHouseInfo( cell_info.world_id, cell_info.tid, cell_info.house_id );
            }
        }
        else if( 1 == cell_info.house_state ) // 拍卖状态  
        {
            // In state 1, if the host is the current bidder, the click becomes a cancel request
            // confirmed through CancelConfirm, and the type check is skipped.
            if( cell_info.role_id == UEGlobal.GetHostPlayerID() )
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                        UEGlobal.GetString("HOME_BID_CANCEL_ASK"),
                        UEGlobal.GetString("HOME_BID_CANCEL2"),
                        CancelConfirm);
                return;
            }
            
            if( !homeMan.CanHostBidHouse( cell_info.house_type , true ) )  // 已经拍卖到一个同类型的房屋了，所以不能进行出价
            {
                return;
            }
            
            UEC2SCmd.GetHouseInfo (cell_info.world_id,cell_info.house_id);
            if( null != homeMan )
            {
                homeMan.SetOnBidHouseInfo( cell_info.world_id, cell_info.tid, cell_info.house_id );
            }
        }
        else if( 3 == cell_info.house_state )
            {
                UEGlobal.ShowNotify( UEGlobal.GetString("HOME_CLOSE"), DlgTipMan.MessageType.ERROR );
            }
    }

    /// <summary>
    /// On OK, sends the cancel, re-requests the house info and clears the pending bid record. It
    /// reads cell_info at the moment OK is pressed, not when the box was opened.
    /// </summary>
    void    CancelConfirm( DlgMsgBox.MB_BUTTON whichBtn , object info1 = null , object info2 = null , object info3 = null )
    {
        if( DlgMsgBox.MB_BUTTON.OK == whichBtn )
        {
            UEC2SCmd.HomeCancelBid(cell_info.world_id,cell_info.house_id);
            UEC2SCmd.GetHouseInfo (cell_info.world_id,cell_info.house_id);
            
            // 更新竞标的房屋列表	
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if( null != homeMan )
            {
                homeMan.ClearOnBidHouseInfo();
            }
        }
    }
    
    /// <summary>
    /// On OK, compares the host level with the entry level of the first configured homeland
    /// instance. It falls back to 100 when the conf, id list, instance config or instance info is
    /// absent. For example, needLv 30 and host level 25 shows the level-limit error; otherwise
    /// DlgHomeAuctionFilterBuy opens.
    /// </summary>
    void GoToInDoorAuctionConfirm( DlgMsgBox.MB_BUTTON whichBtn , object info1 = null , object info2 = null , object info3 = null )
    {
        if( whichBtn == DlgMsgBox.MB_BUTTON.OK )
        {
            int needLv = 100;
            UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
            if( null != conf )
            {
                int[] instance_ids = UEGlobal.GetClientSpecialConf().homeLandInstanceIds;
                if( null != instance_ids && instance_ids.Length >= 1 )
                {
                    UEInstance insConfig = UEGlobal.GetInsanceConf();
                    if( null != insConfig )
                    {
                        InstanceInfo insInfo = insConfig.GetInstanceInfo( instance_ids[0] );
                        if( null != insInfo )
                        {
                            needLv = insInfo.needLv;
                        }
                    }
                }
            }
            if(UEGlobal.GetHostPlayerLevel() < needLv)
            { 
                UEGlobal.ShowNotify(String.Format(UEGlobal.GetString("HOME_ACTION_LEVEL_LIMIT"), needLv),DlgTipMan.MessageType.ERROR);
                return;
            }
            UIManager.Instance.OpenDialog<DlgHomeAuctionFilterBuy>( false );
        }
    }

    /// <summary>
    /// Runs the countdown after the base tick on every tick.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        UpdateTime();
    }

    /// <summary>
    /// Counts down only while house_state is 1. Remaining seconds are auction_over_time minus
    /// server time, split into whole hours and leftover minutes. For example, 3725 s gives nHour 1
    /// and nMinute (3725-3600)/60 = 2. The label is rewritten only when that pair changes, so at
    /// most once a minute while time remains.
    /// </summary>
    void UpdateTime()
    {
        if(cell_info != null && cell_info.house_state == 1)       // 竞拍状态
        {
            System.Int32 timeSeconds  = cell_info.auction_over_time - UEGlobal.GetGame().GetCurServStampTime();
            
            if( timeSeconds > 0 )
            {   
                System.Int32 nHour  = timeSeconds/3600;
                System.Int32 nMinute  = (timeSeconds-nHour*3600)/60;
                
                if( nHour == LastHour 
                    && nMinute == LastMinute )
                {
                    return;
                }
                
                LastHour   = nHour;
                LastMinute = nMinute;

               
                string sHour = "";
                if( null != leftTime_Label )
                {
                    // While hours remain, only the hour count is shown, using the two-digit format
                    // from 10 up: 12 uses HOME_LEFT_HOUR2 and 3 uses HOME_LEFT_HOUR1. Minutes
                    // choose their format the same way, and under one minute a fixed text is
                    // shown.
                    if( nHour > 0 )
                    {
                        sHour += ( nHour >= 10 )? 
                        String.Format( UEGlobal.GetString("HOME_LEFT_HOUR2"), nHour ):
                        String.Format( UEGlobal.GetString("HOME_LEFT_HOUR1"), nHour );
                        leftTime_Label.text = UEGlobal.GetString("HOME_LEFTTIME")+sHour;
                    }
                    else if( 0 == nHour )
                    {
                        if( nMinute > 0 )
                        {
                            if( nMinute >= 10 )
                            {
                                leftTime_Label.text = UEGlobal.GetString("HOME_LEFTTIME") + String.Format( UEGlobal.GetString("HOME_LEFT_MINUTE2"), nMinute );
                            }
                            else
                            {
                                leftTime_Label.text = UEGlobal.GetString("HOME_LEFTTIME") + String.Format( UEGlobal.GetString("HOME_LEFT_MINUTE1"), nMinute );
                            }
                        }
                        else
                        {
                            leftTime_Label.text = UEGlobal.GetString("HOME_LEFTTIME") + String.Format( UEGlobal.GetString("HOME_LESS_MINUTE") );
                        }
                    }
                }
            }
            else
            {
                // Once time is up, the label shows the under-a-minute text on every tick and the
                // cache is not touched.
                if(null != leftTime_Label)
                {
                    leftTime_Label.text = UEGlobal.GetString("HOME_LEFTTIME") + String.Format( UEGlobal.GetString("HOME_LESS_MINUTE") );
                }
            }
        }
    }
    
    /// <summary>
    /// Opens the map position dialog and, when a record is set, points it at this house's world and
    /// tid. The dialog opens even without a record.
    /// </summary>
    void    OnPostionBtnClick()
    {
        DlgMapHomePosition dlg = (DlgMapHomePosition)UIManager.Instance.OpenDialog<DlgMapHomePosition>(false);

        if (null != dlg && null != cell_info )
        {
            dlg.InitInfo(cell_info.world_id,cell_info.tid);
        }

    }

    /// <summary>
    /// Refuses navigation inside a home instance; otherwise starts navigation to this house's tid
    /// and world and closes all panels.
    /// </summary>
    void    OnNavToHomeBtnClick()
    {
        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        if(null != homeMan)
        {
            if( homeMan.IsInHomeInstance() )
            {
                UEGlobal.ShowNotify( UEGlobal.GetString("HOME_CANNOT_NAV_INDOOR"), DlgTipMan.MessageType.ERROR );
                return;
            }

            if( null != cell_info )
            {
                homeMan.NavToHome((uint)cell_info.tid,cell_info.world_id);
                DlgPanel.CloseAll();
            }
        }                
    }
}
