/*
 * Handles the auction-house replies from the server and registers each of them for the game phase
 * only. Most handlers check retcode first and show the server error. They then update the shared
 * UEAuctionMan, which holds the host's auction list, slot count and paging, along with whichever
 * auction dialog is open. Notifications and slot unlocks apply no data directly: when the sell
 * dialog is open they re-request the host's shop, and that reply rebuilds the dialog's list from
 * active auctions and auction mails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UEngine;
using GNET;
using GNET.Rpcdata;
using GNET.Errcode;

public class UEPrtclAuction
{
    /// <summary>
    /// 定义邮箱类型
    /// </summary>
    public enum MAIL_SENDER_TYPE
    {
        MAILBOX_NORMAL = 1,     	//普通邮件箱(只有主角能删除普通邮件)
        MAILBOX_SYSTEM = 2,         //系统邮件箱（能删）
        MAILBOX_SYSTEM_AUCTION_CLOSE = 3,		//拍卖行系统通知，说拍卖被下架 (能删)
        MAILBOX_SYSTEM_AUCTION_TIMEOUT = 4, 	//拍卖行系统通知，说拍卖到期 (能删)
        MAILBOX_AUCTION_SELLER = 5, 			//卖家邮件附魂魄或者点卷(能删)
        MAILBOX_AUCTION_BUYER = 5405,			//卖家邮件附物品(不能删)
    }

    // 打开自己订单
    private static int On_Protocol_OpenSelfShop_Re(GNET.Protocol protocol)
    {
        AuctionOpenSelfShop_Re protocolRe = protocol as AuctionOpenSelfShop_Re;
        if (protocolRe == null)
        {
            return 0;
        }
        if (UEGlobal.GetAuctionMan() != null)
        {
            // Stores the server's unlocked-slot count plus a fixed 16; for example, 3 unlocked
            // gives 19. The unlock reply below uses the same formula.
            UEGlobal.GetAuctionMan().HostBarlock = protocolRe.auction_bar_unlocked + 16;
        }

        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            // The list mixes two sources: active auctions come first as SELL, followed by mails as
            // SOLD or OFF.
            List<UEAuctionMan.AuctionInfo> auctionInfos = new List<UEAuctionMan.AuctionInfo>();
            for (int i = 0; i < protocolRe.auction_details.Count; i++)
            {
                AuctionDetail auction = protocolRe.auction_details[i] as AuctionDetail;
                // Without an auction manager no entries are built, and the dialog receives an
                // empty list.
                if (UEGlobal.GetAuctionMan() != null)
                {
                    UEAuctionMan.AuctionInfo auctionInfo = UEGlobal.GetAuctionMan().GetAuctionInfo(auction, UEAuctionMan.AUCTIONCELL_STATE.SELL);
                    auctionInfos.Add(auctionInfo);
                }

            }

            List<Mail> mails = new List<Mail>();
            for (int i = 0; i < protocolRe.auction_mails.Count; i++)
            {
                Mail mail = protocolRe.auction_mails[i] as Mail;
                if (UEGlobal.GetAuctionMan() != null)
                {
                    // Mails whose sender is the seller type become SOLD entries; every other
                    // sender becomes an OFF entry.
                    if (mail.header.sender == (ulong)MAIL_SENDER_TYPE.MAILBOX_AUCTION_SELLER)
                    {
                        UEAuctionMan.AuctionInfo auctionInfo = UEGlobal.GetAuctionMan().GetAuctionInfo(mail, UEAuctionMan.AUCTIONCELL_STATE.SOLD);
                        auctionInfos.Add(auctionInfo);
                    }
                    else
                    {
                        UEAuctionMan.AuctionInfo auctionInfo = UEGlobal.GetAuctionMan().GetAuctionInfo(mail, UEAuctionMan.AUCTIONCELL_STATE.OFF);
                        auctionInfos.Add(auctionInfo);
                    }
                }

            }
            dlg.SetAuctionInfo(auctionInfos);
        }
        return 0;
    }

    //开卖
    private static int On_Protocol_AuctionOpen_Re(GNET.Protocol protocol)
    {
        AuctionOpen_Re protocolRe = protocol as AuctionOpen_Re;
        //关闭拍卖行设置界面
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSellSetting>();

        // The settings dialog was already closed above, so it closes on failure as well.
        if (protocolRe.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);

            return 0;
        }

        UEAuctionMan auctionMan = UEGlobal.GetAuctionMan();
        if (auctionMan != null)
        {
            UEAuctionMan.AuctionInfo auctionInfo = auctionMan.GetAuctionInfo(protocolRe.auction_detail, UEAuctionMan.AUCTIONCELL_STATE.SELL);
            // Only this path adds to AuctionList; a reopen refreshes the dialog without touching
            // the list.
            auctionMan.AuctionList.Add(auctionInfo);
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_SET_OK"), DlgTipMan.MessageType.ERROR);

            DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
            if (dlg != null)
            {
                dlg.AuctionOpen(auctionInfo);
            }

            //发送成就信息开启拍卖物品
            UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.SELL, 0, string.Empty, 0);
        }
        return 0;
    }

    //重新拍卖
    private static int On_Protocol_AuctionReOpen_Re(GNET.Protocol protocol)
    {
        AuctionReOpen_Re protocolRe = protocol as AuctionReOpen_Re;
        //关闭拍卖行设置界面
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSellSetting>();
        if (protocolRe.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);

            return 0;
        }

        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_SET_OK"), DlgTipMan.MessageType.ERROR);
        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null && UEGlobal.GetAuctionMan() != null)
        {
            UEAuctionMan.AuctionInfo auctionInfo = UEGlobal.GetAuctionMan().GetAuctionInfo(protocolRe.auction_detail, UEAuctionMan.AUCTIONCELL_STATE.SELL);
            // The reopened entry takes the mail ID sent with the reply before it is handed to the
            // dialog.
            auctionInfo.MailId = protocolRe.mail_id;
            dlg.AuctionReOpen(auctionInfo);

        }

        //发送成就信息开启拍卖物品
        UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.SELL, (int)protocolRe.auction_detail.info.item_id, UEDataUtil.GetItemName(protocolRe.auction_detail.info.item_id), (int)protocolRe.auction_detail.info.price);

        return 0;
    }

    //获取竞拍列表
    private static int On_Protocol_AuctionGet_Re(GNET.Protocol protocol)
    {
        AuctionGet_Re protocolRe = protocol as AuctionGet_Re;
        if (protocolRe.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);

            return 0;
        }
        // Apart from reporting an error, this reply changes nothing on the client.
        return 0;
    }

    //查询列表（带过滤条件）
    private static int On_Protocol_AuctionListWithFilters_RE(GNET.Protocol protocol)
    {
        AuctionListWithFilters_Re protocolRe = protocol as AuctionListWithFilters_Re;
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            man.CurPage = protocolRe.begin;
            man.TotalPage = protocolRe.total;

            // If the server's page lies past the end, the code steps back to the last page and
            // searches again, skipping the error check and dialog update for this reply. For
            // example, begin 5 with total 3 re-requests page 2, while begin 0 with total 0 falls
            // through.
            if (man.CurPage >= man.TotalPage && man.CurPage > 0)
            {
                man.CurPage = man.TotalPage - 1;
                man.AuctionSearch();
                return 0;
            }
        }
        if (protocolRe.retcode != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);

            return 0;
        }
        DlgAuctionFilter Dialog = UEGlobal.GetUIMan().GetDialog<DlgAuctionFilter>();
        if (Dialog != null)
        {
            List<AuctionDetail> auctionInfos = new List<AuctionDetail>();
            for (int i = 0; i < protocolRe.auction_details.Count; i++)
            {
                AuctionDetail auctionDetail = protocolRe.auction_details[i] as AuctionDetail;
                auctionInfos.Add(auctionDetail);

            }
            Dialog.SetAuctionInfo(auctionInfos);
        }
        return 0;
    }

    //竞拍
    private static int On_Protocol_AuctionBid_Re(GNET.Protocol protocol)
    {

        AuctionBid_Re protocolRe = protocol as AuctionBid_Re;
        DlgAuctionFilter Dialog = UEGlobal.GetUIMan().GetDialog<DlgAuctionFilter>();

        if (Dialog != null && UEGlobal.GetAuctionMan() != null)
        {
            // The listing is re-requested whenever the filter dialog is open, before the result
            // code is checked, so it refreshes after failed and successful bids alike.
            UEGlobal.GetAuctionMan().AuctionSearch();
        }
        if (protocolRe.retcode != (int)NET_ERROR.ERR_SUCCESS)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);

            return 0;
        }
        // The confirmation, BuyOk and the growth event follow only a successful bid.
        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_BID"), DlgTipMan.MessageType.ERROR);
        if (Dialog != null)
        {
            Dialog.BuyOk();
        }

        //发送成就信息开启拍卖物品
        UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.BUY, (int)protocolRe.info.item_id, UEDataUtil.GetItemName(protocolRe.info.item_id), (int)protocolRe.info.price);
        return 0;
    }

    //主动下架竞拍
    private static int On_Protocol_AuctionClose_Re(GNET.Protocol protocol)
    {
        AuctionClose_Re protocolRe = protocol as AuctionClose_Re;
        if (protocolRe.retcode != (int)NET_ERROR.ERR_SUCCESS)
        {

            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);
            return 0;
        }
        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_CLOSE_OK"), DlgTipMan.MessageType.ERROR);

        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            dlg.AuctionClose(protocolRe.auction_id, protocolRe.mail_id);
        }

        //发送成就信息下架拍卖物品
        UEGrowthyMan.SendGrowthyAuctionEvent(GROWTHY_AUCTION_TAG.CANCEL, 0, string.Empty, 0);

        return 0;
    }

    //放入背包
    private static int On_Protocol_GetAuctionMailAttach_Re(GNET.Protocol protocol)
    {
        GetAuctionMailAttach_Re protocolRe = protocol as GetAuctionMailAttach_Re;
        // ERR_ROLE_IN_TRADE is handled like success and continues to the removal below.
        if (protocolRe.retcode != 0 && protocolRe.retcode != (uint)NET_ERROR.ERR_ROLE_IN_TRADE)
        {
            UEGlobal.ShowNotify(UEGlobal.GetNetErrorMsg((NET_ERROR)protocolRe.retcode), DlgTipMan.MessageType.ERROR);

            return 0;
        }

        if (protocolRe.have_cash == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_PUTBAG"), DlgTipMan.MessageType.ERROR);
        }

        UEAuctionMan man = UEGlobal.GetAuctionMan();

        if (man != null)
        {
            int index = -1;
            // Scans OFF and SOLD entries for the mail ID; if several match, the last one wins, and
            // only that one entry is removed.
            for (int i = 0; i < man.AuctionList.Count; i++)
            {
                if (man.AuctionList[i].state == UEAuctionMan.AUCTIONCELL_STATE.OFF || man.AuctionList[i].state == UEAuctionMan.AUCTIONCELL_STATE.SOLD)
                {
                    if (man.AuctionList[i].MailId == protocolRe.mail_id)
                    {
                        index = i;
                    }
                }
            }
            if (index >= 0 && index < man.AuctionList.Count)
            {
                man.AuctionList.RemoveAt(index);
            }
            // Called after the removal, so it works on the shortened list.
            man.CheckHaveSoldAuciton();
        }
        UEGlobal.GetUIMan().CloseDialog<DlgAuctionSellSetting>();

        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            dlg.AuctionPutBag(protocolRe.mail_id);
        }
        return 0;
    }

    //拍卖行通告
    private static int On_Protocol_AuctionNotify(GNET.Protocol protocol)
    {
        AuctionNotify protocolCmd = protocol as AuctionNotify;
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            // Only sets the sold flag; the list itself is rebuilt by the shop reply requested
            // below.
            man.HaveSoldAuction = true;

        }
        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            // The reply to this request is handled by On_Protocol_OpenSelfShop_Re above.
            UEC2SDlv.AuctionOpenSelfShop();
        }
        return 0;
    }

    //新增拍卖行格子解锁回复
    private static int On_Protocol_UnlockAuctionBar_Re(GNET.Protocol protocol)
    {
        UnlockAuctionBar_Re protocolRe = protocol as UnlockAuctionBar_Re;
        // No result code is read here; the notice is shown and the new slot count is stored on
        // every reply.
        UEGlobal.ShowNotify(UEGlobal.GetString("AUCTION_UNLOCK_OK"), DlgTipMan.MessageType.ERROR);

        UEAuctionMan man = UEGlobal.GetAuctionMan();
        if (man != null)
        {
            man.HostBarlock = protocolRe.auction_bar_unlocked + 16;
        }

        DlgAuctionSell dlg = UEGlobal.GetUIMan().GetDialog<DlgAuctionSell>();
        if (dlg != null)
        {
            UEC2SDlv.AuctionOpenSelfShop();
        }
        return 0;
    }
    /// <summary>
    /// 注册处理包处理回调
    /// </summary>
    public static void RegisterPrtclPlatform(GNET.ProtocolHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        // 在新增处理函数后需注册，否则无法收到协议
        handler.RegisterHandler((int)UEngine.PtlTypes.PTAUCTION_OPEN_SELF_SHOP_RE, new HandlerStub(On_Protocol_OpenSelfShop_Re, PrtclState.GAME));
        // Every auction handler uses GAME, so Process drops these replies during login and
        // reconnect; a repeated ID would keep its first registration.
        handler.RegisterHandler((int)UEngine.PtlTypes.PTAUCTION_OPEN_RE, new HandlerStub(On_Protocol_AuctionOpen_Re, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTAUCTION_GET_RE, new HandlerStub(On_Protocol_AuctionGet_Re, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTAUCTION_LIST_WITH_FILTERS_RE, new HandlerStub(On_Protocol_AuctionListWithFilters_RE, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTAUCTION_BID_RE, new HandlerStub(On_Protocol_AuctionBid_Re, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTAUCTION_CLOSE_RE, new HandlerStub(On_Protocol_AuctionClose_Re, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTAUCTION_REOPEN_RE, new HandlerStub(On_Protocol_AuctionReOpen_Re, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTGETAUCTIONMAIL_ATTACH_RE, new HandlerStub(On_Protocol_GetAuctionMailAttach_Re, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTPTAUCTION_NOTIFY, new HandlerStub(On_Protocol_AuctionNotify, PrtclState.GAME));
        handler.RegisterHandler((int)UEngine.PtlTypes.PTUNLOCKAUCTIONBAR_RE, new HandlerStub(On_Protocol_UnlockAuctionBar_Re, PrtclState.GAME));
    }
}
