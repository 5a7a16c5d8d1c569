using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The companion hub, summon slots, the lucky draw and the servants' growth, at the Player against
// the game server stand-in.
public class ServantTests : ClientTest
{
    // the main menu opens the hub; its tabs move between the servant, mount and artifact pages,
    // and the gold button opens the money top-up
    [Fact]
    public void TheHubOpensFromTheMainMenuAndSwitchesPages()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        string screen = WaitFor("[DlgServantPropertyMain]");
        Assert.Contains("DlgMinionMain/_gridViewTab/_uiGridBase/1/_name  label \"Mounts\"", screen);

        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/1");
        screen = WaitFor("[DlgMountSecondPage]");
        Assert.DoesNotContain("[DlgServantPropertyMain]", screen);
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/3");
        screen = WaitFor("[DlgHorcrux]");
        Assert.DoesNotContain("[DlgMountSecondPage]", screen);
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/0");
        screen = WaitFor("[DlgServantPropertyMain]");
        Assert.DoesNotContain("[DlgHorcrux]", screen);

        Do("click DlgMinionMain/GoldButton");
        WaitFor("[DlgMidas]");
    }

    // the owned servants go into the open slot by the chosen order and back, the other takes the freed slot; a closed
    // slot is refused by the client (unlock in order) and by the server (no reply changes the
    // state); a summoned servant's slot opens its details
    [Fact]
    public void SummonIntoTheOpenSlotRecallAndSwap()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        WaitFor("[DlgServantMain]");
        Do("click DlgServantPropertyMain/_gridViewTab/_uiGridBase/1");
        WaitFor("DlgServantSummon/AllItemsView/_uiGridBase/1/_icon  sprite stone_golem");

        // the sort chosen under the fight button summons the best by it: the Golem has more HP
        const string slot0 = "DlgServantSummon/SummonSlot/ServantFightView/_uiGridBase/0/_icon  sprite ";
        Do("click DlgServantSummon/FightBtn");
        Do("click DlgServantSummon/SortView/_uiGridBase/4");
        WaitFor(slot0 + "stone_golem");
        Assert.Equal(0, ServerRole("tester").Servants[1].Location);
        // now listed Golem, Fox; no free slot: the client sends nothing
        Do("click DlgServantSummon/AllItemsView/_uiGridBase/1");
        RunFrames(5);
        Assert.Equal(-1, ServerRole("tester").Servants[0].Location);
        Do("click DlgServantSummon/SummonSlot/ServantFightView/_uiGridBase/0");
        RunUntil(() => UEGlobal.GetHostServant().GetFreeSummonSlot() == 0);
        Assert.Equal(-1, ServerRole("tester").Servants[1].Location);
        Do("click DlgServantSummon/SummonSlot/ServantFightView/_uiGridBase/2");
        WaitFor("Unlock the summon slots in order: slot 2 first.");
        Do("click DlgServantSummon/AllItemsView/_uiGridBase/1");
        WaitFor(slot0 + "fox_spirit");

        // a closed slot asked for anyway
        UEGSC2SSummonServant cmd = new UEGSC2SSummonServant();
        cmd.count = 1;
        cmd.summon_info = new UEGSC2SSummonServant.SUMMON_INFO[1];
        cmd.summon_info[0].tid = 35002;
        cmd.summon_info[0].location = 3;
        UEGlobal.GetSession().SendGameData(cmd);
        WaitFor("The servant could not be summoned.");
        Assert.Equal(-1, ServerRole("tester").Servants[1].Location);

        Do("click DlgServantPropertyMain/_gridViewTab/_uiGridBase/0");
        Do("click DlgServantMain/SummonSlot/ServantFightView/_uiGridBase/0");
        WaitFor("DlgServantInfo/_nameLabel  label \"Fox Spirit\"");
    }

    // the next slot opens for its money at the host's level; the one after asks level 10 (the
    // client refuses), and the server refuses a slot that the money doesn't cover
    [Fact]
    public void UnlockTheNextSummonSlotForItsMoney()
    {
        // a role of level 1, below the third slot's level
        mServer.Settings.Level = 1;
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        WaitFor("DlgMinionMain/GoldLabel  label \"50000\"");
        Do("click DlgServantMain/SummonSlot/ServantFightView/_uiGridBase/1");
        WaitFor("Unlock this summon slot for 1000 gold?");
        Do("click DlgMsgBox/_btnYes");
        WaitFor("DlgMinionMain/GoldLabel  label \"49000\"");
        Assert.Equal(2, UEGlobal.GetHostServant().SummonLocationNum);
        Assert.Equal(2, ServerRole("tester").SummonLocationNum);

        Do("click DlgServantMain/SummonSlot/ServantFightView/_uiGridBase/2");
        WaitFor("Your level is too low.");

        ServerRole("tester").Level = 20;
        ServerRole("tester").Money = 4999;
        UEC2SCmd.CmdSummonLocationUnlock();
        WaitFor("The summon slot could not be unlocked.");
        Assert.Equal(2, ServerRole("tester").SummonLocationNum);
        Assert.Equal(4999, ServerRole("tester").Money);
    }

    // the main menu's lottery: a gold single draw takes its gold and shows what the server drew;
    // a diamond ten-draw that the diamonds don't cover is refused, a single one is made; the mount
    // page opens the mount draws
    [Fact]
    public void LuckyDrawTakesTheChosenCurrency()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/ButtonLottery");
        WaitFor("DlgLottery/CashTenLottery/CostNode/CostLabel  label \"900\"");
        Do("click DlgLottery/MoneyOneLottery/LotteryBtn");
        string screen = WaitFor("[DlgLotteryResult]");
        Assert.Equal(48000, ServerRole("tester").Money);
        UEGSS2CLuckyDrawResult.Item drawn = UEGlobal.GetLottery().ResultItems[0];
        Assert.Single(UEGlobal.GetLottery().ResultItems);
        Assert.Contains("DlgLotteryResult/ResultView/_uiGrid/0/_nameLabel", screen);
        Assert.DoesNotContain("DlgLotteryResult/ResultView/_uiGrid/1/", screen);
        Assert.Equal(drawn.id, (int)UEDataUtil.GetMoneyLotteryConfig().awards[drawn.index].tid);

        Do("click DlgLottery/CashTenLottery/LotteryBtn");
        RunFrames(10);
        Assert.Equal(500, ServerRole("tester").Cash);
        Do("click DlgLottery/CashOneLottery/LotteryBtn");
        RunUntil(() => UEGlobal.GetLottery().LastFundType == UELottery.FUND_TYPE.CASH && ServerRole("tester").Cash == 400);

        // the mount page's lottery button shows the mount draws
        Do("click DlgLottery/CloseButton");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/1");
        Do("click DlgMount/ButtonLottery");
        WaitFor("DlgLottery/MountCashOneLottery/CostNode/CostLabel  label \"150\"");
        Do("click DlgLottery/MountCashOneLottery/LotteryBtn");
        RunUntil(() => ServerRole("tester").Cash == 250);
    }

    // gold ten-draws from the main menu's lottery until servants come; the first one is shown
    List<UELottery.WaitServant> DrawServants()
    {
        EnterWorld("tester", "Hero");
        ServerRole("tester").Money = 1000000;
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/ButtonLottery");
        WaitFor("[DlgLottery]");
        UELottery lottery = UEGlobal.GetLottery();
        for (int i = 0; i < 8 && lottery.WaitShowServant.Count == 0; i++)
        {
            UEGSS2CLuckyDrawResult.Item[] before = lottery.ResultItems;
            Do("click DlgLottery/MoneyTenLottery/LotteryBtn");
            RunUntil(() => lottery.ResultItems != before);
            Assert.Equal(10, lottery.ResultItems.Length);
        }
        List<UELottery.WaitServant> shown = new List<UELottery.WaitServant>(lottery.WaitShowServant);
        Assert.NotEmpty(shown);
        WaitFor("DlgLotteryServant/NameLabel  label \"" + shown[0].Servant.GetName() + "\"");
        return shown;
    }

    // ten-draws until servants come: each is shown in turn, and they join the host's servants
    [Fact]
    public void DrawnServantsAreShownOneAtATime()
    {
        List<UELottery.WaitServant> shown = DrawServants();
        for (int i = 1; i < shown.Count; i++)
        {
            Do("click DlgLotteryServant/EndBtn");
            Assert.Contains("DlgLotteryServant/NameLabel  label \"" + shown[i].Servant.GetName() + "\"", Screen());
        }
        Do("click DlgLotteryServant/EndBtn");
        RunUntil(() => !Screen().Contains("[DlgLotteryServant]"));
        for (int i = 0; i < shown.Count; i++)
        {
            Assert.NotNull(UEGlobal.GetHostServant().GetServantItem(shown[i].Servant.GetID()));
        }
        Assert.Equal(ServerRole("tester").Servants.Count, UEGlobal.GetHostServant().GetActivedServants().Count);
    }

    // the host leaves for role select while a drawn servant is shown: the game's dialogs close
    // before the host's parts go, so the game ends whole and role select shows
    [Fact]
    public void TheHostLeavesForRoleSelectWhileADrawnServantIsShown()
    {
        DrawServants();
        UEC2SDlv.ReLogin(true);
        WaitFor("[DlgSelectRole]");
        Assert.Null(UEGlobal.GetHostPlayer());
    }

    // a servant's details: fed exp stones it rises a level, its stones buy a star, refining takes
    // the jade (a second is refused for lack of it); its level opens a shape, whose luck skill is
    // then activated; a shape whose servant the host lacks stays locked
    [Fact]
    public void FeedUpgradeRefineAndUnlockAShape()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        Do("click DlgServantPropertyMain/_gridViewTab/_uiGridBase/2");
        WaitFor("DlgServantShape/_requireLabel  label \"Fox Spirit: level 2, 1 stars");
        Do("click DlgServantShape/_unlockBtn");
        RunFrames(5);
        Assert.Empty(ServerRole("tester").ServantShapes);

        Do("click DlgServantPropertyMain/_gridViewTab/_uiGridBase/0");
        Do("click DlgServantMain/ServantView/_uiGridBase/0");
        WaitFor("DlgServantInfo/_levelLabel  label \"Lv.1\"");
        Do("click DlgServantInfo/_feedBtn");
        WaitFor("DlgServantExpStone/Stone1/_countLabel  label \"10\"");
        Do("click DlgServantExpStone/_addBtn");
        Do("click DlgServantExpStone/_addBtn");
        Do("click DlgServantExpStone/_feedBtn");
        WaitFor("DlgServantInfo/_levelLabel  label \"Lv.2\"");
        Assert.Equal(50, ServerRole("tester").Servants[0].Exp);
        Assert.Equal(7, ServerRole("tester").CountItem(35201));

        Assert.DoesNotContain("DlgServantInfo/Stars/2", Screen());
        Do("click DlgServantInfo/_upgradeBtn");
        string screen = WaitFor("DlgServantInfo/Stars/2");
        Assert.Contains("DlgServantInfo/_attackLabel  label \"66\"", screen);
        Assert.Equal(10, ServerRole("tester").CountItem(35101));

        Do("click DlgServantInfo/_refineBtn");
        RunUntil(() => UEGlobal.GetHostPackSet().GetItemNum(35301) == 0);
        Assert.Equal(0, ServerRole("tester").CountItem(35301));
        Do("click DlgServantInfo/_refineBtn");
        WaitFor("Not enough refining items.");

        Do("click DlgServantInfo/CloseButton");
        Do("click DlgServantPropertyMain/_gridViewTab/_uiGridBase/2");
        Do("click DlgServantShape/_unlockBtn");
        WaitFor("DlgServantShape/_activeSkillBtn");
        Assert.True(UEGlobal.GetHostServant().IsShapeUnlocked(35401));
        Do("click DlgServantShape/_activeSkillBtn");
        RunUntil(() => ServerRole("tester").ServantActiveShape == 35401);
        Do("click DlgServantShape/ShapeView/_uiGrid/1");
        Do("click DlgServantShape/_unlockBtn");
        RunFrames(5);
        Assert.Single(ServerRole("tester").ServantShapes);
    }
}
