using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The economy part's jobs at the Player: the VIP pages and gifts of the charge window, and the
// fast buy of a missing item, against the game server stand-in.
public class EconTests : ClientTest
{
    // a new role's bag holds only the ITEM part's items of settings.xml, whatever the other parts
    // add, by template: the ore first in the items bag
    public EconTests()
    {
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] / 1000 != 30; });
        mServer.Settings.BagItems.Sort(delegate(int[] a, int[] b) { return a[0].CompareTo(b[0]); });
    }

    // logs in and creates the role; the test sets its stored state before entering with it
    void CreateRole(string account, string name)
    {
        Do("type DlgLogin/_account " + account);
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");
        Do("type DlgCreateRole/_nameInput " + name);
        Do("click DlgCreateRole/_createBtn");
        WaitFor("[DlgSelectRole]");
    }

    void Enter()
    {
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
    }

    // the main menu, then the charge window on the tab of that index
    void OpenChargeTab(int tab)
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_welfareButton");
        WaitFor("[DlgChargeMain]");
        Do("click DlgChargeMain/_gridViewTab/_uiGridBase/" + tab);
    }

    [Fact]
    public void VipPagesShowTheLevelTheServerSentAndPageThroughTheShippedRows()
    {
        CreateRole("vip", "Patron");
        ServerRole("vip").VipLevel = 2;
        ServerRole("vip").CashAdd = 400;
        Enter();

        OpenChargeTab(1);
        // VIP 2 of 1000 to VIP 3; the first page is the first gift not taken: level 1's
        string screen = WaitFor("DlgChargeVIP/VipLevel  label \"[FFD700]VIP 2[-]\"");
        Assert.Contains("Top up 600 more diamonds", screen);
        Assert.Contains("DlgChargeVIP/ScrollView/_uiGridBase/1/PriNameLabel  label \"Gold exchange\"", screen);
        Assert.DoesNotContain("DlgChargeVIP/ScrollView/_uiGridBase/2", screen);
        Assert.DoesNotContain("DlgChargeVIP/UpBtn", screen);

        // level 2's page adds the auction tax row; the way back shows again
        Do("click DlgChargeVIP/DownBtn");
        screen = WaitFor("DlgChargeVIP/ScrollView/_uiGridBase/2/PriNameLabel  label \"Auction tax\"");
        Assert.Contains("DlgChargeVIP/UpBtn", screen);
    }

    [Fact]
    public void FastBuyTakesBoundCashFirstForTheMissingItemsAndRefusesWhatItCannotPay()
    {
        EnterWorld("buyer", "Buyer");
        ServerRole role = ServerRole("buyer");
        long cash = role.Cash;
        long bindCash = role.BindCash;

        // the reinforce window's buy button opens it for its missing stone (10 diamonds each)
        ((DlgItemCountSetBase)UEGlobal.GetUIMan().OpenDialog("DlgGeneralItemBuy", false)).InitData(3001, -1);
        Do("click DlgGeneralItemBuy/_addBtn");
        Do("click DlgGeneralItemBuy/_addBtn");
        WaitFor("DlgGeneralItemBuy/_costAmount  label \"30\"");
        Do("click DlgGeneralItemBuy/_sureBtn");
        WaitFor("Spend 30 diamonds on this?");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("\"Bought\"");
        RunUntil(() => role.CountItem(3001) == 3);
        Assert.Equal(bindCash - 30, role.BindCash);
        Assert.Equal(cash, role.Cash);
        // the balances follow: bound cash 30 less
        WaitFor("DlgGeneralItemBuy/_boundCash  label \"" + (bindCash - 30) + "\"");

        // past the item's limit a buy is refused and nothing changes (99 at most)
        UEC2SCmd.CmdFastShopping(3001, 100);
        // more than both cashes hold: refused, as is an item with no price
        role.BindCash = 0;
        role.Cash = 5;
        UEC2SCmd.CmdFastShopping(2002, 3);
        UEC2SCmd.CmdFastShopping(3001, 1);
        RunFrames(20);
        Assert.Equal(3, role.CountItem(3001));
        Assert.Equal(0, role.CountItem(2002));
        Assert.Equal(5, role.Cash);
    }

    [Fact]
    public void GoldenTouchTurnsTheDaysDiamondsIntoMoneyUntilTheVipTimesRunOut()
    {
        EnterWorld("midas", "Midas");
        ServerRole role = ServerRole("midas");
        long money = role.Money;
        long total = role.Cash + role.BindCash;

        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_minionButton");
        WaitFor("[DlgMinionMain]");
        Do("click DlgMinionMain/GoldButton");
        // VIP 0 touches 5 times a day
        WaitFor("DlgMidas/TimesLabel  label \"5/5\"");
        Do("click DlgMidas/MidasBtn");
        WaitFor("DlgMidas/TimesLabel  label \"4/5\"");
        Do("click DlgMidas/MidasBtn");
        string screen = WaitFor("DlgMidas/TimesLabel  label \"3/5\"");
        // the first two steps of the record: 10 diamonds for 1000, then 10 for 1200
        Assert.Contains("DlgMidas/RecordView/_uiGridBase/1/GetGoldLabel  label \"1200\"", screen);
        WaitFor("DlgMidas/MoneyLabel  label \"" + (money + 2200) + "\"");
        Assert.Equal(money + 2200, role.Money);
        Assert.Equal(total - 20, role.Cash + role.BindCash);

        // the day's touches are used up: the server refuses and leaves the state
        role.MidasTimes = 5;
        UEGlobal.GetSession().SendGameData(new UEGSC2SPlayerMidas());
        WaitFor("DlgMidas/TimesLabel  label \"0/5\"");
        Assert.Equal(money + 2200, role.Money);
        screen = Screen();
        Assert.Contains("DlgMidas/MidasBtn  button (disabled)", screen);
    }

    [Fact]
    public void AuctionListingLeavesTheBagAndComesBackTakenOffOrRelisted()
    {
        EnterWorld("seller", "Seller");
        ServerRole role = ServerRole("seller");
        int ore = role.CountItem(30011);

        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonAuction");
        WaitFor("[DlgAuctionMain]");
        Do("click DlgAuctionMain/TabView/_uiGridBase/1");
        WaitFor("DlgAuctionSell/SlotLabel  label \"0/16\"");
        // the bag's first sellable item: 2 of the ore at 10 each
        Do("click DlgAuctionSell/BagView/_uiGridBase/0");
        WaitFor("[DlgAuctionSellSetting]");
        Do("type DlgAuctionSellSetting/CountInput 2");
        Do("type DlgAuctionSellSetting/PriceInput 10");
        WaitFor("DlgAuctionSellSetting/TotalPriceLabel  label \"20\"");
        Do("click DlgAuctionSellSetting/AuctionBtn");
        WaitFor("DlgAuctionSell/SlotLabel  label \"1/16\"");
        Assert.Equal(ore - 2, role.CountItem(30011));
        Assert.Single(role.AuctionListings);
        Assert.Equal(20u, role.AuctionListings[0].info.price);

        // taken off, it waits in a mail; relisted at 12 each
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/CloseSaleBtn");
        WaitFor("Taken off sale");
        Assert.Single(role.AuctionMails);
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/ReOpenBtn");
        WaitFor("[DlgAuctionSellSetting]");
        Do("type DlgAuctionSellSetting/PriceInput 12");
        Do("click DlgAuctionSellSetting/ReAuctionBtn");
        RunUntil(() => role.AuctionMails.Count == 0 && role.AuctionListings.Count == 1);
        Assert.Equal(24u, role.AuctionListings[0].info.price);

        // taken off again and back to the bag
        WaitFor("DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/CloseSaleBtn");
        RunUntil(() => role.AuctionMails.Count == 1);
        RunFrames(10);
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        WaitFor("DlgAuctionSell/PutBagBtn");
        Do("click DlgAuctionSell/PutBagBtn");
        WaitFor("Put in the bag");
        Assert.Equal(ore, role.CountItem(30011));
        Assert.Empty(role.AuctionMails);

        // a price past the item's range (50) is refused, and the bag keeps the ore
        UEC2SCmd.AuctionOpen(30011, (int)IVTR_TYPE.IVTR_NORMAL_PACK, 0, 1, 51);
        WaitFor("The price is outside what this item may sell for");
        Assert.Equal(ore, role.CountItem(30011));
        Assert.Empty(role.AuctionListings);
    }
}
