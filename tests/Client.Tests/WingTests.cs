using System.Collections.Generic;
using GNET;
using Xunit;

// Wings, reached as a person reaches them: the main menu's companion hub, its wing tab (DlgWingMain)
// and the wing page (DlgWing), answered by the game server stand-in from the role's wings and the
// WING_* records.
public class WingTests : ClientTest
{
    const int AZURE = 33001;       // free at level 1
    const int EMBER = 33002;       // after the Azure Wings are complete
    const int STORM = 33003;       // lent for a while (time_limit_active)

    void OpenWings()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_minionButton");
        WaitFor("[DlgMinionMain]");
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/2");
        WaitFor("[DlgWing]");
    }

    // logs in and creates the role, gives it these wings on the server, trained full (stage 0, ready
    // for the breakthrough) or complete (stage 2), then enters
    void EnterWorldWithWings(string account, byte stage, params int[] wings)
    {
        CreateRole(account, "Hero");
        foreach (int tid in wings)
        {
            ServerRole(account).Wings.Add(FullWing(tid, stage));
        }
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
    }

    static ServerWing.Wing FullWing(int tid, byte stage)
    {
        ServerWing.Wing wing = new ServerWing.Wing();
        wing.Tid = tid;
        wing.Stage = stage;
        WING_UPGRADE_CONFIG upgrade = UEDataUtil.GetWingUpgradeConfig(UEDataUtil.GetWingConfig((uint)tid).upgrade_tid);
        for (int i = 0; i < wing.SubLevel.Length; i++)
        {
            wing.SubLevel[i] = upgrade.attr_item[i].times;
        }
        return wing;
    }

    [Fact]
    public void UnlockTakesAWingOfTheLevelAndRefusesOneWhoseWingBeforeIsNotComplete()
    {
        EnterWorld("tester", "Hero");
        OpenWings();

        Do("click DlgWing/ScrollView/_uiGridBase/0");
        Do("click DlgWing/LockedRoot/UnlockBtn");
        WaitFor("Wings unlocked");
        // each row shows the labels of its state only: the unlocked one's, the locked one's
        string screen = WaitFor("DlgWing/ScrollView/_uiGridBase/0/UnlockObj/UnlockItem  label \"Azure Wings\"");
        Assert.DoesNotContain("_uiGridBase/0/LockObj", screen);
        Assert.Contains("DlgWing/ScrollView/_uiGridBase/1/LockObj/LockItem  label \"Ember Wings\"", screen);
        Assert.DoesNotContain("_uiGridBase/1/UnlockObj", screen);
        List<ServerWing.Wing> wings = ServerRole("tester").Wings;
        Assert.Single(wings);
        Assert.Equal(AZURE, wings[0].Tid);
        Assert.Equal(0, wings[0].Stage);
        Assert.Equal(WING_STATE.WING_STATE_UPGRADE, UEGlobal.GetHostUser().HostWing.GetUnlockInfo(AZURE).state);

        // the Ember Wings wait for the Azure Wings to be complete: the page names the condition,
        // and the server refuses the request all the same; the answers come in order
        Do("click DlgWing/ScrollView/_uiGridBase/1");
        WaitFor("Unlock the wings before these first");
        UEC2SCmd.CmdWingUnlock(EMBER);
        UEC2SCmd.CmdWingUnlock(AZURE);
        UEC2SCmd.CmdWingTimeLimitActive(STORM);
        RunUntil(delegate { return UEGlobal.GetHostUser().HostWing.GetActiveTimeStamp(STORM) > 0; });
        Assert.Single(wings);
        Assert.Null(UEGlobal.GetHostUser().HostWing.GetUnlockInfo(EMBER));
    }

    [Fact]
    public void TrainingTakesTheMaterialRowsInTurnAndRaisesTheAttributesToFull()
    {
        EnterWorld("tester", "Hero");
        OpenWings();
        Do("click DlgWing/ScrollView/_uiGridBase/0");
        Do("click DlgWing/LockedRoot/UnlockBtn");
        WaitFor("Wings unlocked");
        ServerRole role = ServerRole("tester");
        ServerWing.Wing wing = role.Wings[0];

        // five steps fill the Azure Wings (2 + 2 + 1), taking a Wing Feather, then a Bright
        // Feather, in turn, and 100 gold each; the page follows the bag
        UEHostWing hostWing = UEGlobal.GetHostUser().HostWing;
        for (int step = 1; step <= 5; step++)
        {
            UEHostWing.WingInfo.UnLock before = hostWing.GetUnlockInfo(AZURE);
            Do("click DlgWing/ReinforceRoot/UpgradeBtn");
            RunUntil(delegate { return hostWing.GetUnlockInfo(AZURE) != before; });
        }
        Assert.Equal(new int[] { 2, 2, 1 }, new int[] { wing.SubLevel[0], wing.SubLevel[1], wing.SubLevel[2] });
        Assert.Equal(8 - 3, role.CountItem(33501));
        Assert.Equal(3 - 2, role.CountItem(33502));
        Assert.Equal(50000 - 500, role.Money);
        WaitFor("DlgWing/BreakRoot/BreakStone  label \"4/1\"");
        Assert.Equal(WING_STATE.WING_STATE_BREAK, hostWing.GetUnlockInfo(AZURE).state);

        // full: no more training; the answers come in order
        UEC2SCmd.CmdWingUpgrade(AZURE);
        UEC2SCmd.CmdWingTimeLimitActive(STORM);
        RunUntil(delegate { return hostWing.GetActiveTimeStamp(STORM) > 0; });
        Assert.Equal(5, wing.SubLevel[0] + wing.SubLevel[1] + wing.SubLevel[2]);
        Assert.Equal(50000 - 500, role.Money);
    }

    [Fact]
    public void TheBreakthroughFailsAddingBlessingUntilItsLimitThenCompletesTheWing()
    {
        EnterWorldWithWings("tester", 0, AZURE, EMBER);
        OpenWings();
        Do("click DlgWing/ScrollView/_uiGridBase/0");
        WaitFor("Blessing 0");
        ServerRole role = ServerRole("tester");

        // the Azure Wings' record gives no chance but the blessing: +50 a failure, sure at 100
        Do("click DlgWing/BreakRoot/BreakBtn");
        WaitFor("Blessing 50");
        Do("click DlgWing/BreakRoot/BreakBtn");
        WaitFor("Blessing 100");
        Do("click DlgWing/BreakRoot/BreakBtn");
        WaitFor("Breakthrough! The wings are complete");
        Assert.Equal(ServerWing.STAGE_DONE, role.Wings[0].Stage);
        Assert.Equal(4 - 3, role.CountItem(33511));
        Assert.Equal(50000 - 3 * 500, role.Money);
        // the first complete wing is worn at once
        RunUntil(delegate { return role.WingId == AZURE; });
        WaitFor("DlgWing/SwitchShapeBtn/SwitchLabel  label \"Worn\"");

        // no stone left: the Ember Wings' breakthrough is refused and nothing is taken
        role.TakeItem(33511, 1);
        UEC2SCmd.CmdWingBreak(EMBER);
        UEC2SCmd.CmdWingTimeLimitActive(STORM);
        RunUntil(delegate { return UEGlobal.GetHostUser().HostWing.GetActiveTimeStamp(STORM) > 0; });
        Assert.Equal(0, role.Wings[1].Bless);
        Assert.Equal(0, role.Wings[1].Stage);
        Assert.Equal(50000 - 3 * 500, role.Money);
    }

    [Fact]
    public void ATimeLimitedWingIsLentOnceForTheRecordsTimeAndWornWhileItLasts()
    {
        EnterWorld("tester", "Hero");
        OpenWings();

        Do("click DlgWing/ScrollView/_uiGridBase/2");
        WaitFor("Try these wings for 3600 seconds");
        Do("click DlgWing/LimitTimeActiveBtn");
        WaitFor("Time left: 59:");
        int end = ServerRole("tester").WingTimeLimits[STORM];
        Assert.Equal((uint)end, UEGlobal.GetHostUser().HostWing.GetActiveTimeStamp(STORM));

        // lent already: a second loan is refused; the button now wears it
        UEC2SCmd.CmdWingTimeLimitActive(STORM);
        Do("click DlgWing/LimitTimeActiveBtn");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().WingID == STORM; });
        Assert.Equal(STORM, ServerRole("tester").WingId);
        Assert.Equal(end, ServerRole("tester").WingTimeLimits[STORM]);
    }

    [Fact]
    public void TheWornWingIsSwitchedAtThePageAndSeenByTheOthersInTheInstance()
    {
        EnterWorldWithWings("tester", ServerWing.STAGE_DONE, AZURE, EMBER);
        OpenWings();
        Do("click DlgWing/ScrollView/_uiGridBase/1");
        WaitFor("DlgWing/SwitchShapeBtn/SwitchLabel  label \"Wear\"");
        Do("click DlgWing/SwitchShapeBtn");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().WingID == EMBER; });
        WaitFor("DlgWing/SwitchShapeBtn/SwitchLabel  label \"Worn\"");
        Assert.Equal(EMBER, ServerRole("tester").WingId);

        // another role in the instance wears its complete wing; a wing it lacks is refused
        GameServerTests.TestLink other = new GameServerTests.TestLink();
        other.SignIn(mServer, "other", "pw");
        long id = other.CreateRole("Other", 1, 2).roleinfo.id;
        ServerRole("other").Wings.Add(FullWing(AZURE, ServerWing.STAGE_DONE));
        SelectRole select = new SelectRole();
        select.roleid = id;
        other.Send(select);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });
        Wear(other, EMBER);
        Wear(other, AZURE);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id).WingID == AZURE; });
        Assert.Equal(AZURE, ServerRole("other").WingId);
        other.Close();
    }

    [Fact]
    public void QuenchingRollsAPointFromTheElementsGivenAndHoldsItUntilKeptOrDropped()
    {
        EnterWorldWithWings("tester", ServerWing.STAGE_DONE, AZURE);
        OpenWings();
        Do("click DlgWingMain/wing_Tab/_uiGridBase/1");
        WaitFor("[DlgWingRefinement]");
        Do("click DlgWingRefinement/Help_Btn");
        WaitFor("[DlgWingHelp]");
        ServerRole role = ServerRole("tester");
        ServerWing.Wing wing = role.Wings[0];

        // the first point with four Water Essences (25% each): a sure Water result, kept
        Do("click DlgWingRefinement/QuenchingPointParent_Node/QuenchingPointPrefab_Prefab(Clone)");
        Do("click DlgWingRefinement/ItemGridView/_uiGrid/Material0");
        for (int i = 0; i < 4; i++)
        {
            Do("click DlgWingRefinement/ItemGridView/_uiGrid/Material0/Ops/Increase");
        }
        WaitFor("Chance 100%");
        Do("click DlgWingRefinement/Quenching_Btn");
        WaitFor("Quenched: keep or drop the result");
        Assert.Equal(0, role.CountItem(1881));
        Assert.Equal(4 - 1, role.CountItem(33521));
        Assert.Equal(50000 - 200, role.Money);
        Assert.Empty(wing.Points);
        int value = wing.Held[2];
        Do("click DlgWingRefinement/QuenchingResultSave_Btn");
        RunUntil(delegate { return UEGlobal.GetHostUser().HostWing.GetWinginfo(AZURE).quench_point_conut == 1; });
        Assert.Equal(new int[] { (int)QuenchingPointAttr.Water, value }, wing.Points[0]);
        WaitFor("DlgWingRefinement/QuenchingAttr_TopNode/Attr0/Name  label \"Water\"");

        // the next point with four Fire Essences, dropped: the point stays open
        Do("click DlgWingRefinement/QuenchingPointParent_Node/QuenchingPointPrefab_Prefab(Clone)");
        Do("click DlgWingRefinement/NextQuenchingPoint_Btn");
        Do("click DlgWingRefinement/ItemGridView/_uiGrid/Material1");
        for (int i = 0; i < 4; i++)
        {
            Do("click DlgWingRefinement/ItemGridView/_uiGrid/Material1/Ops/Increase");
        }
        Do("click DlgWingRefinement/Quenching_Btn");
        RunUntil(delegate { return wing.Held != null; });
        Assert.Equal(new int[] { 1, (int)QuenchingPointAttr.Fire }, new int[] { wing.Held[0], wing.Held[1] });
        Do("click DlgWingRefinement/QuenchingResultGiveUp_Btn");
        RunUntil(delegate { return wing.Held == null; });
        Assert.Single(wing.Points);

        // no Water Essence left: refused, nothing taken; the answers come in order
        UEC2SCmd.WingQuenchingApply(AZURE, 1, new int[] { 4, 0, 0, 0, 0 }, false);
        UEC2SCmd.CmdWingTimeLimitActive(STORM);
        RunUntil(delegate { return UEGlobal.GetHostUser().HostWing.GetActiveTimeStamp(STORM) > 0; });
        Assert.Null(wing.Held);
        Assert.Equal(4 - 2, role.CountItem(33521));
    }

    static void Wear(GameServerTests.TestLink link, int wingId)
    {
        UEGSC2SPlayerWing cmd = new UEGSC2SPlayerWing();
        cmd.wingID = (uint)wingId;
        cmd.oper = (byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_SWITCH;
        LineData data = new LineData();
        data.command_data = cmd.Marshal();
        link.Send(data);
    }
}
