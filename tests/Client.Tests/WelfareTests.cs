using System;
using Xunit;

// The welfare tab of the charge window, against the game server stand-in's activity award state.
public class WelfareTests : ClientTest
{
    // a new role that has logged in the given days in a row and claimed the tiers of the mask, on the welfare tab
    void OpenWelfare(int loginDays, int claimed)
    {
        Do("type DlgLogin/_account welfare");
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");
        Do("type DlgCreateRole/_nameInput Welfarer");
        Do("click DlgCreateRole/_createBtn");
        WaitFor("[DlgSelectRole]");
        ServerRole("welfare").LoginDays = loginDays;
        ServerRole("welfare").WelfareClaimed[2] = claimed;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        OpenWelfareTab();
    }

    // the welfare tab, from the main menu
    void OpenWelfareTab()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_welfareButton");
        WaitFor("[DlgChargeMain]");
        Do("click DlgChargeMain/_gridViewTab/_uiGridBase/3");
    }

    [Fact]
    public void WelfareTabListsTheActivitiesWithTheTiersTheServerCounted()
    {
        OpenWelfare(2, 1);
        string screen = WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/2/Name  label \"Level Gifts\"");
        Assert.Contains("DlgWelfare/WelfareScrollView/_uiGridBase/1/Name  label \"Login Gifts\"", screen);
        // two days in a row: the first day's gift was claimed, the second waits, the third is not reached
        UEWelfareActivity login = UEGlobal.GetWelfareMan().GetContiLoginActivity();
        Assert.Equal(1, login.GetAwardIndex());
        Assert.Equal(UEWelfare.BatchAwardState.Geted, login.GetAwardStateByIndex(0));
        Assert.Equal(UEWelfare.BatchAwardState.Ungeted, login.GetAwardStateByIndex(1));
        Assert.Equal(UEWelfare.BatchAwardState.Unfinished, login.GetAwardStateByIndex(2));
    }

    [Fact]
    public void ClaimingALoginGiftGivesItsItemsOnceAndADayNotReachedIsRefused()
    {
        OpenWelfare(2, 1);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/1");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/1");
        // each day one state: the first claimed, the second waiting, the third not reached; a free gift has no count or price
        string screen = WaitFor("DlgWelfareContiLogin/LoginView/_uiGrid/2/GoToBtn/NeedDesc");
        Assert.Contains("DlgWelfareContiLogin/LoginView/_uiGrid/0/Geted", screen);
        Assert.Contains("DlgWelfareContiLogin/LoginView/_uiGrid/1/GetPrizeBtn", screen);
        Assert.DoesNotContain("DlgWelfareContiLogin/LoginView/_uiGrid/1/GoToBtn", screen);
        Assert.DoesNotContain("_uiGrid/1/LeftNumLabel", screen);
        Assert.DoesNotContain("_uiGrid/1/PriceLabel", screen);
        ServerRole role = ServerRole("welfare");
        int stones = role.CountItem(30041);

        Do("click DlgWelfareContiLogin/LoginView/_uiGrid/1/GetPrizeBtn");
        RunUntil(delegate { return UEGlobal.GetWelfareMan().GetContiLoginActivity().GetAwardStateByIndex(1) == UEWelfare.BatchAwardState.Geted; });
        Assert.Equal(stones + 2, role.CountItem(30041));
        Assert.Equal(3, role.WelfareClaimed[2]);

        // the third day is not reached, and the second is claimed: nothing is given
        UEC2SCmd.CmdAcceptActivityAward(2, new int[] { 1, 2 });
        RunFrames(20);
        Assert.Equal(stones + 2, role.CountItem(30041));
        Assert.Equal(3, role.WelfareClaimed[2]);
    }

    [Fact]
    public void SigningInClaimsTodayFreeAndAMissedDayForCash()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/0/Name  label \"Daily Sign-in\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/0");
        WaitFor("DlgWelfareSignIn/SignInBtn");
        ServerRole role = ServerRole("welfare");
        long cash = role.Cash;
        // today as the client counts it: index day - 1
        int today = 1 << (UETimeUtil.GetServDay(true) - 1);

        Do("click DlgWelfareSignIn/SignInBtn");
        string screen = WaitFor("DlgWelfareSignIn/SignInTotalDay  label \"Signed in 1 days\"");
        Assert.Equal(today, role.WelfareClaimed[1]);
        Assert.Equal(cash, role.Cash);
        // each day one state: today's signed, with no price on the free gift, tomorrow's its wait
        string days = "DlgWelfareSignIn/SignInScrollView/_uiGridBase/";
        int cell = UETimeUtil.GetServDay(true) - 1 + (int)UETimeUtil.GetServFirstDayInMonth(true).DayOfWeek;
        Assert.Contains(days + cell + "/Geted", screen);
        Assert.DoesNotContain(days + cell + "/GetPrizeBtn", screen);
        Assert.DoesNotContain(days + cell + "/GoToBtn", screen);
        Assert.DoesNotContain(days + cell + "/PriceLabel", screen);
        if (UETimeUtil.GetServDay(true) < UETimeUtil.GetServDaysInMonth(true))
        {
            Assert.Contains(days + (cell + 1) + "/GoToBtn/NeedDesc  label \"1 more days\"", screen);
        }

        // a missed day (there is none on the first of a month), to claim, is made up for the template's 20 diamonds
        long made = UETimeUtil.GetServDay(true) > 1 ? 20 : 0;
        if (made > 0)
        {
            Assert.Contains(days + (cell - 1) + "/GetPrizeBtn", screen);
            Assert.DoesNotContain(days + (cell - 1) + "/GoToBtn", screen);
            Do("click DlgWelfareSignIn/PatchBtn");
            WaitFor("[DlgMsgBox]");
            Do("click DlgMsgBox/_btnOK");
            WaitFor("DlgWelfareSignIn/SignInTotalDay  label \"Signed in 2 days\"");
            Assert.Equal(cash - made, role.Cash);
        }

        // a day to come is refused: nothing taken or given
        int claimed = role.WelfareClaimed[1];
        UEC2SCmd.CmdAcceptActivityAward(1, new int[] { UETimeUtil.GetServDay(true) % 31 });
        RunFrames(20);
        Assert.Equal(claimed, role.WelfareClaimed[1]);
        Assert.Equal(cash - made, role.Cash);
    }

    [Fact]
    public void CumulativeSignInGiftsAreClaimedByTheDaysSignedIn()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/0/Name  label \"Daily Sign-in\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/0");
        WaitFor("DlgWelfareSignIn/SignInBtn");
        Do("click DlgWelfareSignIn/SignInBtn");
        WaitFor("DlgWelfareSignIn/SignInTotalDay  label \"Signed in 1 days\"");
        Do("click DlgWelfareSignIn/AddUpBtn");
        // today's sign-in reaches the first total (1 day), not the second (3 days)
        WaitFor("DlgWelfareSignInAccumulate/BatchAwardScrollView/_uiGridBase/1/NeedDesc  label \"2 more days to sign in\"");
        ServerRole role = ServerRole("welfare");
        int stones = role.CountItem(30041);
        Do("click DlgWelfareSignInAccumulate/BatchAwardScrollView/_uiGridBase/0/GetPrizeBtn");
        RunUntil(delegate { return role.CountItem(30041) == stones + 2; });
        Assert.Equal(1, role.WelfareClaimed[7]);

        // the second total is not reached: nothing given
        UEC2SCmd.CmdAcceptActivityAward(7, new int[] { 1 });
        RunFrames(20);
        Assert.Equal(stones + 2, role.CountItem(30041));
        Assert.Equal(1, role.WelfareClaimed[7]);
    }

    [Fact]
    public void ACashPackIsBoughtOnceForCashAndItsGiftsClaimed()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/4/Name  label \"Cash Pack\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/4");
        WaitFor("DlgWelfareCashBuy/CostLabel  label \"60\"");
        ServerRole role = ServerRole("welfare");
        long cash = role.Cash;
        int stones = role.CountItem(30021);

        // bought: the pack's gifts wait in its award panel
        Do("click DlgWelfareCashBuy/BuyBtn");
        WaitFor("label \"Pay 60 diamonds?\"");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("DlgWelfareMultiAward/BatchAwardScrollView/_uiGridBase/0/GetPrizeBtn");
        Assert.Equal(cash - 60, role.Cash);
        Do("click DlgWelfareMultiAward/BatchAwardScrollView/_uiGridBase/0/GetPrizeBtn");
        RunUntil(delegate { return role.CountItem(30021) == stones + 3; });

        // bought before: a second purchase takes nothing
        UEC2SCmd.PayActivityAward(8, UEWelfare.WelfareCondition.COND_BUY);
        RunFrames(20);
        Assert.Equal(cash - 60, role.Cash);
    }

    [Fact]
    public void ALevelGiftIsClaimedAtItsLevelAndRefusedBelow()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/2/Name  label \"Level Gifts\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/2");
        // the delivery's state of a level 10 role: the level 10 gift waits, the level 20 one is 10 levels away
        WaitFor("DlgWelfareLevelGift/BatchAwardScrollView/_uiGridBase/0/GetPrizeBtn");
        Assert.Contains("DlgWelfareLevelGift/BatchAwardScrollView/_uiGridBase/1/GoToBtn/NeedDesc  label \"10 more levels\"", Screen());
        Assert.Contains("DlgWelfareLevelGift/BatchAwardScrollView/_uiGridBase/1/GoToBtn", Screen());
        ServerRole role = ServerRole("welfare");
        int stones = role.CountItem(30041);

        Do("click DlgWelfareLevelGift/BatchAwardScrollView/_uiGridBase/0/GetPrizeBtn");
        WaitFor("DlgWelfareLevelGift/BatchAwardScrollView/_uiGridBase/0/Geted");
        Assert.Equal(stones + 2, role.CountItem(30041));

        // level 20 is not reached: nothing given
        UEC2SCmd.CmdAcceptActivityAward(3, new int[] { 1 });
        RunFrames(20);
        Assert.Equal(stones + 2, role.CountItem(30041));
        Assert.Equal(1, role.WelfareClaimed[3]);
    }

    [Fact]
    public void TheFirstTopUpsGiftShowsAndIsRefusedBeforeATopUpAndClaimedAfter()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/11/Name  label \"First Top-up\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/11");
        // its gift, not to be claimed before a top-up, to which its GoTo button leads
        WaitFor("DlgWelfareFirstCharge/BatchAwardCell/AwardGridVeiw/_uiGridBase/0/itemCell/_nameLabel  label \"Bronze Reinforce Stone\"");
        ServerRole role = ServerRole("welfare");
        int stones = role.CountItem(30041);
        UEC2SCmd.CmdAcceptActivityAward(13, new int[] { 0 });
        RunFrames(20);
        Assert.Equal(stones, role.CountItem(30041));
        Do("click DlgWelfareFirstCharge/BatchAwardCell/GoToBtn");
        WaitFor("DlgCharge/BuyBtn");

        // the store paid 60 diamonds (the test's own top-up): the gift is claimed
        role.CashAdd = 60;
        UEC2SDlv.GetChargeAwardInfo();
        WaitFor("DlgWelfareFirstCharge/BatchAwardCell/GetPrizeBtn");
        Do("click DlgWelfareFirstCharge/BatchAwardCell/GetPrizeBtn");
        WaitFor("DlgWelfareFirstCharge/BatchAwardCell/Geted");
        Assert.Equal(stones + 5, role.CountItem(30041));
    }

    [Fact]
    public void TheFightPowerGiftIsRefusedBelowItsThresholdAndClaimedOnceReached()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/12/Name  label \"Power Gift\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/12");
        // a new role's 280 of 300
        WaitFor("DlgWelfareSingleAward/BatchAwardCell/GoToBtn/NeedDesc  label \"20 more fight power\"");
        ServerRole role = ServerRole("welfare");
        int crystals = role.CountItem(30021);
        UEC2SCmd.CmdAcceptActivityAward(14, new int[] { 0 });
        RunFrames(20);
        Assert.Equal(crystals, role.CountItem(30021));

        // the sword worn (50 more): the gift waits and is claimed
        Do("click DlgChargeMain/CloseButton");
        Do("click DlgMain/BagBtn");
        WaitFor("DlgInventory/_girdView/_uiGridBase/0");
        Do("click DlgInventory/_girdView/_uiGridBase/0");
        Do("click DlgInventory/_useBtn");
        RunUntil(delegate { return role.FightPower == 330; });
        Do("click DlgInventory/CloseButton");
        OpenWelfareTab();
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/12");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/12");
        WaitFor("DlgWelfareSingleAward/BatchAwardCell/GetPrizeBtn");
        Do("click DlgWelfareSingleAward/BatchAwardCell/GetPrizeBtn");
        RunUntil(delegate { return role.CountItem(30021) == crystals + 3; });
        WaitFor("DlgWelfareSingleAward/BatchAwardCell/Geted");
    }

    [Fact]
    public void TheVipLevelsGiftIsBoughtThroughItsButtonAndRefusedShortOfCash()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/8/Name  label \"VIP Gifts\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/8");
        WaitFor("DlgWelfareVipLimit/CurVipBatchAwardCell/Current/GoToBtn");
        ServerRole role = ServerRole("welfare");
        long cash = role.Cash;
        long bindCash = role.BindCash;
        int stones = role.CountItem(30041);

        // no diamonds: refused, nothing given
        role.Cash = 0;
        role.BindCash = 0;
        UEC2SCmd.PayActivityAward(11, UEWelfare.WelfareCondition.COND_VIP);
        RunFrames(20);
        Assert.Equal(stones, role.CountItem(30041));
        role.Cash = cash;
        role.BindCash = bindCash;

        // VIP 0's gift for 10 diamonds, bound ones first
        Do("click DlgWelfareVipLimit/CurVipBatchAwardCell/Current/GoToBtn");
        WaitFor("label \"Pay 10 diamonds?\"");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return role.CountItem(30041) == stones + 1; });
        Assert.Equal(bindCash - 10, role.BindCash);
        // bought: none left, no Buy button
        WaitFor("DlgWelfareVipLimit/CurVipBatchAwardCell/LeftNumLabel  label \"0 left\"");
        Assert.DoesNotContain("DlgWelfareVipLimit/CurVipBatchAwardCell/Current/GoToBtn", Screen());
    }

    [Fact]
    public void AMissedRewardIsBoughtBackThroughItsRowAndRefusedShortOfCash()
    {
        ServerRole role = OpenBuyBack();
        int crystals = role.CountItem(30021);

        // 100 effort, none held: 10 diamonds, and 9 is too little
        role.Cash = 9;
        UEC2SCmd.PayBuyBackActivity(45302);
        RunFrames(20);
        Assert.Equal(9, role.Cash);
        role.Cash = 100;

        Do("click DlgWelfareBuyBack/BatchAwardScrollView/_uiGridBase/1/GoToBtn");
        WaitFor("label \"Buy back for 100 effort? You lack effort: pay 10 diamonds\"");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return role.Cash == 90; });
        Assert.Equal(crystals + 2, role.CountItem(30021));
        Assert.Equal(1, role.BuyBackTaken[45302]);
    }

    [Fact]
    public void TheWelfarePackPopsOnEnteringOnceAndNotAgainAfterNoMorePop()
    {
        EnterWorld("welfare", "Welfarer");
        // the day's first entering pops the pack; its box is ticked: not again today
        WaitFor("DlgWelfarePackageActivity/ActivityName  label \"Cash Pack\"");
        string screen = Screen();
        Assert.Contains("DlgWelfarePackage/NoMorePopBtn  checkbox [x]", screen);
        // one panel for the one pack, in one state: not bought, its gift's items, no claim, count or price
        Assert.Equal(1, screen.Split(new string[] { "[DlgWelfarePackageActivity]" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("BatchAwardCell/GoToBtn/NeedDesc  label \"Buy to claim\"", screen);
        Assert.Contains("BatchAwardCell/GoToBtn/BtnLabel  label \"Go to buy\"", screen);
        Assert.Contains("BatchAwardCell/AwardGridVeiw/_uiGridBase/0/itemCell/_nameLabel  label \"Emerald I\"", screen);
        Assert.DoesNotContain("BatchAwardCell/GetPrizeBtn", screen);
        Assert.DoesNotContain("BatchAwardCell/PriceLabel", screen);
        Assert.DoesNotContain("BatchAwardCell/LeftNumLabel", screen);
        // its button opens the welfare window on the pack, where it is bought
        Do("click DlgWelfarePackageActivity/BatchAwardCell/GoToBtn");
        WaitFor("DlgWelfareCashBuy/CostLabel  label \"60\"");
        Do("click DlgWelfarePackage/CloseButton");

        // the welfare state again: not this login
        UEC2SDlv.GetChargeAwardInfo();
        RunFrames(20);
        Assert.DoesNotContain("[DlgWelfarePackage]", Screen());

        // in again: not again
        UEC2SDlv.ReLogin(true);
        WaitFor("[DlgSelectRole]");
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        RunUntil(delegate { return UEGlobal.GetWelfareMan().GetActivityByID(3).HasServerData(); });
        RunFrames(20);
        Assert.DoesNotContain("[DlgWelfarePackage]", Screen());
    }

    // a new role with no missed experience to offer (the HUD's buy-back button takes the slot), on the buy-back list
    ServerRole OpenBuyBack()
    {
        CreateRole("welfare", "Welfarer");
        ServerRole("welfare").CompensateDays = 0;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("DlgMain/BuyBackBtn");
        Do("click DlgMain/BuyBackBtn");
        WaitFor("DlgWelfareBuyBack/BatchAwardScrollView/_uiGridBase/1/LeftNumLabel  label \"1 left\"");
        return ServerRole("welfare");
    }

    [Fact]
    public void MissedRewardsAreBoughtBackForCashWhereEffortRunsShort()
    {
        ServerRole role = OpenBuyBack();
        long cash = role.Cash;
        int stones = role.CountItem(30041);
        int crystals = role.CountItem(30021);

        // all of it: 2 x 50 and 1 x 100 effort; with no effort, 200 / 10 = 20 diamonds
        Do("click DlgWelfareBuyBack/BuyAllBtn");
        WaitFor("label \"Buy back all for 200 effort? You lack effort: pay 20 diamonds\"");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return role.Cash == cash - 20; });
        Assert.Equal(stones + 2, role.CountItem(30041));
        Assert.Equal(crystals + 2, role.CountItem(30021));
        WaitFor("DlgWelfareBuyBack/BuyAllBtn  button (disabled)");

        // nothing left: a second purchase takes nothing
        UEC2SCmd.PayBuyBackActivity();
        RunFrames(20);
        Assert.Equal(cash - 20, role.Cash);
    }

    [Fact]
    public void TheMissedRewardsAreClearedAndThenNotSold()
    {
        ServerRole role = OpenBuyBack();
        long cash = role.Cash;
        Do("click DlgWelfareBuyBack/ClearAllBtn");
        WaitFor("label \"Clear every missed reward?\"");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return role.BuyBackTaken.Count == 2 && role.BuyBackTaken[45301] == 2; });
        WaitFor("DlgWelfareBuyBack/ClearAllBtn  button (disabled)");
        UEC2SCmd.PayBuyBackActivity(45302);
        RunFrames(20);
        Assert.Equal(cash, role.Cash);
    }

    [Fact]
    public void TheNewServerGiftsAreFollowedAndTheirRecordCleared()
    {
        // no missed experience or rewards: the HUD's slot is the new server gifts'
        CreateRole("welfare", "Welfarer");
        ServerRole role = ServerRole("welfare");
        role.CompensateDays = 0;
        role.BuyBackTaken[45301] = 2;
        role.BuyBackTaken[45302] = 1;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("DlgMain/OpenServerBtn");
        Do("click DlgMain/OpenServerBtn");
        // the server's first day: its gift
        WaitFor("DlgWelfareOpenServer/BatchAwardCell/LeftNumLabel  label \"1 left\"");
        Assert.Contains("DlgWelfareOpenServer/BatchAwardCell/PriceLabel  label \"10\"", Screen());
        int stones = role.CountItem(30041);

        // the day's gift is bought, not claimed: a claim gives nothing
        UEC2SCmd.CmdAcceptActivityAward(9, new int[] { 0 });
        RunFrames(20);
        Assert.Equal(stones, role.CountItem(30041));

        // cleared: the gifts are out of date
        Do("click DlgWelfareOpenServer/ClearBtn");
        WaitFor("label \"Clear the new server gifts?\"");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return role.OpenServerCleared; });
        RunUntil(delegate { return UEGlobal.GetWelfareMan().GetOpenServerActivity() == null; });
    }

    [Fact]
    public void AFundIsBoughtForCashAndGivesTheDaysGift()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/7/Name  label \"Server Fund\"");
        ServerRole role = ServerRole("welfare");
        long cash = role.Cash;
        int stones = role.CountItem(30041);

        // too little cash: refused, nothing taken
        role.Cash = 99;
        UEC2SCmd.PayActivityAward(10, UEWelfare.WelfareCondition.COND_BUY_DAY);
        RunFrames(20);
        Assert.Empty(role.WelfareBought);
        role.Cash = cash;

        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/7");
        WaitFor("DlgWelfareOpenSvrFundBuy/CostLabel  label \"100\"");
        Do("click DlgWelfareOpenSvrFundBuy/BuyBtn");
        WaitFor("label \"Pay 100 diamonds?\"");
        Do("click DlgMsgBox/_btnOK");
        // bought today: the first day's gift waits, the second day's not yet, the seventh's six days away
        string screen = WaitFor("DlgWelfareMultiAward/BatchAwardScrollView/_uiGridBase/0/GetPrizeBtn");
        Assert.Contains("DlgWelfareMultiAward/BatchAwardScrollView/_uiGridBase/6/GoToBtn/NeedDesc  label \"6 more days\"", screen);
        Assert.Equal(cash - 100, role.Cash);
        Do("click DlgWelfareMultiAward/BatchAwardScrollView/_uiGridBase/0/GetPrizeBtn");
        RunUntil(delegate { return role.CountItem(30041) == stones + 1; });
        UEC2SCmd.CmdAcceptActivityAward(10, new int[] { 1 });
        RunFrames(20);
        Assert.Equal(stones + 1, role.CountItem(30041));
        Assert.Equal(1, role.WelfareClaimed[10]);
    }

    [Fact]
    public void TheVipGiftsShowTheLevelsGiftAndTheNextsAndPreviewThemAll()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/8/Name  label \"VIP Gifts\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/8");
        // a new role is VIP 0: its level's gift to buy, with no need line, and VIP 1's, still needed, with no Buy
        string screen = WaitFor("DlgWelfareVipLimit/NextVipBatchAwardCell/Above/NeedDesc  label \"1 more VIP levels\"");
        Assert.Contains("DlgWelfareVipLimit/CurVipBatchAwardCell/Current/PriceLabel  label \"10\"", screen);
        Assert.Contains("DlgWelfareVipLimit/CurVipBatchAwardCell/LeftNumLabel  label \"1 left\"", screen);
        Assert.DoesNotContain("CurVipBatchAwardCell/Above", screen);
        Assert.DoesNotContain("NextVipBatchAwardCell/Current", screen);
        // each gift lists its items by name
        Assert.Contains("DlgWelfareVipLimit/NextVipBatchAwardCell/AwardGridVeiw/_uiGridBase/0/itemCell/_nameLabel  label \"Bronze Reinforce Stone\"", screen);
        Do("click DlgWelfareVipLimit/PreviewBtn");
        screen = WaitFor("DlgWelfareVipLimitPreview/BatchAwardScrollView/_uiGridBase/3/Above/NeedDesc  label \"3 more VIP levels\"");
        Assert.Contains("DlgWelfareVipLimitPreview/BatchAwardScrollView/_uiGridBase/0/Current/GoToBtn", screen);
        Assert.DoesNotContain("_uiGridBase/3/Current", screen);
        Assert.Contains("DlgWelfareVipLimitPreview/BatchAwardScrollView/_uiGridBase/3/AwardGridVeiw/_uiGridBase/0/itemCell/_nameLabel  label \"Bronze Reinforce Stone\"", screen);
    }

    [Fact]
    public void TheHudPushesTheCashPackAndTheFundHasANotice()
    {
        EnterWorld("welfare", "Welfarer");
        WaitFor("DlgMain/WelfareBtn/WelfarePushBtn");
        Do("click DlgMain/WelfareBtn/WelfarePushBtn");
        // the pushed pack's buy panel; its preview shows the pack's two gifts
        WaitFor("DlgWelfareCashBuy/ActivityName  label \"Cash Pack\"");
        Do("click DlgWelfareCashBuy/PreviewBtn");
        WaitFor("DlgWelfareMultiAward/BatchAwardScrollView/_uiGridBase/1/AwardGridVeiw");
        Assert.DoesNotContain("DlgWelfareMultiAward/BatchAwardScrollView/_uiGridBase/2", Screen());

        // the fund's notice in the welfare list
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/10");
        WaitFor("DlgWelfareNotice2/ActivityDesc1  label \"Buy the fund once for 100 diamonds.\"");
    }

    [Fact]
    public void AScratchCardIsBoughtScratchedAndItsDrawnGiftGiven()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/9/Name  label \"Scratch Card\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/9");
        WaitFor("DlgWelfareEraser/LeftTimes  label \"3 cards left\"");
        ServerRole role = ServerRole("welfare");
        long bindCash = role.BindCash;
        int gifts = role.CountItem(30041) + role.CountItem(30021);

        // the first card, 10 diamonds, bound ones first: one gift drawn, revealed by scratching, then given
        Do("click DlgWelfareEraser/BuyBtn");
        WaitFor("label \"Pay 10 diamonds?\"");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("DlgWelfareEraser/LeftTimes  label \"2 cards left\"");
        Assert.Equal(bindCash - 10, role.BindCash);
        Do("drag DlgWelfareEraser/dlgEraser 2000 0");
        RunUntil(delegate { return role.WelfareClaimed.ContainsKey(12); });
        Assert.Equal(role.WelfareDrawn[12], role.WelfareClaimed[12]);
        Assert.True(role.CountItem(30041) + role.CountItem(30021) > gifts);

        // no diamonds for the second card (20): nothing drawn
        role.Cash = 0;
        role.BindCash = 0;
        UEC2SCmd.PayActivityAward(12, UEWelfare.WelfareCondition.COND_RAND);
        RunFrames(20);
        Assert.Equal(role.WelfareClaimed[12], role.WelfareDrawn[12]);

        // the preview lists the gifts a card may draw
        Do("click DlgWelfareEraser/PreviewBtn");
        string screen = WaitFor("DlgWelfareEraserPreview/BatchAwardScrollView/_uiGridBase/2/AwardGridVeiw/_uiGridBase/0/itemCell/_nameLabel  label \"Emerald I\"");
        Assert.Contains("DlgWelfareEraserPreview/BatchAwardScrollView/_uiGridBase/0/AwardGridVeiw/_uiGridBase/0/itemCell/_nameLabel  label \"Bronze Reinforce Stone\"", screen);
        // its Buy goes back to the card to buy
        Do("click DlgWelfareEraserPreview/BuyBtn");
        WaitFor("DlgWelfareEraser/LeftTimes  label \"2 cards left\"");
    }

    [Fact]
    public void SevenDayGiftsPageThroughTheDaysAndClaimTheDaysReached()
    {
        OpenWelfare(2, 0);
        Do("click DlgMain/WelfareBtn/WelfareSevenDaysBtn");
        // the page of the last day reached: the second
        string screen = WaitFor("DlgWelfareSevenDays/DayLabel  label \"2\"");
        // its one state, waiting; no VIP double or count or price on the free gift
        Assert.DoesNotContain("DlgWelfareSevenDays/BatchAwardCell/GoToBtn", screen);
        Assert.DoesNotContain("DlgWelfareSevenDays/BatchAwardCell/VipLabel", screen);
        Assert.DoesNotContain("DlgWelfareSevenDays/BatchAwardCell/LeftNumLabel", screen);
        Assert.Contains("DlgWelfareSevenDays/BatchAwardCell/AwardGridVeiw/_uiGridBase/0/itemCell/_nameLabel  label \"Bronze Reinforce Stone\"", screen);
        ServerRole role = ServerRole("welfare");
        int stones = role.CountItem(30041);

        Do("click DlgWelfareSevenDays/BatchAwardCell/GetPrizeBtn");
        // claimed, the page moves to the day still waiting: the first
        WaitFor("DlgWelfareSevenDays/DayLabel  label \"1\"");
        Assert.Equal(stones + 2, role.CountItem(30041));
        Do("click DlgWelfareSevenDays/BatchAwardCell/GetPrizeBtn");
        // all reached days claimed, the page shows the next day, not yet reached: it is not sent for
        WaitFor("DlgWelfareSevenDays/DayLabel  label \"3\"");
        Assert.Equal(stones + 3, role.CountItem(30041));
        Do("click DlgWelfareSevenDays/BatchAwardCell/GetPrizeBtn");
        Do("click DlgWelfareSevenDays/PreBtn");
        WaitFor("DlgWelfareSevenDays/DayLabel  label \"2\"");
        Assert.Equal(stones + 3, role.CountItem(30041));
        Assert.Equal(3, role.WelfareClaimed[6]);
    }

    [Fact]
    public void AGiftCodeOfTheListGivesItsGiftOnceAndAnUnknownOneNothing()
    {
        OpenWelfare(1, 0);
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/3/Name  label \"Gift Code\"");
        Do("click DlgWelfare/WelfareScrollView/_uiGridBase/3");
        WaitFor("DlgWelfareCode/GetPrizeBtn");
        ServerRole role = ServerRole("welfare");
        int stones = role.CountItem(30041);

        // typed in small letters: the client sends capitals
        Do("type DlgWelfareCode/CodeInput welcome");
        Do("click DlgWelfareCode/GetPrizeBtn");
        RunUntil(delegate { return role.CountItem(30041) == stones + 2; });
        Assert.Contains("WELCOME", role.UsedGiftCodes);

        // used, then unknown: nothing given
        Do("click DlgWelfareCode/GetPrizeBtn");
        Do("type DlgWelfareCode/CodeInput NOSUCH1");
        Do("click DlgWelfareCode/GetPrizeBtn");
        RunFrames(20);
        Assert.Equal(stones + 2, role.CountItem(30041));
        Assert.Single(role.UsedGiftCodes);
    }

    // the ruins trial of the activity calendar: the main menu's activity button, its row
    void OpenTrial()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_activeButton");
        WaitFor("DlgActivity/ActivityView/_uiGridBase/3/ActivityName  label \"Ruins Trial\"");
        Do("click DlgActivity/ActivityView/_uiGridBase/3");
        WaitFor("DlgActivityInfo/NameLabel  label \"Ruins Trial\"");
    }

    [Fact]
    public void TheCalendarsTrialIsQueuedForAsATeamRunAloneAndSwept()
    {
        EnterWorld("welfare", "Welfarer");
        OpenTrial();
        ServerRole role = ServerRole("welfare");
        Assert.Contains("DlgActivityMain/_gridViewTab/_uiGridBase/1/_name  label \"Festival\"", Screen());

        // Team: queued for the team run, which the screen then offers to cancel
        Do("click DlgActivityInfo/TeamBtn");
        RunUntil(delegate { return role.DungeonQueue == 45202; });
        OpenTrial();
        WaitFor("DlgActivityInfo/CancelTeamBtn");
        Assert.DoesNotContain("DlgActivityInfo/TeamBtn", Screen());
        Do("click DlgActivityInfo/CancelTeamBtn");
        RunUntil(delegate { return role.DungeonQueue == 0; });

        // Go: the solo run, once a day (the server's count); a second run today is refused
        OpenTrial();
        Do("click DlgActivityInfo/GoBtn");
        RunUntil(delegate { return role.DungeonTimes.ContainsKey(45201); });
        Assert.Equal(1, role.DungeonTimes[45201]);
        UEC2SCmd.CmdCreateInstance(45201);
        RunFrames(20);
        Assert.Equal(1, role.DungeonTimes[45201]);

        // the sweep takes the sweep task
        Do("click DlgActivityInfo/WipeOutBtn");
        RunUntil(delegate { return role.Tasks.ContainsKey(DlgActivityInfo.WIPE_OUT_TASK_ID); });

        // out of the run, the day's solo run spent does not refuse the team run, which has its own count
        Do("click DlgActivityInfo/CloseButton");
        Do("click DlgMain/InstanceTime/_exitInstanceBtn");
        WaitFor("Leave the dungeon?");
        Do("click DlgMsgBox/_btnYes");
        RunUntil(delegate { return !UEPlayerUtil.IsHostInInstance(); });
        OpenTrial();
        Do("click DlgActivityInfo/TeamBtn");
        RunUntil(delegate { return role.DungeonQueue == 45202; });
        OpenTrial();

        // the camp's row opens the camp screen, for a role of no camp the choice of one
        Do("click DlgActivityInfo/CloseButton");
        Do("click DlgActivity/ActivityView/_uiGridBase/4");
        WaitFor("[DlgJoinTheCamp]");
    }

    [Fact]
    public void TheCalendarsCellsAreDescribedAndTheTrialsTaskRowsTakenAndTracedOrRefusedWithTheirTip()
    {
        EnterWorld("welfare", "Welfarer");
        ServerRole role = ServerRole("welfare");
        OpenTrial();
        // each cell with its open and prize description (the PvP window's rows too), the trial's with its daily task's count
        string screen = WaitFor("DlgActivityInfo/TaskScrollView/_uiGridBase/2/TaskName  label \"Ruins Master\"");
        Assert.Contains("DlgActivity/ActivityView/_uiGridBase/3/CompleteNumLabel  label \"0/1\"", screen);
        Assert.Contains("DlgActivity/ActivityView/_uiGridBase/4/OpenDescLabel  label \"All day\"", screen);
        Assert.DoesNotContain("OpenDescLabel  label \"\"", screen);
        Assert.DoesNotContain("PrizeDescLabel  label \"\"", screen);
        Assert.DoesNotContain(UIDataUtil.GetLstActivityInfo(), delegate (UIDataActivityInfo row) { return row.openDes == "" || row.prizeDes == ""; });
        Assert.Contains("_uiGridBase/1/GridView/_uiGrid/0/_nameLabel  label \"Quench Crystal\"", screen);

        // the Ruins Master wants level 20: its tip, and the server refuses it too; the Ruins Wolves is taken and traced
        Do("click DlgActivityInfo/TaskScrollView/_uiGridBase/2");
        WaitFor("Reach level 20 to take the Ruins Master");
        UEC2SCmd.UEGSC2STaskNotify(4, 45113);
        Do("click DlgActivityInfo/TaskScrollView/_uiGridBase/0");
        WaitFor("DlgMain/Task/TaskNameLabel  label \"Ruins Wolves\"");
        RunUntil(delegate { return role.Tasks.ContainsKey(45111); });
        Assert.False(role.Tasks.ContainsKey(45113));
    }

    [Fact]
    public void MissedExperienceIsTakenBackFreeOrForMoneyOnce()
    {
        EnterWorld("welfare", "Welfarer");
        Do("click DlgMain/ExpCompensationBtn");
        // two days missed, 600 experience: x1 for 500 money a day, with VIP 0's 50% more
        WaitFor("DlgExpCompensation/TwoExp  label \"600\"");
        Assert.Contains("DlgExpCompensation/TwoCostItem  label \"1000\"", Screen());
        ServerRole role = ServerRole("welfare");
        long money = role.Money;
        int exp = role.Exp;

        // too little cash for the x1.5 tier (40): refused, nothing taken or given
        role.Cash = 10;
        UEC2SCmd.GainCompensateExp(2);
        RunFrames(20);
        Assert.Equal(2, role.CompensateDays);
        Assert.Equal(exp, role.Exp);

        Do("click DlgExpCompensation/TwoBtn");
        Do("click DlgMsgBox/_btnYes");
        RunUntil(delegate { return role.Exp == exp + 900; });
        Assert.Equal(money - 1000, role.Money);
        Assert.Equal(0, role.CompensateDays);
        RunUntil(delegate { return !Screen().Contains("DlgMain/ExpCompensationBtn"); });
        Assert.DoesNotContain("[DlgExpCompensation]", Screen());

        // the offer is spent: a free claim gives nothing
        UEC2SCmd.GainCompensateExp(0);
        RunFrames(20);
        Assert.Equal(exp + 900, role.Exp);
    }
}
