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

    // the owned servants go into the open slot and back, the other takes the freed slot; a closed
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

        const string slot0 = "DlgServantSummon/SummonSlot/ServantFightView/_uiGridBase/0/_icon  sprite ";
        Do("click DlgServantSummon/AllItemsView/_uiGridBase/0");
        WaitFor(slot0 + "fox_spirit");
        Assert.Equal(0, ServerRole("tester").Servants[0].Location);
        // no free slot: the client sends nothing
        Do("click DlgServantSummon/AllItemsView/_uiGridBase/1");
        RunFrames(5);
        Assert.Equal(-1, ServerRole("tester").Servants[1].Location);
        Do("click DlgServantSummon/SummonSlot/ServantFightView/_uiGridBase/0");
        RunUntil(() => UEGlobal.GetHostServant().GetFreeSummonSlot() == 0);
        Assert.Equal(-1, ServerRole("tester").Servants[0].Location);
        Do("click DlgServantSummon/SummonSlot/ServantFightView/_uiGridBase/2");
        WaitFor("Unlock the summon slots in order: slot 2 first.");
        Do("click DlgServantSummon/AllItemsView/_uiGridBase/1");
        WaitFor(slot0 + "stone_golem");

        // a closed slot asked for anyway
        UEGSC2SSummonServant cmd = new UEGSC2SSummonServant();
        cmd.count = 1;
        cmd.summon_info = new UEGSC2SSummonServant.SUMMON_INFO[1];
        cmd.summon_info[0].tid = 35001;
        cmd.summon_info[0].location = 3;
        UEGlobal.GetSession().SendGameData(cmd);
        WaitFor("The servant could not be summoned.");
        Assert.Equal(-1, ServerRole("tester").Servants[0].Location);

        Do("click DlgServantPropertyMain/_gridViewTab/_uiGridBase/0");
        Do("click DlgServantMain/SummonSlot/ServantFightView/_uiGridBase/0");
        WaitFor("DlgServantInfo/_nameLabel  label \"Stone Golem\"");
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

        ServerRole("tester").Level = 10;
        ServerRole("tester").Money = 4999;
        UEC2SCmd.CmdSummonLocationUnlock();
        WaitFor("The summon slot could not be unlocked.");
        Assert.Equal(2, ServerRole("tester").SummonLocationNum);
        Assert.Equal(4999, ServerRole("tester").Money);
    }
}
