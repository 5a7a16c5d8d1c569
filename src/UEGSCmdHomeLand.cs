/*
 * Handles the server's home-related replies and syncs: house lists, auctions and bids, furniture,
 * maids, interactions, decoration, normal purchases, release and maintenance. Each handler
 * downcasts the command with as and quietly returns 0 on a type mismatch. It then forwards the
 * message to the homeland or maid manager, pushes it into whichever home dialogs are open, or
 * shows a localized notification. Several replies send a follow-up request, such as GetHouseInfo
 * after a bid or a cancel, so the dialogs are redrawn from a later server reply.
 * RegistGSCmdHomeLand binds every handler to its protocol id.
 */
using GNET;
using BelraVex;
using UnityEngine;

public class UEGSCmdHomeLand
{
    public static int On_GSCmd_HOUSE_INFOS(UEGSCmd gsCmd)
    {
        // A command of another type yields null here; the handler then does nothing and still
        // returns 0.
        UEGSS2CSyncHouseInfo info = gsCmd as UEGSS2CSyncHouseInfo;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            // The manager must exist and already hold its list; otherwise the whole update is
            // dropped, not deferred.
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                // The cached list is replaced wholesale, so houses missing from this message are
                // gone afterwards, and an empty infos array leaves it empty.
                homeMan.houseInfoList.Clear();
                for (int i = 0; i < info.infos.Length; ++i)
                {
                    homeMan.houseInfoList.Add(info.infos[i]);
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Reply to a bid. The manager's copy of the house is updated first. Then, when the reply
    /// carries house data, the auction filter dialog and a notification report the outcome.
    /// </summary>
    public static int On_GSCmd_HOME_AUCTION_RE(UEGSCmd gsCmd)
    {
        UEGSS2CHomeAcutionRe info = gsCmd as UEGSS2CHomeAcutionRe;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgHouseInfo(info.info);
            }
        }
        // This branch also needs info.info, because both outcomes read its house_id for the
        // follow-up request.
        if (info != null && info.info != null)
        {
            // A retcode of 0 means the bid went through; any other value is cast to GS_ERROR to
            // pick the error text.
            if (info.retcode == 0)
            {
                DlgHomeAuctionFilter home = UIManager.Instance.GetDialog<DlgHomeAuctionFilter>();
                if (home != null)
                {
                    home.UpdateHouseInfo(info);
                }

                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_BID_SUCCESS"), DlgTipMan.MessageType.ERROR);
                // Both outcomes re-request this house, so the current price and state come back in
                // a separate reply instead of being patched here.
                UEC2SCmd.GetHouseInfo(info.world_id, info.info.house_id);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetGSErrorMsg((GS_ERROR)info.retcode), DlgTipMan.MessageType.ERROR);
                UEC2SCmd.GetHouseInfo(info.world_id, info.info.house_id);
            }
        }
        return 0;
    }
    /// <summary>
    /// This furniture reply, and the furniture, interaction and decoration replies below, are
    /// passed whole to UEHomeLandMan, which handles all their fields; they share the same
    /// houseInfoList gate.
    /// </summary>
    public static int On_GsCmd_Furniture_Upgrade_Re(UEGSCmd gsCmd)
    {
        UEGSS2CFurnitureUpgradeRe info = gsCmd as UEGSS2CFurnitureUpgradeRe;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgUpgradeFurniture(info);
            }
        }
        return 0;
    }
    public static int On_GSCmd_BUY_FURNITURE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CBuyFurnitureRe info = gsCmd as UEGSS2CBuyFurnitureRe;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgBuyFurniture(info);
            }
        }
        return 0;
    }
    public static int On_GSCmd_PUT_FURNITURE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CPutFurnitureRe info = gsCmd as UEGSS2CPutFurnitureRe;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgPutFurniture(info);
            }
        }
        return 0;
    }

    /// <summary>
    /// Maid replies go to the maid manager and, unlike the homeland handlers, do not depend on
    /// houseInfoList.
    /// </summary>
    public static int On_GSCmd_GET_MAID_RE(UEGSCmd gsCmd)
    {
        UEGSS2CHomeGetMaidRe info = gsCmd as UEGSS2CHomeGetMaidRe;
        if (info != null)
        {
            UEHomeMaidMan maidMan = UEGlobal.GetHomeMaidMan();
            if (maidMan != null)
            {
                maidMan.OnMsgHomeGetMaidRe(info);
            }
        }

        return 0;
    }
    public static int On_GSCmd_ACTIVE_MAID_RE(UEGSCmd gsCmd)
    {
        UEGSS2CHomeActiveMaidRe info = gsCmd as UEGSS2CHomeActiveMaidRe;
        if (info != null)
        {
            UEHomeMaidMan maidMan = UEGlobal.GetHomeMaidMan();
            if (maidMan != null)
            {
                maidMan.OnMsgHomeActiveMaidRe(info);
            }
        }

        return 0;
    }
    public static int On_GSCmd_INTERACTION_RE(UEGSCmd gsCmd)
    {
        UEGSS2CHomeInteractionRe info = gsCmd as UEGSS2CHomeInteractionRe;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgStarInteractionAction(info);
            }
        }
        return 0;
    }
    public static int On_GSCmd_INTERACTION_END_RE(UEGSCmd gsCmd)
    {
        UEGSS2CHomeInteractionEndRe info = gsCmd as UEGSS2CHomeInteractionEndRe;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgEndInteractionAction(info);
            }
        }
        return 0;
    }
    public static int On_GSCmd_SYCN_FURNITURE_RE(UEGSCmd gsCmd)
    {
        UEGSS2CSyncFurnitureInfo info = gsCmd as UEGSS2CSyncFurnitureInfo;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgSyncFurnitureInfo(info);
            }
        }
        return 0;
    }
    //子功能模块回调
    //领地
    public static int On_GSCmd_Home_Get_House_Info_Re(UEGSCmd gscmd)
    {
        UEGSS2CHomeGetHouseInfoRE info = gscmd as UEGSS2CHomeGetHouseInfoRE;
        if (info == null) return 0;

        DlgHomeAuctionFilter home = UIManager.Instance.GetDialog<DlgHomeAuctionFilter>();
        if (home != null)
        {
            home.UpdateHouseInfo(info);
        }

        DlgHomeNew auction = UIManager.Instance.GetDialog<DlgHomeNew>();
        if (auction != null)
        {
            auction.OnHouseInfoReceive(info);
        }

        UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
        // The affordability check runs only while the manager reports that a bid attempt is in
        // progress.
        if (homeMan != null && homeMan.IsHostTryingToBiddingAnyHouse())
        {
            UEHomeLandMan.HostHouseInfo bidInfo = homeMan.GetOnBidHouseInfo();
            if (bidInfo != null)
            {
                DATA_TYPE dt = 0;
                // The bid's tid is looked up as a config record; a record of another type casts to
                // null and skips straight to clearing the pending bid.
                HOME_CONFIG houseCfg = UEGlobal.GetDataMan().GetData((uint)bidInfo.tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as HOME_CONFIG;
                if (houseCfg != null)
                {
                    // The reply must name the same world and house as the pending bid; a reply
                    // about any other house still reaches ClearOnBidHouseInfo below and drops the
                    // pending bid.
                    if (bidInfo.world_id == info.info.world_id && houseCfg.house_id == info.info.house_id)
                    {
                        // Amount of item 2523 the host holds, read with the second GetItemNum
                        // argument set to true; canBuyPrice is the same number, so both names
                        // compare the same holding.
                        int cashNumHold = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
                        int canBuyPrice = cashNumHold;

                        // State 0 prices the house at the config's auction_base_price: with a base
                        // of 1000, holding 900 shows the LOWWERLIMIT2 prompt, and holding 1000
                        // opens the buy dialog at 1000.
                        if (info.info.house_state == 0)
                        {
                            if (canBuyPrice < houseCfg.auction_base_price)
                            {
                                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("HOME_PRICE_LOWWERLIMIT2"), string.Empty, UEHomeLandMan.GoToHomeCashWelfarePage, null, null, null);
                                // Returning here skips ClearOnBidHouseInfo, so the pending bid
                                // stays recorded.
                                return 0;
                            }
                            else
                            {
                                DlgHomeAuctionBuy auctionBuy = UIManager.Instance.OpenDialog<DlgHomeAuctionBuy>(false);
                                if (auctionBuy != null)
                                {
                                    auctionBuy.SetInfo(houseCfg, info.info.world_id);
                                    auctionBuy.SetPrice(houseCfg.auction_base_price);
                                }
                            }
                        }
                        else if (info.info.house_state == 1)
                        {
                            // State 1 needs the current price times 1.1, rounded: for a price of
                            // 1000, holding 950 gives LOWWERLIMIT2, holding 1050 gives
                            // LOWWERLIMIT3 because 1100 is required, and holding 1100 opens the
                            // buy dialog.
                            if (canBuyPrice < info.info.price)
                            {
                                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("HOME_PRICE_LOWWERLIMIT2"), string.Empty, UEHomeLandMan.GoToHomeCashWelfarePage, null, null, null);
                                return 0;
                            }
                            else if (canBuyPrice >= info.info.price && cashNumHold < (int)Mathf.Round(info.info.price * 1.1f))
                            {
                                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("HOME_PRICE_LOWWERLIMIT3"), string.Empty, UEHomeLandMan.GoToHomeCashWelfarePage, null, null, null);
                                return 0;
                            }

                            DlgHomeAuctionBuy auctionBuy = UIManager.Instance.OpenDialog<DlgHomeAuctionBuy>(false);
                            if (auctionBuy != null)
                            {
                                auctionBuy.SetInfo(houseCfg, info.info.world_id);
                                // The preset bid repeats the rounded 1.1 multiple checked above,
                                // so in this state the dialog opens only with a price the host's
                                // holding covers.
                                auctionBuy.SetPrice((int)Mathf.Round(info.info.price * 1.1f));
                            }
                        }
                        else if (info.info.house_state == 2)
                        {
                            // States 2 and 3 only notify; any other state value gives no feedback
                            // before the pending bid is cleared.
                            UEGlobal.ShowNotify(UEGlobal.GetString("HOME_SOLD_OUT"), DlgTipMan.MessageType.ERROR);
                        }
                        else if (info.info.house_state == 3)
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CLOSE"), DlgTipMan.MessageType.ERROR);
                        }
                    }
                }
            }
            // Reached on every path except the early returns, including a missing config or a
            // reply for a different house.
            homeMan.ClearOnBidHouseInfo();
        }

        return 0;
    }
    /// <summary>
    /// Feeds the full house list to the auction filter dialog only if it is open; otherwise the
    /// reply is discarded.
    /// </summary>
    public static int On_GsCmd_Get_All_House_Info_Re(UEGSCmd gscmd)
    {
        UEGSS2CHomeGetAllHouseInfoRe info = gscmd as UEGSS2CHomeGetAllHouseInfoRe;
        if(info != null)
        {
            DlgHomeAuctionFilter home = UIManager.Instance.GetDialog<DlgHomeAuctionFilter>();
            if (home != null)
            {
                home.SetHomeAllHouseData(info);
            }
        }

        return 0;
    }

    /// <summary>
    /// A result of 0 is success; either way the house is re-requested so its shown state follows
    /// the cancellation outcome.
    /// </summary>
    public static int On_GsCmd_Home_Cancel_Bid_Re(UEGSCmd gscmd)
    {
        UEGSS2CHomeCancelBidRe info = gscmd as UEGSS2CHomeCancelBidRe;
        if (info != null)
        {
            if (info.result == 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CANCEL_SUCCESS"), DlgTipMan.MessageType.ERROR);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CANCEL_FAIL"), DlgTipMan.MessageType.ERROR);
            }
            UEC2SCmd.GetHouseInfo(info.world_id, info.house_id);
        }
        return 0;
    }

    public static int On_GSCmd_BEGIN_DECORATION_RE(UEGSCmd gsCmd)
    {
        UEGSS2CHomeBeginDecorationRe info = gsCmd as UEGSS2CHomeBeginDecorationRe;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.OnMsgBeginDecoratuin(info);
            }
        }
        return 0;
    }

    //信息同步
    public static int On_GsCmd_Host_Home_Sync(UEGSCmd gsCmd)
    {
        UEGSS2CHostHomeInfoSync info = gsCmd as UEGSS2CHostHomeInfoSync;
        if (info != null)
        {
            UEHomeLandMan homeMan = UEGlobal.GetHomelandMan();
            if (homeMan != null && homeMan.houseInfoList != null)
            {
                homeMan.SyncHostHomeInfo(info);
            }
            DlgHomeInfo homeInfo = UIManager.Instance.GetDialog<DlgHomeInfo>();
            if(homeInfo != null)
            {
                homeInfo.UpdateHostHomeInfo();
            }
            DlgHomeAuctionFilterBuy homeFilter = UIManager.Instance.GetDialog<DlgHomeAuctionFilterBuy>();
            if(homeFilter != null)
            {
                homeFilter.ReFresh();
            }
        }
        return 0;
    }

    /// <summary>
    /// Inventory query reply, used only by the filter-buy dialog when it is open.
    /// </summary>
    public static int On_GsCmd_Home_Inventory_Query_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeInvertoryQueryRe info = gsCmd as UEGSS2CHomeInvertoryQueryRe;
        if (info != null)
        {
            DlgHomeAuctionFilterBuy homeFilter = UIManager.Instance.GetDialog<DlgHomeAuctionFilterBuy>();
            if(homeFilter != null)
            {
                homeFilter.SetHomeAllHouseData(info);
            }
        }
        return 0;
    }

    /// <summary>
    /// On success a new inventory query is sent and the host info dialog is redrawn; a failure only
    /// notifies.
    /// </summary>
    public static int On_GsCmd_Home_Normal_House_Buy_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeNormalHouseBuyRe info = gsCmd as UEGSS2CHomeNormalHouseBuyRe;
        if (info != null)
        {
            if (info.result == 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_BUY_SUCCESS"), DlgTipMan.MessageType.SPECIAL);
                UEC2SCmd.HomeInventoryQuery();
                DlgHomeInfo homeInfo = UIManager.Instance.GetDialog<DlgHomeInfo>();
                if(homeInfo != null)
                {
                    homeInfo.UpdateHostHomeInfo();
                }
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_BUY_FAIL"), DlgTipMan.MessageType.ERROR);
            }
        }
        return 0;
    }

    /// <summary>
    /// releaseType 0 and 1 select different message pairs, each split on result 0; other
    /// releaseType values produce no message.
    /// </summary>
    public static int On_GsCmd_Home_Release_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeReleaseRe info = gsCmd as UEGSS2CHomeReleaseRe;
        if (info != null)
        {
            if (info.releaseType == 0)
            {
                if (info.result == 0)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CANCEL_SUCCESS"), DlgTipMan.MessageType.ERROR);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CANCEL_FAIL"), DlgTipMan.MessageType.ERROR);
                }
            }
            else if (info.releaseType == 1)
            {
                if (info.result == 0)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_GIVEUP_CANCEL_SUCCESS"), DlgTipMan.MessageType.ERROR);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_GIVEUP_CANCEL_FAIL"), DlgTipMan.MessageType.ERROR);
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// result is a bool here, and both branches require DlgHomeInfo to be open, so with the dialog
    /// closed neither the update nor the failure notice appears.
    /// </summary>
    public static int On_GsCmd_Home_MainTain_ChangeMoney_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeMainTainChangeMoneyRe info = gsCmd as UEGSS2CHomeMainTainChangeMoneyRe;
        if (info != null)
        {
            DlgHomeInfo homeInfo = UIManager.Instance.GetDialog<DlgHomeInfo>();
            if (homeInfo != null && info.result == true)
            {
                homeInfo.OnMainTainChangeMoneyRe(info);
            }
            else if (homeInfo != null && info.result == false)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_MAINTAIN_SAVE_FAIL"), DlgTipMan.MessageType.ERROR);
            }
        }
        return 0;
    }

    /// <summary>
    /// Indoor update and landmark activation report only through notifications: result 0 shows the
    /// success text, and any other value shows the failure text.
    /// </summary>
    public static int On_GsCmd_Home_Indoor_Update_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeIndoorUpdateRe info = gsCmd as UEGSS2CHomeIndoorUpdateRe;
        if (info != null)
        {
            if (info.result == 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_UPDATE_SUCCESS"), DlgTipMan.MessageType.SPECIAL);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_UPDATE_FAIl"), DlgTipMan.MessageType.ERROR);
            }
        }
        return 0;
    }
    public static int On_GsCmd_LandMark_Active_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeLandMarkActiveRe info = gsCmd as UEGSS2CHomeLandMarkActiveRe;
        if (info != null)
        {
            if (info.result == 0)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_ACTIVE_SUCCESS"), DlgTipMan.MessageType.ERROR);
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_ACTIVE_FAIL"), DlgTipMan.MessageType.ERROR);
            }
        }
        return 0;
    }

    /// <summary>
    /// OpenDialog is used instead of GetDialog, so the reward dialog is shown even when it was
    /// closed and is then filled from the message.
    /// </summary>
    public static int On_GsCmd_Home_Vistor_Gather_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeVistorGatherResult info = gsCmd as UEGSS2CHomeVistorGatherResult;
        if(info != null)
        {
            DlgHomeBoardReward home = UEGlobal.GetUIMan().OpenDialog<DlgHomeBoardReward>(false);
            if(home != null)
            {
                home.Init(info);
            }
        }
        return 0;
    }

    public static int On_GsCmd_Home_Owner_Obtain_Re(UEGSCmd gsCmd)
    {
        UEGSS2CHomeOwnerObtainResult info = gsCmd as UEGSS2CHomeOwnerObtainResult;
        if(info != null)
        {
        }
        return 0;
    }


    /// <summary>
    /// A null handler registers nothing. RegisterCmdHandler keeps the first handler for each id, so
    /// an id here that a module registered earlier in the UEGSCmdHandler constructor already
    /// claimed keeps that earlier handler.
    /// </summary>
    public static void RegistGSCmdHomeLand(UEGSCmdHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        //领地
        {
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOUSE_INFOS, On_GSCmd_HOUSE_INFOS);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_AUCTION_RE, On_GSCmd_HOME_AUCTION_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_BUY_FURNITURE_RE, On_GSCmd_BUY_FURNITURE_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_FURNITURE_PUT_RE, On_GSCmd_PUT_FURNITURE_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_FURNITURE_INFO_RE, On_GSCmd_SYCN_FURNITURE_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_GET_HOUSE_INFO_RE, On_GSCmd_Home_Get_House_Info_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_GET_ALL_HOUSE_INFO_RE, On_GsCmd_Get_All_House_Info_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_BEGIN_DECORATION_RE, On_GSCmd_BEGIN_DECORATION_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_CANCEL_BID_RE, On_GsCmd_Home_Cancel_Bid_Re);

            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INFO_SYNC, On_GsCmd_Host_Home_Sync);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_NORMAL_HOUSE_BUY_RE, On_GsCmd_Home_Normal_House_Buy_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_HOUSE_QUERY_RE, On_GsCmd_Home_Inventory_Query_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_RELEASE_RE, On_GsCmd_Home_Release_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_GET_MAID_RE, On_GSCmd_GET_MAID_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_ACTIVE_MAID_RE, On_GSCmd_ACTIVE_MAID_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INTERACTION_RE, On_GSCmd_INTERACTION_RE);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_MAINTAIN_CHANGE_RE, On_GsCmd_Home_MainTain_ChangeMoney_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INTERACTION_END_RE, On_GSCmd_INTERACTION_END_RE);

            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_INDOOR_UPDATE_RE, On_GsCmd_Home_Indoor_Update_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_LANDMARK_ACTIVE_RE, On_GsCmd_LandMark_Active_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_VISTOR_GATHER_RE, On_GsCmd_Home_Vistor_Gather_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_OWNER_OBTAIN_RE, On_GsCmd_Home_Owner_Obtain_Re);
            handler.RegisterCmdHandler((int)PROTOCOL_TYPE.GSP_TYPE_HOME_UPGRADE_FURNITURE_RE, On_GsCmd_Furniture_Upgrade_Re);
        }
    }
}
