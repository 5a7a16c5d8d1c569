/*
 * A yellow point driven only by the auction manager's HaveSoldAuction flag. It is placed on the
 * main button, the main menu auction button and the auction dialog's sell tab, whichever of them
 * are found.
 */
using UnityEngine;

public class UERedPointAuctionSell : UERedPointBase
{
    public UERedPointAuctionSell()
    {
    }

    public override bool CanShow()
    {
        UEAuctionMan AuctionMan = UEGlobal.GetAuctionMan();            
        if (AuctionMan != null)
        {
            // The result is the manager flag itself, so the point clears as soon as the manager
            // resets it.
            return AuctionMan.HaveSoldAuction;        
        }
        return false;
    }
    
    protected override void SetRedPointBtns()
    {
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            AddBtn(dlgMain._openMainButtons);
        }
        DlgMainMenu dlg = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (dlg != null)
        {
            AddBtn(dlg.ButtonAuction);
        }

        DlgAuctionMain auction = UEGlobal.GetUIMan().GetDialog<DlgAuctionMain>();
        if (auction != null && auction.TabView != null)
        {
            // The sell tab's cell index is the AuctionTab.SELL value cast to int.
            AddBtn(auction.TabView.GetCell((int)DlgAuctionMain.AuctionTab.SELL));
        }

    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        return DlgButton.RedPointType.Yellow;
    }
}
