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

    // logs in and creates the role, gives it these complete wings on the server, then enters
    void EnterWorldWithWings(string account, params int[] wings)
    {
        Do("type DlgLogin/_account " + account);
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");
        Do("type DlgCreateRole/_nameInput Hero");
        Do("click DlgCreateRole/_createBtn");
        WaitFor("[DlgSelectRole]");
        foreach (int tid in wings)
        {
            ServerWing.Wing wing = new ServerWing.Wing();
            wing.Tid = tid;
            wing.Stage = ServerWing.STAGE_DONE;
            ServerRole(account).Wings.Add(wing);
        }
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
    }

    [Fact]
    public void UnlockTakesAWingOfTheLevelAndRefusesOneWhoseWingBeforeIsNotComplete()
    {
        EnterWorld("tester", "Hero");
        OpenWings();

        Do("click DlgWing/ScrollView/_uiGridBase/0");
        Do("click DlgWing/UnlockBtn");
        WaitFor("Wings unlocked");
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
    public void ATimeLimitedWingIsLentOnceForTheRecordsTimeAndWornWhileItLasts()
    {
        EnterWorld("tester", "Hero");
        OpenWings();

        Do("click DlgWing/ScrollView/_uiGridBase/2");
        WaitFor("Try these wings for 3600 seconds");
        Do("click DlgWing/LimitTimeActiveBtn");
        WaitFor("Time left: 59:5");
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
        EnterWorldWithWings("tester", AZURE, EMBER);
        OpenWings();
        Do("click DlgWing/ScrollView/_uiGridBase/1");
        WaitFor("DlgWing/SwitchLabel  label \"Wear\"");
        Do("click DlgWing/SwitchShapeBtn");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().WingID == EMBER; });
        WaitFor("DlgWing/SwitchLabel  label \"Worn\"");
        Assert.Equal(EMBER, ServerRole("tester").WingId);

        // another role in the instance wears its complete wing; a wing it lacks is refused
        GameServerTests.TestLink other = new GameServerTests.TestLink();
        other.SignIn(mServer, "other", "pw");
        long id = other.CreateRole("Other", 1, 2).roleinfo.id;
        ServerWing.Wing azure = new ServerWing.Wing();
        azure.Tid = AZURE;
        azure.Stage = ServerWing.STAGE_DONE;
        ServerRole("other").Wings.Add(azure);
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
