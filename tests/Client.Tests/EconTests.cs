using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using GNET;
using UnityEngine;
using Xunit;

// The economy at the Player: the VIP pages and gifts of the charge window, and the
// fast buy of a missing item, against the game server stand-in.
public class EconTests : ClientTest
{
    // a new role's bag holds only the 30xxx items of settings.xml (equipment, ore, expanders, stones), whatever
    // else the settings add, by template: the ore first in the items bag
    public EconTests()
    {
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] / 1000 != 30; });
        mServer.Settings.BagSize = 24;
        mServer.Settings.BagItems.Sort(delegate(int[] a, int[] b) { return a[0].CompareTo(b[0]); });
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
        // a reached level's row: its one layout, with the level's icon
        Assert.Contains("DlgChargeVIP/ScrollView/_uiGridBase/1/RootObj/HaveGotObj/PriNameLabel  label \"Gold exchange\"", screen);
        Assert.Contains("DlgChargeVIP/ScrollView/_uiGridBase/1/RootObj/HaveGotObj/OtherObj/LevelLabelOther  sprite vip_1", screen);
        Assert.DoesNotContain("HaventGotObj", screen);
        Assert.DoesNotContain("RootObj0", screen);
        Assert.DoesNotContain("DlgChargeVIP/ScrollView/_uiGridBase/2", screen);
        Assert.DoesNotContain("DlgChargeVIP/UpBtn", screen);

        // level 2's page adds the auction tax row; the way back shows again
        Do("click DlgChargeVIP/DownBtn");
        screen = WaitFor("DlgChargeVIP/ScrollView/_uiGridBase/2/RootObj/HaveGotObj/PriNameLabel  label \"Auction tax\"");
        Assert.Contains("DlgChargeVIP/UpBtn", screen);
    }

    [Fact]
    public void FastBuyTakesBoundCashFirstForTheMissingItemsAndRefusesWhatItCannotPay()
    {
        // a new role without reinforce stones
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] == 30041; });
        EnterWorld("buyer", "Buyer");
        ServerRole role = ServerRole("buyer");
        long cash = role.Cash;
        long bindCash = role.BindCash;
        Do("click DlgMain/BagBtn");
        WaitFor("DlgInventory/_girdView/_uiGridBase/0/_nameLabel  label \"Bronze Sword\"");
        Do("click DlgInventory/_girdView/_uiGridBase/0");
        Do("click DlgInventory/_useBtn");
        WaitFor("DlgEquip/EquipView/_uiGrid/0/_nameLabel  label \"Bronze Sword\"");
        Do("click DlgEquip/_equipMainBtn");

        // the reinforce page's buy button opens it for the missing stone (8 diamonds each)
        Do("click DlgEquipReinforce/_buyBtn");
        WaitFor("[DlgGeneralItemBuy]");
        Do("click DlgGeneralItemBuy/_addBtn");
        Do("click DlgGeneralItemBuy/_addBtn");
        WaitFor("DlgGeneralItemBuy/_costAmount  label \"24\"");
        Do("click DlgGeneralItemBuy/_sureBtn");
        WaitFor("Spend 24 diamonds on this?");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(() => role.CountItem(30041) == 3 && role.BindCash == bindCash - 24);
        Assert.Equal(cash, role.Cash);
        // the balances follow: bound cash 24 less
        WaitFor("DlgGeneralItemBuy/_boundCash  label \"" + (bindCash - 24) + "\"");

        // past the item's limit a buy is refused and nothing changes (99 at most)
        UEC2SCmd.CmdFastShopping(30041, 100);
        // an item with no price, and more than both cashes hold: refused
        UEC2SCmd.CmdFastShopping(2001, 1);
        role.BindCash = 0;
        role.Cash = 5;
        UEC2SCmd.CmdFastShopping(2002, 3);
        RunFrames(20);
        Assert.Equal(3, role.CountItem(30041));
        Assert.Equal(0, role.CountItem(2001));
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

    // the path of the list's cell whose item has that name
    string CellNamed(string list, string name)
    {
        Match match = Regex.Match(WaitFor("itemCell/_nameLabel  label \"" + name + "\""), Regex.Escape(list) + "/_uiGridBase/(\\d+)/itemCell/_nameLabel  label \"" + Regex.Escape(name) + "\"");
        Assert.True(match.Success, name);
        return list + "/_uiGridBase/" + match.Groups[1].Value;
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
        // the ore among the bag's sellable items: 2 of it at 10 each
        Do("click " + CellNamed("DlgAuctionSell/BagView", "Bronze Ore"));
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
        WaitFor("DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/ReOpenBtn");
        WaitFor("[DlgAuctionSellSetting]");
        Do("type DlgAuctionSellSetting/PriceInput 12");
        Do("click DlgAuctionSellSetting/ReAuctionBtn");
        // the reply closes the settings
        RunUntil(() => !Screen().Contains("[DlgAuctionSellSetting]"));
        Assert.Empty(role.AuctionMails);
        Assert.Equal(24u, role.AuctionListings[0].info.price);

        // taken off again and back to the bag
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/CloseSaleBtn");
        RunUntil(() => role.AuctionMails.Count == 1);
        RunFrames(10);
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        WaitFor("DlgAuctionSell/PutBagBtn");
        Do("click DlgAuctionSell/PutBagBtn");
        RunUntil(() => role.CountItem(30011) == ore && role.AuctionMails.Count == 0);

        // a price past the item's range (50) is refused, and the bag keeps the ore
        UEC2SCmd.AuctionOpen(30011, (int)IVTR_TYPE.IVTR_NORMAL_PACK, SlotOf(role, 30011), 1, 51);
        WaitFor("The price is outside what this item may sell for");
        Assert.Equal(ore, role.CountItem(30011));
        Assert.Empty(role.AuctionListings);
    }

    // an auction sub-command as UEC2SCmd writes it, sent on another role's link
    static void SendAuctionOP(GameServerTests.TestLink link, uint op, params uint[] fields)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        for (int i = 0; i < fields.Length; i++)
        {
            bw.Write(fields[i]);
        }
        UEGSC2SAuctionOP cmd = new UEGSC2SAuctionOP();
        cmd.cmdID = op;
        cmd.content = ms.ToArray();
        cmd.len = (uint)cmd.content.Length;
        LineData data = new LineData();
        data.command_data = cmd.Marshal();
        link.Send(data);
    }

    // the normal bag's slot that holds the template
    static uint SlotOf(ServerRole role, uint tid)
    {
        ServerIvtrItem[] pack = role.Packs[(int)IVTR_TYPE.IVTR_NORMAL_PACK];
        return (uint)Array.FindIndex(pack, delegate(ServerIvtrItem item) { return item != null && item.Tid == tid; });
    }

    [Fact]
    public void AuctionBuyerFiltersSortsAndBuysAnotherRolesListingAndTheSellerGetsTheMoney()
    {
        // another role lists 2 ore at 10 each and 3 emeralds at 30 each
        GameServerTests.TestLink other = new GameServerTests.TestLink();
        other.SignIn(mServer, "merchant", "pw");
        SelectRole select = new SelectRole();
        select.roleid = other.CreateRole("Merchant", 1, 2).roleinfo.id;
        other.Send(select);
        ServerRole seller = ServerRole("merchant");
        RunUntil(() => seller.InstanceId != 0 && seller.Packs[(int)IVTR_TYPE.IVTR_NORMAL_PACK] != null);
        SendAuctionOP(other, 1, 30011, (uint)IVTR_TYPE.IVTR_NORMAL_PACK, SlotOf(seller, 30011), 2, 10);
        SendAuctionOP(other, 1, 30021, (uint)IVTR_TYPE.IVTR_NORMAL_PACK, SlotOf(seller, 30021), 3, 30);
        RunUntil(() => seller.AuctionListings.Count == 2);
        long sellerCash = seller.Cash;

        EnterWorld("bidder", "Bidder");
        ServerRole buyer = ServerRole("bidder");
        long cash = buyer.Cash;
        int gems = buyer.CountItem(30021);
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonAuction");
        // all types, cheapest first
        string screen = WaitFor("DlgAuctionFilter/ListView/_uiGridBase/1/itemCell/_nameLabel  label \"Emerald I\"");
        Assert.Contains("DlgAuctionFilter/ListView/_uiGridBase/0/itemCell/_nameLabel  label \"Bronze Ore\"", screen);
        // the gems only
        Do("click DlgAuctionFilter/TypeView/_uiGridBase/3");
        screen = WaitFor("DlgAuctionFilter/ListView/_uiGridBase/0/itemCell/_nameLabel  label \"Emerald I\"");
        Assert.DoesNotContain("DlgAuctionFilter/ListView/_uiGridBase/1", screen);
        // all again, dearest first
        Do("click DlgAuctionFilter/TypeView/_uiGridBase/0");
        WaitFor("DlgAuctionFilter/ListView/_uiGridBase/1");
        Do("click DlgAuctionFilter/SortBtn");
        WaitFor("[DlgAuctionSortSetting]");
        Do("click DlgAuctionSortSetting/PriceH2LCheck");
        Do("click DlgAuctionSortSetting/OkBtn");
        screen = WaitFor("DlgAuctionFilter/ListView/_uiGridBase/1/itemCell/_nameLabel  label \"Bronze Ore\"");

        // the emeralds at 90: the buyer's cash pays, the gems go to its bag
        Do("click DlgAuctionFilter/ListView/_uiGridBase/0");
        WaitFor("DlgAuctionFilter/PriceLabel  label \"90\"");
        Do("click DlgAuctionFilter/BuyBtn");
        RunUntil(() => buyer.CountItem(30021) == gems + 3 && buyer.Cash == cash - 90 && seller.AuctionMails.Count == 1);
        Assert.Single(seller.AuctionListings);
        // the seller's 90 less the VIP 0 tax of 10% waits in a mail, then goes to its cash
        Assert.Equal(81u, seller.AuctionMails[0].attach_money);
        SendAuctionOP(other, 3, (uint)seller.AuctionMails[0].header.id);
        RunUntil(() => seller.Cash == sellerCash + 81);

        // the ore with too little cash on the server: refused, nothing moves
        buyer.Cash = 5;
        WaitFor("DlgAuctionFilter/ListView/_uiGridBase/0/itemCell/_nameLabel  label \"Bronze Ore\"");
        Do("click DlgAuctionFilter/ListView/_uiGridBase/0");
        Do("click DlgAuctionFilter/BuyBtn");
        WaitFor("Not enough to pay for this");
        Assert.Single(seller.AuctionListings);
        Assert.Equal(5, buyer.Cash);
        other.Close();
    }

    [Fact]
    public void ExchangeStoresTakeTheEntrysCostsWithinTheDailyLimit()
    {
        EnterWorld("trader", "Trader");
        ServerRole role = ServerRole("trader");
        long diamonds = role.Cash + role.BindCash;
        int ore = role.CountItem(30011);
        int emeralds = role.CountItem(30021);

        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonExchange");
        WaitFor("DlgExchange/TypeInfo/NameLabel  label \"Diamond Store\"");
        // a reinforce stone for 15 diamonds, twice a day
        Do("click DlgExchange/ItemView/_uiGridBase/0");
        WaitFor("DlgExchange/LimitLabel  label \"2/2\"");
        Do("click DlgExchange/ExchangeBtn");
        WaitFor("DlgExchange/LimitLabel  label \"1/2\"");
        // its count of the day (a long cool-down) redraws the store and its token balance
        WaitFor("DlgExchange/TypeInfo/MoneyLabel  label \"" + (diamonds - 15) + "\"");
        Assert.Equal(1, UEGlobal.GetCoolTimeMan().LongCoolDownMap[36101].Exchange_Count);
        Do("click DlgExchange/ExchangeBtn");
        WaitFor("DlgExchange/LimitLabel  label \"0/2\"");
        // the third is past the day's limit: refused
        Do("click DlgExchange/ExchangeBtn");
        RunFrames(10);
        Assert.Equal(2, role.CountItem(3001));
        Assert.Equal(diamonds - 30, role.Cash + role.BindCash);

        // the ore store: an emerald for 2 ore, its token the ore the bag holds
        Do("click DlgExchange/ShopView/_uiGridBase/1");
        WaitFor("DlgExchange/TypeInfo/MoneyLabel  label \"" + ore + "\"");
        Do("click DlgExchange/ItemView/_uiGridBase/0");
        Do("click DlgExchange/ExchangeBtn");
        RunUntil(() => role.CountItem(30021) == emeralds + 1 && role.CountItem(30011) == ore - 2);
    }

    // the lucky store's goods as the client holds them
    static uint[] ClientStore()
    {
        uint[] items = UEGlobal.GetExchangeRandomMan().GetStoreItems(36003);
        return items != null ? items : new uint[0];
    }

    [Fact]
    public void RandomShopRollsTwoGoodsRefreshesForDiamondsAndSellsEachOnce()
    {
        EnterWorld("lucky", "Lucky");
        ServerRole role = ServerRole("lucky");
        long diamonds = role.Cash + role.BindCash;

        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonExchange");
        WaitFor("[DlgExchangeMain]");
        Do("click DlgExchangeMain/_gridViewTab/_uiGridBase/1");
        // two of the lucky store's three entries, rolled on entering
        WaitFor("DlgExchangeRandom/ItemView/_uiGridBase/1");
        Assert.Equal(2, role.RandomStores[36003].Count);

        // a refresh for 20 diamonds rolls two again
        Do("click DlgExchangeRandom/RefreshBtn");
        RunUntil(() => role.RandomStoreSlot >= 0 && diamonds - 20 == role.Cash + role.BindCash);
        RunUntil(() => ClientStore().Length == 2 && ClientStore()[0] == role.RandomStores[36003][0] && ClientStore()[1] == role.RandomStores[36003][1]);
        WaitFor("DlgExchangeRandom/TypeInfo/MoneyLabel  label \"" + (diamonds - 20) + "\"");

        // the first goods bought: given as its entry says, and gone from the shop
        DATA_TYPE dt;
        ITEM_EXCHANGE_CONFIG entry = UEGlobal.GetDataMan().GetData(role.RandomStores[36003][0], ID_SPACE.ID_SPACE_CONFIG, out dt) as ITEM_EXCHANGE_CONFIG;
        int had = role.CountItem((int)entry.item_id);
        Do("click DlgExchangeRandom/ItemView/_uiGridBase/0");
        Do("click DlgExchangeRandom/ExchangeBtn");
        RunUntil(() => role.CountItem((int)entry.item_id) == had + entry.item_count);
        RunUntil(() => ClientStore().Length == 1);
        Assert.Single(role.RandomStores[36003]);
        Assert.DoesNotContain("DlgExchangeRandom/ItemView/_uiGridBase/1", Screen());

        // no diamonds left: the refresh is refused and the goods stay
        role.Cash = 0;
        role.BindCash = 0;
        uint left = role.RandomStores[36003][0];
        Do("click DlgExchangeRandom/RefreshBtn");
        RunFrames(10);
        Assert.Equal(new uint[] { left }, role.RandomStores[36003]);
    }

    [Fact]
    public void VipGiftIsBoughtAtItsPriceForItsAwardsAndRefusedWhenTheCashIsShort()
    {
        CreateRole("giver", "Giver");
        ServerRole role = ServerRole("giver");
        role.VipLevel = 2;
        Enter();
        long money = role.Money;
        long bindCash = role.BindCash;
        int stones = role.CountItem(3001);

        OpenChargeTab(2);
        WaitFor("DlgVIPGift/ScrollView/_uiGridBase/0/TitleLabel  label \"VIP 1 gift pack\"");
        // VIP 1's gift: 60 diamonds for 5000 money and 2 reinforce stones (a confirm box first when it asks)
        Do("click DlgVIPGift/ScrollView/_uiGridBase/0/BuyGiftBtn");
        if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
        {
            WaitFor("[DlgMsgBox]");
            Do("click DlgMsgBox/_btnOK");
        }
        RunUntil(() => UEGlobal.GetVipInfo().VipGiftReceived == 1u << 1);
        Assert.Equal(money + 5000, role.Money);
        Assert.Equal(bindCash - 60, role.BindCash);
        Assert.Equal(stones + 2, role.CountItem(3001));

        // VIP 2's with no cash left on the server: refused, the gift stays to buy
        role.Cash = 0;
        role.BindCash = 0;
        UEC2SCmd.BuyVipGift(2);
        RunFrames(20);
        Assert.Equal(1u << 1, UEGlobal.GetVipInfo().VipGiftReceived);
        Assert.Equal(stones + 2, role.CountItem(3001));
    }

    [Fact]
    public void TopUpListsTheChargeRowsAndTheStoreStandInAnswersUnpaid()
    {
        EnterWorld("payer", "Payer");
        ServerRole role = ServerRole("payer");
        long cash = role.Cash;

        OpenChargeTab(0);
        WaitFor("DlgCharge/ProductView/_uiGridBase/1/Label  label \"300 Diamonds 4.99\"");
        Do("click DlgCharge/ProductView/_uiGridBase/1");
        WaitFor("DlgCharge/InfoLabel  label \"300 diamonds\"");
        Do("click DlgCharge/BuyBtn");
        WaitFor("The store did not take the payment");
        RunFrames(10);
        Assert.Equal(cash, role.Cash);
        Assert.Equal(0, role.CashAdd);
    }
}
