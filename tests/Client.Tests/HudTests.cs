using System;
using System.Reflection;
using Xunit;

// The HUD and the character: each job reached from DlgMain as a person reaches it, against the
// game server stand-in.
public class HudTests : ClientTest
{
    [Fact]
    public void TheMainHudOpensTheMenuSwitchesTheViewAndRefusesTheRobotInTheCapital()
    {
        EnterWorld("tester", "Hero");

        Do("click DlgMain/_openMainButtons");
        Assert.Contains("DlgMainMenu/ExpLabel  label \"0/", WaitFor("[DlgMainMenu]"));

        Do("click DlgMain/_changeViewBtn");
        WaitFor("DlgMain/_curViewLabel  label \"2.5D\"");

        // the new role starts in the capital, where the robot may not fight
        Do("click DlgMain/_robotBtn");
        Assert.Contains("You can't fight here.", WaitFor("[DlgTipMan]"));
        Assert.False(UEGlobal.IsRobotRunning());
    }

    // the level a new role starts at (settings.xml's level)
    void NewRoleLevel(int level)
    {
        FieldInfo field = typeof(GameServer).GetField("mSettings", BindingFlags.NonPublic | BindingFlags.Instance);
        ((GameServerSettings)field.GetValue(mServer)).Level = level;
    }

    [Fact]
    public void TheHostInfoChangesThePkModeFromLevelThirtyOnly()
    {
        NewRoleLevel(30);
        EnterWorld("tester", "Hero");
        Do("click DlgMain/HostPlayer/_prof");
        string screen = WaitFor("DlgHostInfo/PKValueLabel  label \"3\"");
        Assert.Contains("DlgMain/HostPlayer/_pvpModel  label \"Peace\"", screen);

        Do("click DlgHostInfo/_peaceChangeBtn");
        WaitFor("DlgMain/HostPlayer/_pvpModel  label \"Kill\"");
        Assert.Equal(UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA, ServerRole("tester").PkMask);

        // the server refuses below level 30 and answers with the mode the role keeps
        ServerRole("tester").Level = 29;
        Do("click DlgHostInfo/_killChangeBtn");
        RunFrames(20);
        Assert.Contains("DlgMain/HostPlayer/_pvpModel  label \"Kill\"", Screen());
        Assert.Equal(UENetDef.PVP_ATTACK_MODEL.PVPMODEL_CONSORTIA, ServerRole("tester").PkMask);
    }

    [Fact]
    public void FatigueIsClearedForVitalityWhileTheVipLevelsClearsLast()
    {
        EnterWorld("tester", "Hero");
        // below level 30 the client refuses the PK mode itself
        Do("click DlgMain/HostPlayer/_prof");
        Do("click DlgHostInfo/_peaceChangeBtn");
        Assert.Contains("The PK mode can be changed from level 30.", WaitFor("[DlgTipMan]"));

        Do("click DlgHostInfo/FatigueReduceBtn");
        string screen = WaitFor("[DlgFatigueClear]");
        Assert.Contains("DlgFatigueClear/LabFatigueValue  label \"250\"", screen);
        Assert.Contains("DlgFatigueClear/ClearLeftCount  label \"1/1\"", screen);
        Do("click DlgFatigueClear/BtnClear");
        WaitFor("Fatigue cleared for 20 vitality.");
        ServerRole role = ServerRole("tester");
        Assert.Equal(0, role.Fatigue);
        Assert.Equal(80, role.Vital);

        // VIP 0 clears once a day: the server refuses a second one and the state stays
        role.Fatigue = 120;
        UEC2SCmd.CmdClearFatigue();
        RunUntil(() => UEGlobal.GetHostPlayer().Fatigue == 120);
        Assert.Equal(80, role.Vital);
        Assert.Equal(1, UEGlobal.GetHostPlayer().FatigueClearTimes);
    }
}
