using System;
using Xunit;

// The artifact page (DlgMainMenu -> DlgMinionMain's fourth tab -> DlgHorcrux) against the game
// server stand-in: the role's artifacts sent on entering, and each command answered from them.
public class HorcruxTests : ClientTest
{
    // logs in, creates the role, gives it what the test sets on the server, enters and opens the artifact page
    private void OpenHorcrux(Action<ServerRole> setUp)
    {
        CreateRole("tester", "Hero");
        ServerRole role = ServerRole("tester");
        setUp(role);
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        // the bag and money come before the artifacts
        RunUntil(delegate() { return UEGlobal.GetHostHorcruxMan().UnlockHorList.Count == role.Horcruxes.Count && UEGlobal.GetHostTreasure().Money >= 0; });
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_minionButton");
        WaitFor("[DlgMinionMain]");
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/3");
        WaitFor("[DlgHorcrux]");
    }

    private static ServerHorcrux.Artifact Artifact(uint id, int stage, params byte[] stars)
    {
        ServerHorcrux.Artifact a = new ServerHorcrux.Artifact();
        a.Id = id;
        a.Stage = stage;
        Array.Copy(stars, a.Stars, stars.Length);
        return a;
    }

    [Fact]
    public void TheArtifactsSentOnEnteringShowWithTheirStageAttributesAndConditions()
    {
        OpenHorcrux(delegate(ServerRole role)
        {
            role.Horcruxes.Add(Artifact(34001, 2, 1, 0, 2));
            role.ActiveHorcrux = 34001;
        });

        string screen = WaitFor("DlgHorcrux/HorScrollView/_uiGridBase/0/UnlockNode/UnlockLVLabel  label \"Lv.2\"");
        Assert.Contains("DlgHorcrux/HorcruxNameLabel  label \"Flame Blade\"", screen);
        // stage 2: attack at 1 star of 10 a star, hp at 2 of 40 a star, then defence (opened at stage 2) with none
        Assert.Contains("UpgradeChild/AttrView/_uiGridBase/0/AttrNumLabel  label \"+10\"", screen);
        Assert.Contains("UpgradeChild/AttrView/_uiGridBase/1/AttrNumLabel  label \"+80\"", screen);
        Assert.Contains("UpgradeChild/AttrView/_uiGridBase/2/AttrNumLabel  label \"+0\"", screen);
        Assert.Contains("DlgHorcrux/UpgradeChild/UnActiveBtn  button", screen);
        Assert.DoesNotContain("DlgHorcrux/LockChild", screen);
        // the row shows its unlocked labels only, the page the tips of the stage: active, not yet complete
        Assert.DoesNotContain("HorScrollView/_uiGridBase/0/LockNode", screen);
        Assert.Contains("UpgradeChild/ActiveStageTip/ActiveStageLabel  label \"1\"", screen);
        Assert.Contains("UpgradeChild/UnMaxStageTip/UnMaxStageLabel  label \"3\"", screen);
        Assert.DoesNotContain("UnActiveStageTip", screen);
        Assert.DoesNotContain("UpgradeChild/MaxStageTip", screen);
        Assert.Equal(34001u, UEGlobal.GetHostPlayer().HorcruxId);

        // a locked one shows what unlocking asks: the shards are there, the task is not done
        Do("click DlgHorcrux/HorScrollView/_uiGridBase/2");
        screen = WaitFor("DlgHorcrux/HorcruxNameLabel  label \"Storm Orb\"");
        Assert.Contains("LockChild/ConditionView/_uiGridBase/0/NumLabel  label \"5/5\"", screen);
        Assert.Contains("LockChild/ConditionView/_uiGridBase/1/DescLabel  label \"Finish the Trial of Storms\"", screen);
        Assert.DoesNotContain("DlgHorcrux/LockChild/UnlockBtn", screen);

        Do("click DlgHorcrux/HelpBtn");
        WaitFor("[DlgHorcruxHelp]");
    }

    [Fact]
    public void ActivateShowsAnArtifactAtItsActiveStageAsTheWeaponAndPutsItAway()
    {
        OpenHorcrux(delegate(ServerRole role)
        {
            role.Horcruxes.Add(Artifact(34001, 1));
            role.Horcruxes.Add(Artifact(34002, 1));
            role.Horcruxes.Add(Artifact(34003, 1));
        });
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        Do("click DlgHorcrux/UpgradeChild/ActiveBtn");
        WaitFor("DlgHorcrux/UpgradeChild/UnActiveBtn  button");
        Assert.Equal(34001u, host.HorcruxId);
        Assert.Equal(34001u, ServerRole("tester").ActiveHorcrux);

        // another one takes its place
        Do("click DlgHorcrux/HorScrollView/_uiGridBase/2");
        WaitFor("DlgHorcrux/HorcruxNameLabel  label \"Storm Orb\"");
        Do("click DlgHorcrux/UpgradeChild/ActiveBtn");
        RunUntil(delegate() { return host.HorcruxId == 34003; });
        Do("click DlgHorcrux/UpgradeChild/UnActiveBtn");
        RunUntil(delegate() { return host.HorcruxId == 0; });

        // the Frost Bow shows from stage 2: the page offers no button, and the server refuses it
        Do("click DlgHorcrux/HorScrollView/_uiGridBase/1");
        string screen = WaitFor("DlgHorcrux/HorcruxNameLabel  label \"Frost Bow\"");
        Assert.DoesNotContain("DlgHorcrux/UpgradeChild/ActiveBtn", screen);
        UEC2SCmd.HorcruxActive(34002, true);
        UEC2SCmd.HorcruxActive(34001, true);
        RunUntil(delegate() { return host.HorcruxId == 34001; });
        Assert.Equal(34001u, ServerRole("tester").ActiveHorcrux);
    }

    [Fact]
    public void UnlockTakesTheConditionsItemsAndRefusesWhatTheRoleLacks()
    {
        OpenHorcrux(delegate(ServerRole role) { });
        ServerRole server = ServerRole("tester");
        UEHostHorcrux horcrux = UEGlobal.GetHostHorcruxMan();

        // the new role's 5 shards: 2 for the Flame Blade, then 3 for the Frost Bow, which asks for one artifact first
        string screen = Screen();
        Assert.Contains("LockChild/ConditionView/_uiGridBase/0/NumLabel  label \"5/2\"", screen);
        Do("click DlgHorcrux/LockChild/UnlockBtn");
        WaitFor("DlgHorcrux/HorScrollView/_uiGridBase/0/UnlockNode/UnlockLVLabel  label \"Lv.1\"");
        Do("click DlgHorcrux/HorScrollView/_uiGridBase/1");
        screen = WaitFor("LockChild/ConditionView/_uiGridBase/1/NumLabel  label \"1/1\"");
        Assert.Contains("LockChild/ConditionView/_uiGridBase/0/NumLabel  label \"3/3\"", screen);
        Do("click DlgHorcrux/LockChild/UnlockBtn");
        WaitFor("DlgHorcrux/HorScrollView/_uiGridBase/1/UnlockNode/UnlockLVLabel  label \"Lv.1\"");
        Assert.Equal(0, server.CountItem(34101));
        RunUntil(delegate() { return UEGlobal.GetHostPackSet().GetItemNum(34101) == 0; });

        // the Storm Orb also asks for a task, which the role hasn't done; with too few shards the page offers no button
        Do("click DlgHorcrux/HorScrollView/_uiGridBase/2");
        screen = WaitFor("LockChild/ConditionView/_uiGridBase/1/DescLabel  label \"Finish the Trial of Storms\"");
        Assert.DoesNotContain("DlgHorcrux/LockChild/UnlockBtn", screen);
        server.AddItem(34101, 5);
        UEC2SCmd.HorcruxUnlock(34003);
        UEC2SCmd.HorcruxUnlock(34001);
        UEC2SCmd.HorcruxActive(34001, true);
        RunUntil(delegate() { return UEGlobal.GetHostPlayer().HorcruxId == 34001; });
        Assert.Null(horcrux.GetUnlockHorInfoById(34003));
        Assert.Equal(2, server.Horcruxes.Count);
        Assert.Equal(5, server.CountItem(34101));
    }

    [Fact]
    public void UpgradeAddsAStarForTheStagesGoldAndEssenceAndRefusesWhenShort()
    {
        OpenHorcrux(delegate(ServerRole role)
        {
            role.Horcruxes.Add(Artifact(34001, 1));
            role.Horcruxes.Add(Artifact(34002, 1));
        });
        ServerRole server = ServerRole("tester");

        // the Flame Blade's stage 1: 100 gold and an essence a star, attack first, then hp
        Do("click DlgHorcrux/UpgradeChild/UpgradeBtn");
        string screen = WaitFor("UpgradeChild/AttrView/_uiGridBase/0/AttrNumLabel  label \"+10\"");
        Assert.Contains("UpgradeChild/AttrView/_uiGridBase/1/AttrNumLabel  label \"+0\"", screen);
        Assert.Equal(49900, server.Money);
        Assert.Equal(5, server.CountItem(34102));
        WaitFor("DlgHorcrux/UpgradeChild/ItemNumLabel  label \"5/1\"");
        Do("click DlgHorcrux/UpgradeChild/UpgradeBtn");
        // both full: the stage breaks through next
        WaitFor("DlgHorcrux/BreakChild/BreakBtn  button");
        Assert.Equal(new byte[] { 1, 0, 1, 0, 0, 0, 0, 0 }, server.Horcruxes[0].Stars);

        // the Frost Bow: the server no longer has the essence the client still shows, and refuses
        Do("click DlgHorcrux/HorScrollView/_uiGridBase/1");
        WaitFor("DlgHorcrux/HorcruxNameLabel  label \"Frost Bow\"");
        server.TakeItem(34102, 4);
        Do("click DlgHorcrux/UpgradeChild/UpgradeBtn");
        UEC2SCmd.HorcruxActive(34001, true);
        RunUntil(delegate() { return UEGlobal.GetHostPlayer().HorcruxId == 34001; });
        Assert.Equal(0, server.Horcruxes[1].Stars[5]);
        Assert.Equal(49800, server.Money);
        Assert.Equal(0, UEGlobal.GetHostHorcruxMan().GetUnlockHorInfoById(34002).HorcruxStars[5]);
    }

    [Fact]
    public void BreakMovesAFullStageOnAtItsRatioAndBlessingAndRefusesWhenShort()
    {
        OpenHorcrux(delegate(ServerRole role)
        {
            role.Horcruxes.Add(Artifact(34001, 1, 1, 0, 1));
            role.Horcruxes.Add(Artifact(34002, 1, 0, 0, 0, 0, 0, 1));
        });
        ServerRole server = ServerRole("tester");

        // the Flame Blade's stage 1 always breaks through: stage 2, its stars to fill again
        WaitFor("DlgHorcrux/BreakChild/ProbabilityLabel  label \"Success chance 100%\"");
        Do("click DlgHorcrux/BreakChild/BreakBtn");
        string screen = WaitFor("DlgHorcrux/HorScrollView/_uiGridBase/0/UnlockNode/UnlockLVLabel  label \"Lv.2\"");
        Assert.Contains("Breakthrough succeeded", screen);
        Assert.Contains("DlgHorcrux/UpgradeChild/UpgradeBtn  button", screen);
        Assert.Equal(0, server.Horcruxes[0].Stars[0]);
        Assert.Equal(49800, server.Money);
        Assert.Equal(1, server.CountItem(34103));

        // the Frost Bow's never does by its ratio alone: a failure blesses it to 100%
        Do("click DlgHorcrux/HorScrollView/_uiGridBase/1");
        WaitFor("DlgHorcrux/BreakChild/ProbabilityLabel  label \"Success chance 0%\"");
        Do("click DlgHorcrux/BreakChild/BreakBtn");
        screen = WaitFor("DlgHorcrux/BreakChild/ProbabilityLabel  label \"Success chance 100%\"");
        Assert.Contains("Breakthrough failed; your blessing grows", screen);
        Assert.Equal(1, server.Horcruxes[1].Stage);
        Assert.Equal(1f, server.Horcruxes[1].Bless);

        // no stone left: the page refuses and offers to buy one; the server refuses too
        screen = WaitFor("DlgHorcrux/BreakChild/ItemNumLabel  label \"0/1\"");
        Assert.Contains("DlgHorcrux/BreakChild/BuyBtn  button", screen);
        Do("click DlgHorcrux/BreakChild/BreakBtn");
        WaitFor("Not enough materials to break through");
        UEC2SCmd.HorcruxBreak(34002);
        UEC2SCmd.HorcruxActive(34001, true);
        RunUntil(delegate() { return UEGlobal.GetHostPlayer().HorcruxId == 34001; });
        Assert.Equal(1, server.Horcruxes[1].Stage);
        Assert.Equal(49700, server.Money);
        Do("click DlgHorcrux/BreakChild/BuyBtn");
        WaitFor("DlgGeneralItemBuy/_nameLabel  label \"[368cfd]Breakthrough Stone[-]\"");
    }
}
