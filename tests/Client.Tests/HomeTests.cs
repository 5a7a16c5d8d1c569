using System;
using GNET;
using GNET.Common;
using Xunit;

// The home (housing), as a person at the Player meets it, with a second role on another
// account (a test link) where a test needs a visitor.
public class HomeTests : ClientTest, IDisposable
{
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    public new void Dispose()
    {
        mOther.Close();
        base.Dispose();
    }

    // the second role enters the world; its server role
    ServerRole OtherEnters()
    {
        mOther.SignIn(mServer, "other", "pw");
        long id = mOther.CreateRole("Guest", 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = id;
        mOther.Send(select);
        Assert.Equal(0, mOther.Receive<SelectRole_Re>().retcode);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });
        return ServerRole("other");
    }

    // the home tab of the host window (DlgMain's portrait)
    void OpenHomeTab()
    {
        Do("click DlgMain/HostPlayer/_prof");
        WaitFor("[DlgHostMain]");
        Do("click DlgHostMain/_tabView/_uiGridBase/1");
    }

    // the host goes into its active community home, of that house type and with that furniture, and
    // starts decorating it
    ServerRole DecorateActiveHome(int house, params int[][] furniture)
    {
        ServerRole role = EnterWithActiveHome(9701);
        role.HouseTid = house;
        role.Furniture.AddRange(furniture);
        UEC2SCmd.EnterHome(role.Id);
        WaitFor("[DlgHomeDecorationPush]");
        Do("click DlgHomeDecorationPush/decorationBtn");
        WaitFor("[DlgHomeDecoration]");
        return role;
    }

    // the second role sends a game command
    void OtherSends(UEGSCmd command)
    {
        LineData data = new LineData();
        data.command_data = command.Marshal();
        mOther.Send(data);
    }

    // a role whose house (INDOOR_CONFIG 6001, in home world 55) has that landmark active enters the world
    ServerRole EnterWithActiveHome(int landmark)
    {
        CreateRole("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.HouseTid = 6001;
        role.HomeWorld = 55;
        role.HomeLandmark = landmark;
        role.HomeChargeTime = GameServer.Now() + 3600;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        return role;
    }
    // the home tab of the host window: a new role has no home and buys a normal house for home
    // cash; the world's houses left and the home tab follow the server's state
    [Fact]
    public void ANormalHouseIsBoughtWithHomeCash()
    {
        mServer.Settings.HomeHouses = 2;
        EnterWorld("tester", "Hero");
        OpenHomeTab();
        WaitFor("DlgHomeInfo/beforeHaveHome_Label  label \"No active home");
        Do("click DlgHomeInfo/auctionInDoor_Button");
        WaitFor("DlgHomeAuctionFilterBuy/houseLeftNum_Label  label \"Houses left: 2\"");
        Do("click DlgHomeAuctionFilterBuy/nextType_Btn");
        WaitFor("DlgHomeAuctionFilterBuy/priceCanBuy_Label  label \"600\"");
        Do("click DlgHomeAuctionFilterBuy/canBuy_Btn");
        WaitFor("Buy the Villa for 600 home cash?");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("DlgHomeAuctionFilterBuy/houseLeftNum_Label  label \"Houses left: 1\"");
        string screen = WaitFor("DlgHomeAuctionFilterBuy/homeCash_Label  label \"200\"");
        Assert.Contains("DlgHomeInfo/activeHome_Button", screen);
        Assert.Contains("TextLabel  label \"The house is yours\"", screen);
        Assert.Equal(6002, ServerRole("tester").HouseTid);
    }

    // the home tab's rankings open the rankings window on the home ranking, not on its first page
    [Fact]
    public void TheHomeTabsRankingsOpenOnTheHomeRanking()
    {
        EnterWorld("tester", "Hero");
        OpenHomeTab();
        Do("click DlgHomeInfo/homeRank_Button");
        string screen = WaitFor("[DlgRankHomePoint]");
        Assert.Contains("[DlgRanksList]", screen);
        Assert.DoesNotContain("[DlgRankPlayerFightPoint]", screen);
    }

    // a house is upgraded in the same window for the new type's price less half the old one's;
    // a type the home cash does not cover asks to get more instead
    [Fact]
    public void AHouseIsUpgradedWithHomeCash()
    {
        mServer.Settings.HomeHouses = 2;
        EnterWorld("tester", "Hero");
        UEC2SCmd.HomeNormalHouseBuy(55, 0);
        WaitFor("TextLabel  label \"The house is yours\"");
        OpenHomeTab();
        Do("click DlgHomeInfo/auctionInDoor_Button");
        WaitFor("DlgHomeAuctionFilterBuy/homeCash_Label  label \"500\"");
        Do("click DlgHomeAuctionFilterBuy/nextType_Btn");
        WaitFor("DlgHomeAuctionFilterBuy/priceCompCanUpdate_Label  label \"450\"");
        Do("click DlgHomeAuctionFilterBuy/canUpgrade_Btn");
        WaitFor("Upgrade to the Villa for 450 home cash?");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("TextLabel  label \"The house is upgraded\"");
        WaitFor("DlgHomeAuctionFilterBuy/homeCash_Label  label \"50\"");
        Assert.Equal(6002, ServerRole("tester").HouseTid);

        Do("click DlgHomeAuctionFilterBuy/nextType_Btn");
        WaitFor("DlgHomeAuctionFilterBuy/priceCompCanUpdate_Label  label \"700\"");
        Do("click DlgHomeAuctionFilterBuy/canUpgrade_Btn");
        WaitFor("Not enough home cash. Get more?");
        Assert.Equal(50, ServerRole("tester").CountItem(2523));
    }

    // the server keeps the world's stock and one house a role: a house when none is left, and a
    // second house, are refused, as is an upgrade to a type not higher, and take no home cash
    [Fact]
    public void AHouseNotLeftASecondHouseOrALowerTypeIsRefused()
    {
        mServer.Settings.HomeHouses = 0;
        EnterWorld("tester", "Hero");
        UEC2SCmd.HomeNormalHouseBuy(55, 0);
        WaitFor("TextLabel  label \"The house could not be bought\"");
        Assert.Equal(0, ServerRole("tester").HouseTid);

        mServer.Settings.HomeHouses = 2;
        UEC2SCmd.HomeNormalHouseBuy(55, 0);
        WaitFor("TextLabel  label \"The house is yours\"");
        UEC2SCmd.HomeNormalHouseBuy(55, 1);
        RunUntil(delegate { return Screen().LastIndexOf("could not be bought") > Screen().LastIndexOf("The house is yours"); });
        Assert.Equal(6001, ServerRole("tester").HouseTid);
        UEC2SCmd.HomeIndoorUpdate(0);
        WaitFor("TextLabel  label \"The house could not be upgraded\"");
        Assert.Equal(6001, ServerRole("tester").HouseTid);
        Assert.Equal(500, ServerRole("tester").CountItem(2523));
    }

    // in the homeland, the home tab shows the house the server keeps; activating its landmark starts
    // the upkeep and shows its livability, its default wall's with it; going home from the community's
    // prompt loads the house's instance, with no furniture bought, whose owner gets the decoration
    // prompt and the house's scene title; a second activation is refused
    [Fact]
    public void AHomeIsActivatedAndEntered()
    {
        CreateRole("tester", "Hero");
        ServerRole("tester").InstanceId = 55;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        UEC2SCmd.HomeNormalHouseBuy(55, 0);
        WaitFor("TextLabel  label \"The house is yours\"");
        OpenHomeTab();
        Do("click DlgHomeInfo/activeHome_Button");
        WaitFor("TextLabel  label \"The home is active: its upkeep has started\"");
        string screen = WaitFor("DlgHomeInfo/livability_Label  label \"155\"");
        Assert.Contains("DlgHomeInfo/homeName_Label  label \"Home Community\"", screen);
        Assert.Contains("DlgHomeInfo/navHome_Button", screen);
        Assert.Equal(9701, ServerRole("tester").HomeLandmark);

        UEC2SCmd.HomeLandMarkActive();
        WaitFor("TextLabel  label \"The home could not be activated\"");

        // the homeland's community prompt (a region of its scene) offers to go home
        UEGlobal.GetUIMan().OpenDialog<DlgHomeObjectMsgShare>();
        Do("click DlgHomeObjectMsgShare/GoToMyHome");
        WaitFor("[DlgHomeDecorationPush]");
        WaitFor("DlgSceneOpen/NameLabelCn  label \"Cottage\"");
        Assert.True(UEGlobal.GetHomelandMan().IsInHomeInstance());
        Assert.Equal(311, ServerRole("tester").InstanceId);
    }

    // the upkeep deposit of an active home takes home cash from the deposit window, at least what the
    // week's charge lacks and at most what the role holds; more than that is refused by the server
    [Fact]
    public void HomeCashIsPutIntoTheUpkeepDeposit()
    {
        EnterWithActiveHome(9701);
        OpenHomeTab();
        WaitFor("DlgHomeInfo/needFund_Label  label \"Next week's upkeep: 500 (the deposit is short)\"");
        Do("click DlgHomeInfo/saveMoney_Btn");
        WaitFor("DlgHomeMainTenanceDeposit/minPrice_Label  label \"500\"");
        Do("type DlgHomeMainTenanceDeposit/price_Input 700");
        Do("click DlgHomeMainTenanceDeposit/buy_Btn");
        WaitFor("Put 700 home cash into the upkeep deposit?");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("DlgHomeInfo/curFund_Label  label \"Upkeep deposit: 700/10000\"");
        WaitFor("DlgHomeInfo/needFund_Label  label \"Next week's upkeep: 500\"");
        Assert.Equal(100, ServerRole("tester").CountItem(2523));

        Do("click DlgHomeInfo/saveMoney_Btn");
        WaitFor("DlgHomeMainTenanceDeposit/maxPrice_Label  label \"100\"");
        UEC2SCmd.HomeMainTainSaveMoney(200);
        WaitFor("TextLabel  label \"The deposit could not be made\"");
        Assert.Equal(700, ServerRole("tester").HomeDeposit);
    }

    // a week passed is charged from the deposit; a week the deposit does not cover freezes the home,
    // which is then not entered, and its owner is sent the frozen state
    [Fact]
    public void UpkeepIsChargedWeeklyAndAShortDepositFreezesTheHome()
    {
        CreateRole("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.HouseTid = 6001;
        role.HomeLandmark = 9701;
        role.HomeDeposit = 600;
        role.HomeChargeTime = GameServer.Now() - 3600;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        Assert.Equal(100, role.HomeDeposit);
        Assert.Equal((int)UEHostHomeMainTainState.HOME_MAINTAIN_NORMAL, UEGlobal.GetHomelandMan().GetHostHomeInfo().maintainstate);

        role.HomeChargeTime = GameServer.Now() - 3600;
        UEC2SCmd.EnterHome(role.Id);
        RunFrames(30);
        Assert.Equal(4, role.InstanceId);
        Assert.Equal(100, role.HomeDeposit);
        RunUntil(delegate { return UEGlobal.GetHomelandMan().GetHostHomeInfo().maintainstate == (int)UEHostHomeMainTainState.HOME_MAINTAIN_FREEZE; });
    }

    // the home tab's access rules keep strangers out of the home once turned off, and let them in
    // again; the owner who starts decorating with a visitor in sends the visitor back out
    [Fact]
    public void AccessRulesKeepVisitorsOutAndTheOwnerKicksThemOut()
    {
        ServerRole role = EnterWithActiveHome(9701);
        ServerRole other = OtherEnters();
        OpenHomeTab();
        WaitFor("DlgHomeInfo/isOtherVisit_Btn");
        Do("click DlgHomeInfo/isOtherVisit_Btn");
        RunUntil(delegate { return role.HomeAccess[4] == 0; });
        UEGSC2SEnterHome enter = new UEGSC2SEnterHome();
        enter.owner_id = role.Id;
        OtherSends(enter);
        RunFrames(20);
        Assert.Equal(4, other.InstanceId);

        Do("click DlgHomeInfo/isOtherVisit_Btn");
        RunUntil(delegate { return role.HomeAccess[4] == 1; });
        UEC2SCmd.EnterHome(role.Id);
        WaitFor("[DlgHomeDecorationPush]");
        OtherSends(enter);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(other.Id) != null; });
        Assert.Equal(311, other.InstanceId);
        Do("click DlgHomeDecorationPush/decorationBtn");
        WaitFor("Visitors are in your home. Send them out to decorate?");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return other.InstanceId == 4; });
        Do("click DlgHomeDecorationPush/decorationBtn");
        WaitFor("[DlgHomeDecoration]");
    }

    // the home tab's auction lists the houses of the open home world; a bid takes home cash and the
    // second role's higher bid gives it back; the house goes to the top bidder when its time is up,
    // after which a bid on it is refused; a bid withdrawn gives back its return rate; the next world
    // stays locked until the first's houses are sold
    [Fact]
    public void AHouseIsBidOnAndWon()
    {
        ServerRole role = EnterWithActiveHome(9701);
        OpenHomeTab();
        Do("click DlgHomeInfo/auction_Button");
        WaitFor("homeList/_uiGridBase/0/homeName_Label  label \"Lakeside Lot\"");
        Assert.Contains("homeTypeList/_uiGridBase/1/lockHomeTypeLabel  label \"Homeland East\"", Screen());
        Assert.Contains("homeList/_uiGridBase/0/yard_area_Lable  label \"20 square metres\"", Screen());
        Do("click DlgHomeAuctionFilter/homeList/_uiGridBase/0/bid_button");
        WaitFor("[DlgHomeAuctionBuy]");
        Do("click DlgHomeAuctionBuy/confirmButton");
        WaitFor("TextLabel  label \"Your bid leads\"");
        WaitFor("homeList/_uiGridBase/0/curPrice_Label  label \"200\"");
        Assert.Contains("homeList/_uiGridBase/0/bid_label  label \"Withdraw\"", Screen());
        Assert.Equal(600, role.CountItem(2523));

        ServerRole other = OtherEnters();
        other.HouseTid = 6001;
        other.HomeLandmark = 9701;
        other.HomeChargeTime = GameServer.Now() + 3600;
        UEGSC2SHomeAuction bid = new UEGSC2SHomeAuction();
        bid.world_id = 55;
        bid.house_id = 101;
        bid.price = 220;
        OtherSends(bid);
        RunUntil(delegate { return other.HomeBid != null && role.CountItem(2523) == 800; });
        other.HomeBid[3] = GameServer.Now() - 1;
        UEC2SCmd.GetAllHouseInfo();
        WaitFor("homeList/_uiGridBase/0/bidderName_Label2  label \"Guest\"");
        Assert.Equal(44101, other.HomeLandmark);
        Assert.Equal(580, other.CountItem(2523));
        UEC2SCmd.HomeAuction(55, 101, 300);
        WaitFor("TextLabel  label \"That can't be done.\"");

        UEC2SCmd.HomeAuction(55, 102, 150);
        WaitFor("homeList/_uiGridBase/1/bid_label  label \"Withdraw\"");
        Do("click DlgHomeAuctionFilter/homeList/_uiGridBase/1/bid_button");
        WaitFor("Withdraw your bid? Part of it is kept");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("TextLabel  label \"The bid is withdrawn\"");
        Assert.Equal(770, role.CountItem(2523));
        Do("click DlgHomeAuctionFilter/homeTypeList/_uiGridBase/1");
        WaitFor("DlgHomeAuctionFilter/worldOpen_Label  label \"0/2\"");

        // once the server auctions no houses in the first world, going back to it lists none
        mServer.Settings.HomeWorlds.Remove(55);
        UEC2SCmd.GetAllHouseInfo();
        RunFrames(10);
        Do("click DlgHomeAuctionFilter/homeTypeList/_uiGridBase/0");
        RunFrames(5);
        Assert.DoesNotContain("homeList/_uiGridBase/0/homeName_Label", Screen());
    }

    // the home tab shows the announcement of a home with an auctioned landmark and stores an edit;
    // a community house (landmark 9701) has none, and an edit is refused
    [Fact]
    public void AnAuctionedHomeKeepsItsAnnouncement()
    {
        ServerRole role = EnterWithActiveHome(44101);
        role.HomeBoard = "Hello";
        OpenHomeTab();
        WaitFor("DlgHomeInfo/homeBoard_Input  input \"Hello\"");
        Do("type DlgHomeInfo/homeBoard_Input Welcome all");
        Do("click DlgHomeInfo/homeBoardSure_Btn");
        WaitFor("TextLabel  label \"The announcement is up\"");
        Assert.Equal("Welcome all", role.HomeBoard);

        role.HomeLandmark = 9701;
        UEC2SDlv.UpdateHomeBoard(role.Id, "Goodbye");
        WaitFor("TextLabel  label \"The announcement could not be changed\"");
        Assert.Equal("Welcome all", role.HomeBoard);
    }

    // the owner decorating its home buys furniture picked in the shop, previewed at the house's
    // first cell, for its FURNITURE_CONFIG price in home cash, and composes one from its materials;
    // without them, or with a price the server's stored home cash does not cover, nothing is had
    [Fact]
    public void FurnitureIsBoughtFromTheShop()
    {
        ServerRole role = DecorateActiveHome(6001);
        Do("click DlgHomeDecoration/shopBtn");
        WaitFor("furnitureView/_uiGridBase/0/furnitureNameLabel  label \"Oak Chair\"");
        Do("click DlgHomeFurnitureShop/furnitureView/_uiGridBase/0");
        WaitFor("DlgHomeDecoration/priceLabel  label \"50\"");
        Do("click DlgHomeDecoration/BuyBtn");
        WaitFor("DlgHomeDecoration/state_haveBuy_Label");
        Assert.Equal(750, role.CountItem(2523));
        Do("click DlgHomeFurnitureShop/furnitureView/_uiGridBase/1");
        WaitFor("DlgHomeDecoration/selectedFurnitureLabel  label \"Pine Table\"");
        Do("click DlgHomeDecoration/BuyBtn");
        RunUntil(delegate { return role.Furniture.Count == 2; });
        Assert.Equal(44202, role.Furniture[1][1]);
        Assert.Equal(670, role.CountItem(2523));

        Do("click DlgHomeFurnitureShop/furnitureView/_uiGridBase/2");
        WaitFor("DlgHomeDecoration/selectedFurnitureLabel  label \"Carved Bench\"");
        Do("click DlgHomeDecoration/ComposeBtn");
        RunUntil(delegate { return role.Furniture.Count == 3; });
        Assert.Equal(0, role.CountItem(44301));
        Assert.Equal(640, role.CountItem(2523));
        UEGSC2SBuyFurniture.BuyInfo bench = new UEGSC2SBuyFurniture.BuyInfo();
        bench.tid = 44203;
        UEC2SCmd.BuyFurniture(0, new System.Collections.Generic.List<UEGSC2SBuyFurniture.BuyInfo> { bench });

        role.TakeItem(2523, 610);
        Do("click DlgHomeFurnitureShop/furnitureView/_uiGridBase/0");
        WaitFor("DlgHomeDecoration/state_needBuy_Label");
        Do("click DlgHomeDecoration/BuyBtn");
        RunFrames(30);
        Assert.Equal(3, role.Furniture.Count);
        Assert.Equal(30, role.CountItem(2523));
    }

    // the owner decorating its home hires the valet for home cash from the maid window and puts it to
    // work; the housekeeper, whose need_livable the home does not reach, is refused, and one not
    // hired is not put to work
    [Fact]
    public void AMaidIsHiredAndPutToWork()
    {
        ServerRole role = DecorateActiveHome(6001);
        Do("click DlgHomeDecoration/MaidBtn");
        WaitFor("DlgMaid/needlivabelLabelWoman  label \"Needs livability 160\"");
        Do("click DlgMaid/BuyNodeValet/BuyBtnValet");
        // hired: its buy part gives way to its use button, which goes while it works
        string screen = WaitFor("DlgMaid/HaveBuyNodeValet/UseBtnValet  button");
        Assert.DoesNotContain("BuyBtnValet", screen);
        Assert.Equal(700, role.CountItem(2523));
        Do("click DlgMaid/HaveBuyNodeValet/UseBtnValet");
        RunUntil(delegate { return UEGlobal.GetHomeMaidMan().GetCurentMaid() != null && !Screen().Contains("UseBtnValet"); });
        Assert.Equal(10071u, UEGlobal.GetHomeMaidMan().GetCurentMaid().Tid);
        Assert.Equal(10071, role.ActiveMaid);

        Do("click DlgMaid/BuyNodeWoman/BuyBtnWoman");
        UEC2SCmd.HomeActiveMaid(10070);
        RunFrames(30);
        Assert.Equal(new int[] { 10071 }, role.Maids.ToArray());
        Assert.Equal(10071, role.ActiveMaid);
        Assert.Equal(700, role.CountItem(2523));
    }

    // with a placed chair the home reaches the housekeeper's livability: both maids hired, the one put
    // to work takes the other's place
    [Fact]
    public void AMaidPutToWorkTakesTheWorkingOnesPlace()
    {
        ServerRole role = DecorateActiveHome(6001, new int[] { 1, 44201, 1, 0, 4, 3 });
        Do("click DlgHomeDecoration/MaidBtn");
        Do("click DlgMaid/BuyNodeWoman/BuyBtnWoman");
        WaitFor("DlgMaid/HaveBuyNodeWoman/UseBtnWoman  button");
        Do("click DlgMaid/BuyNodeValet/BuyBtnValet");
        WaitFor("DlgMaid/HaveBuyNodeValet/UseBtnValet  button");
        Do("click DlgMaid/HaveBuyNodeWoman/UseBtnWoman");
        RunUntil(delegate { return !Screen().Contains("UseBtnWoman"); });
        Do("click DlgMaid/HaveBuyNodeValet/UseBtnValet");
        WaitFor("DlgMaid/HaveBuyNodeWoman/UseBtnWoman  button");
        Assert.DoesNotContain("UseBtnValet", Screen());
        Assert.Equal(10071u, UEGlobal.GetHomeMaidMan().GetCurentMaid().Tid);
        Assert.Equal(10071, role.ActiveMaid);
    }

    // a visitor in the home gathers its gift mine, which leaves a gift bag and gives the visitor the
    // bag's guest gifts, and leaves messages, three plain ones at most; the owner reads them from the
    // home tab's message button and takes the gift bag, once
    [Fact]
    public void VisitorsLeaveMessagesAndTheOwnerTakesTheirGifts()
    {
        ServerRole role = EnterWithActiveHome(9701);
        ServerRole other = OtherEnters();
        UEGSC2SEnterHome enter = new UEGSC2SEnterHome();
        enter.owner_id = role.Id;
        OtherSends(enter);
        RunUntil(delegate { return other.InstanceId == 311; });
        UEGSC2SGatherMatter gather = new UEGSC2SGatherMatter();
        gather.mid = other.Matters.Find(delegate(ServerWorld.Matter m) { return m.Tid == 44401 && m.Instance == 311; }).Id;
        OtherSends(gather);
        RunUntil(delegate { return role.HomeGifts[0] + role.HomeGifts[1] + role.HomeGifts[2] == 1 && other.CountItem(2523) > 800; });
        int type = Array.IndexOf(role.HomeGifts, 1);
        Assert.Equal(800 + new int[] { 5, 10, 20 }[type], other.CountItem(2523));
        for (int i = 0; i < 4; i++)
        {
            HomeSetVisitorMessage message = new HomeSetVisitorMessage();
            message.owner_id = role.Id;
            message.visitor_id = other.Id;
            message.content = Octets.wrap("Nice place " + i, "UNICODE");
            mOther.Send(message);
        }
        RunUntil(delegate { return role.HomeMessages.Count == 3; });

        OpenHomeTab();
        Do("click DlgHomeInfo/msgBtn");
        WaitFor("DlgHomeBoard/scrollView/_uiGridBase/2/_msg  label \"Nice place 2\"");
        string screen = WaitFor("dlgFoldingScrollView/_uiGridBase/" + type + "/countLabel  label \"1\"");
        Assert.Contains("DlgHomeBoard/scrollView/_uiGridBase/0/_nameLabel  label \"Guest\"", screen);
        int cash = 800 + new int[] { 20, 50, 100 }[type];
        Do("click DlgHomeBoard/getGiftBtn");
        RunUntil(delegate { return role.CountItem(2523) == cash; });
        Do("click DlgHomeBoard/getGiftBtn");
        RunFrames(30);
        Assert.Equal(cash, role.CountItem(2523));
    }

    // the community's home prompt lists the active homes, the other role's among them; its access
    // rules keep the host out until they let others in, and the visit loads that home
    [Fact]
    public void AnotherRolesHomeIsVisited()
    {
        ServerRole role = EnterWithActiveHome(9701);
        ServerRole other = OtherEnters();
        other.HouseTid = 6002;
        other.HomeLandmark = 9701;
        other.HomeChargeTime = GameServer.Now() + 3600;
        other.HomeAccess[4] = 0;
        UEGlobal.GetUIMan().OpenDialog<DlgHomeObjectMsgShare>();
        Do("click DlgHomeObjectMsgShare/GotoOtherHome");
        WaitFor("DlgHomeVisit/scrollview1/_uiGridBase/0/playerName_Label  label \"Guest\"");
        string screen = WaitFor("DlgHomeVisit/scrollview1/_uiGridBase/0/houseType_Label  label \"Villa\"");
        Assert.Contains("DlgHomeVisit/scrollview1/_uiGridBase/1/homeVisit_Label  label \"Go home\"", screen);
        Do("click DlgHomeVisit/scrollview1/_uiGridBase/0/visit_Btn");
        RunFrames(30);
        Assert.Equal(4, role.InstanceId);

        other.HomeAccess[4] = 1;
        Do("click DlgHomeVisit/scrollview1/_uiGridBase/0/visit_Btn");
        RunUntil(delegate { return UEGlobal.GetHomelandMan().IsInHomeInstance(); });
        Assert.Equal(other.Id, UEGlobal.GetHomelandMan().CurrentHouseOwnerId);
        Assert.Equal(312, role.InstanceId);
    }

    // decorating, a stored piece taken from the storage window stands at the house's first cell; put
    // at a cell and direction it counts toward the home's livability, put away it no longer does; a
    // piece the owner does not have is not put
    [Fact]
    public void FurnitureIsTakenOutPutAndPutAway()
    {
        ServerRole role = DecorateActiveHome(6001, new int[] { 1, 44201, 1, 0, 4, 3 }, new int[] { 0, 44202, 2, 0, 0, 0 });
        Do("click DlgHomeDecoration/storeBtn");
        WaitFor("furnitureView/_uiGridBase/0/furnitureNameLabel  label \"Pine Table\"");
        Do("click DlgHomeFurnitureStore/furnitureView/_uiGridBase/0");
        WaitFor("DlgHomeDecoration/selectedFurnitureLabel  label \"Pine Table\"");
        Assert.Equal(0, UEGlobal.GetHomelandMan().GetFurnitureNumByTid(44202)[2]);

        // the drag that commits a piece traces the house's collision, which the blank scene lacks:
        // its PutFurniture is sent as the drag's end sends it
        UEC2SCmd.PutFurniture(2, 1, 5, 1, true, 44202);
        RunUntil(delegate { return UEGlobal.GetHomelandMan().GetHostHomeLivable() == 175f; });
        Assert.Equal(new int[] { 1, 44202, 2, 1, 5, 1 }, role.Furniture[1]);
        UEC2SCmd.PutFurniture(2, 0, 0, 0, false, 44202);
        RunUntil(delegate { return UEGlobal.GetHomelandMan().GetFurnitureNumByTid(44202)[2] == 1; });
        Assert.Null(UEGlobal.GetFurnitureMan().GetFurnitureObj(2));
        Assert.Equal(160f, UEGlobal.GetHomelandMan().GetHostHomeLivable());
        UEC2SCmd.PutFurniture(9, 0, 0, 0, false, 44202);
        RunFrames(30);
        Assert.Equal(2, role.Furniture.Count);
        Assert.Equal(new int[] { 0, 44202, 2, 0, 0, 0 }, role.Furniture[1]);
    }

    // the chair tapped in the home, outside decoration, seats the host on it; a visitor is refused
    // the taken seat, and once the host walks off it, sits on it, seen by the host
    [Fact]
    public void RolesTakeTurnsOnAChair()
    {
        ServerRole role = EnterWithActiveHome(9701);
        role.Furniture.Add(new int[] { 1, 44201, 1, 0, 4, 3 });
        ServerRole other = OtherEnters();
        UEC2SCmd.EnterHome(role.Id);
        WaitFor("[DlgHomeDecorationPush]");
        RunUntil(delegate { return UEGlobal.GetFurnitureMan().GetFurnitureObj(1) != null; });
        RunFrames(10);
        TapAt(UEGlobal.GetFurnitureMan().GetFurnitureObj(1).ObjTransform.position + UnityEngine.Vector3.up * 0.5f);
        RunUntil(delegate { return UEGlobal.GetHostPlayer().FSM.GetCurStateAs_FunritureInteraction() != null; });
        RunFrames(30);
        Assert.Equal(new int[] { 1, 0 }, role.HomeInteraction);
        UEGSC2SHomeInteraction sit = new UEGSC2SHomeInteraction();
        sit.furniture_index = 1;
        sit.roleId = other.Id;
        UEGSC2SEnterHome enter = new UEGSC2SEnterHome();
        enter.owner_id = role.Id;
        OtherSends(enter);
        OtherSends(sit);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(other.Id) != null; });
        RunFrames(20);
        Assert.Null(other.HomeInteraction);

        Do("key W 1");
        RunUntil(delegate { return role.HomeInteraction == null; });
        OtherSends(sit);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(other.Id).FSM.GetCurStateAs_FunritureInteraction() != null; });
        Assert.Equal(new int[] { 1, 0 }, other.HomeInteraction);
    }

    // in a Villa, the Cottage's wall in storage is shown upgraded to the Villa's, which UpgradeBtn
    // gets for a Timber in its place; with no such wall left the upgrade is refused
    [Fact]
    public void AWallIsUpgradedToTheHousesType()
    {
        ServerRole role = DecorateActiveHome(6002, new int[] { 0, 44211, 1, 0, 0, 0 });
        Do("click DlgHomeDecoration/storeBtn");
        Do("click DlgHomeFurnitureStore/tabView/_uiGridBase/1");
        WaitFor("furnitureView/_uiGridBase/0/furnitureNameLabel  label \"Plain Wall\"");
        Do("click DlgHomeFurnitureStore/furnitureView/_uiGridBase/0");
        WaitFor("DlgHomeDecoration/selectedFurnitureLabel  label \"Painted Wall\"");
        Do("click DlgHomeDecoration/UpgradeBtn");
        RunUntil(delegate { return UEGlobal.GetHomelandMan().GetFurnitureNumByTid(44212)[0] == 1; });
        Assert.Equal(new int[] { 1, 44212, 2, 0, 0, 0 }, role.Furniture[0]);
        Assert.Equal(1, role.CountItem(44301));
        UEC2SCmd.UpgradeFurniture(0, 0, 0, true, 44212, 44221, -1, 1);
        RunFrames(30);
        Assert.Single(role.Furniture);
        Assert.Equal(1, role.CountItem(44301));
    }

    // the previewed pieces go into the shopping cart, whose buyAllBtn buys them all at once
    [Fact]
    public void TheShoppingCartBuysThePreviewedFurniture()
    {
        ServerRole role = DecorateActiveHome(6001);
        Do("click DlgHomeDecoration/shopBtn");
        WaitFor("furnitureView/_uiGridBase/1/furnitureNameLabel  label \"Pine Table\"");
        Do("click DlgHomeFurnitureShop/furnitureView/_uiGridBase/1");
        WaitFor("DlgHomeDecoration/selectedFurnitureLabel  label \"Pine Table\"");
        Do("click DlgHomeDecoration/ShoppingCartBtn");
        WaitFor("DlgHomeShoppingCart/homeCoinLabel  label \"80\"");
        Do("click DlgHomeShoppingCart/buyAllBtn");
        RunUntil(delegate { return role.Furniture.Count == 1; });
        Assert.Equal(44202, role.Furniture[0][1]);
        Assert.Equal(720, role.CountItem(2523));
    }

    // a wall tried from the shop in a house with none placed, the decoration left, is taken away
    // with nothing to put back in its place; decorating again, none is tried
    [Fact]
    public void AWallTriedWhereNoneStandsGoesWhenDecoratingIsLeft()
    {
        DecorateActiveHome(6001);
        Do("click DlgHomeDecoration/shopBtn");
        Do("click DlgHomeFurnitureShop/tabView/_uiGridBase/1");
        WaitFor("furnitureView/_uiGridBase/0/furnitureNameLabel  label \"Plain Wall\"");
        Do("click DlgHomeFurnitureShop/furnitureView/_uiGridBase/0");
        WaitFor("DlgHomeDecoration/tryNumLabel  label \"Pieces tried: 1\"");
        Do("click DlgHomeDecoration/SpecCloseBtn");
        WaitFor("Leave decorating? Pieces not bought are removed");
        Do("click DlgMsgBox/_btnOK");
        Do("click DlgHomeDecorationPush/decorationBtn");
        WaitFor("DlgHomeDecoration/tryNumLabel  label \"Pieces tried: 0\"");
    }

    // the home tab's navigation walks the host to its home world's transfer point, which takes it
    // into that world, and on to its landmark (UIData HomeLandObj); an auctioned house's cell
    // shows it on the home world's map and walks there; from inside a house it is refused
    [Fact]
    public void TheHostNavigatesToItsHomeAndToAnAuctionedHouse()
    {
        ServerRole role = EnterWithActiveHome(9701);
        OpenHomeTab();
        Do("click DlgHomeInfo/navHome_Button");
        RunUntil(delegate { return role.InstanceId == 55 && UEGlobal.GetCurWorld().InstanceID == 55; });
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsAutoMoving(); });
        Assert.True(BelraVex.UEMathUtil.MagnitudeH(UEGlobal.GetHostPlayer().GetPos() - new UnityEngine.Vector3(10, 0, 10)) < 1.5f);

        OpenHomeTab();
        Do("click DlgHomeInfo/auction_Button");
        WaitFor("homeList/_uiGridBase/1/homeName_Label  label \"Hillside Lot\"");
        Do("click DlgHomeAuctionFilter/homeList/_uiGridBase/1/position_Btn");
        WaitFor("[DlgMapHomePosition]");
        Do("click DlgHomeAuctionFilter/homeList/_uiGridBase/1/navToHouse_Btn");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().IsAutoMoving(); });
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsAutoMoving(); });
        Assert.True(BelraVex.UEMathUtil.MagnitudeH(UEGlobal.GetHostPlayer().GetPos() - new UnityEngine.Vector3(20, 0, 20)) < 1.5f);

        UEC2SCmd.EnterHome(role.Id);
        WaitFor("[DlgHomeDecorationPush]");
        OpenHomeTab();
        Do("click DlgHomeInfo/auction_Button");
        WaitFor("homeList/_uiGridBase/1/homeName_Label  label \"Hillside Lot\"");
        Do("click DlgHomeAuctionFilter/homeList/_uiGridBase/1/navToHouse_Btn");
        WaitFor("TextLabel  label \"You can't navigate from inside a house\"");
    }
}
