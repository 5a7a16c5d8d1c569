using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Settings and the rest (the back key, newbie hints, analytics, the login notice), as a person at the Player meets them.
public class MiscTests : ClientTest
{
    // the back key asks first: Cancel keeps the game, OK ends it with its framework object
    [Fact]
    public void TheBackKeyAsksBeforeTheGameEnds()
    {
        Do("key Escape");
        WaitFor("[DlgQuitGame]");
        Do("click DlgQuitGame/BtnCancel");
        RunFrames(1);
        Assert.DoesNotContain("[DlgQuitGame]", Screen());
        Assert.NotNull(GameObject.Find("MainFramework"));

        Do("key Escape");
        WaitFor("[DlgQuitGame]");
        Do("click DlgQuitGame/BtnOK");
        Assert.Null(GameObject.Find("MainFramework"));
    }

    // the settings tabs of the host window: the skill groups the robot casts are check boxes, the
    // automation switches flip the game settings, the music switch the system settings
    [Fact]
    public void TheSettingsSwitchAutomationAndSound()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/HostPlayer/_prof");
        // sharing a screenshot needs a channel SDK, which the PC build (no CLIENT_GAME_ID) has not
        Assert.DoesNotContain("DlgHostMain/TakePhoto", WaitFor("[DlgHostMain]"));
        Do("click DlgHostMain/_tabView/_uiGridBase/2");
        WaitFor("[DlgGameSettingMain]");
        Do("click DlgGameSettingMain/_tabView/_uiGridBase/1");
        WaitFor("DlgGameSettingDetail/AOESkillBtn  checkbox [x]");

        UEConfig config = UEGlobal.GetConfig();
        Do("click DlgGameSettingDetail/AOESkillBtn");
        Do("click DlgGameSettingDetail/autoRebornBtn");
        string screen = WaitFor("DlgGameSettingDetail/AOESkillBtn  checkbox [ ]");
        Assert.Contains("DlgGameSettingDetail/breakSkillBtn  checkbox [x]", screen);
        Assert.False(config.GameSet.useAOESkill);
        Assert.False(config.GameSet.autoReborn);
        Do("click DlgGameSettingDetail/AOESkillBtn");
        WaitFor("DlgGameSettingDetail/AOESkillBtn  checkbox [x]");
        Assert.True(config.GameSet.useAOESkill);

        Do("click DlgGameSettingMain/_tabView/_uiGridBase/0");
        bool music = config.SysSet.MusicOpen;
        WaitFor("DlgGameSetting/MusicCheck  checkbox " + (music ? "[x]" : "[ ]"));
        Do("click DlgGameSetting/MusicCheck");
        WaitFor("DlgGameSetting/MusicCheck  checkbox " + (music ? "[ ]" : "[x]"));
        Assert.Equal(!music, config.SysSet.MusicOpen);
    }

    // the graphics levels: a level applies its preset (LoaclConfig/SystemSetting.xml); the lowest
    // carries no music, whose switch goes off and stays off there
    [Fact]
    public void AGraphicsLevelAppliesItsPresetAndTheLowestKeepsTheMusicOff()
    {
        EnterWorld("tester", "Hero");
        OpenSettings(0);
        UEConfig config = UEGlobal.GetConfig();
        WaitFor("DlgGameSetting/Level" + config.SysSet.GeneralLevel + "  checkbox [x]");

        Do("click DlgGameSetting/Level2");
        WaitFor("DlgGameSetting/Level2  checkbox [x]");
        Assert.Equal(30, config.SysSet.PlayerMaxShowNum);
        if (!config.SysSet.MusicOpen)
        {
            Do("click DlgGameSetting/MusicCheck");
        }
        WaitFor("DlgGameSetting/MusicCheck  checkbox [x]");

        Do("click DlgGameSetting/Level3");
        string screen = WaitFor("DlgGameSetting/Level3  checkbox [x]");
        Assert.Contains("DlgGameSetting/Level2  checkbox [ ]", screen);
        Assert.Contains("DlgGameSetting/MusicCheck  checkbox [ ]", screen);
        Assert.Equal(5, config.SysSet.PlayerMaxShowNum);
        Do("click DlgGameSetting/MusicCheck");
        RunFrames(1);
        Assert.False(config.SysSet.MusicOpen);
        Assert.Contains("DlgGameSetting/MusicCheck  checkbox [ ]", Screen());
    }

    // the other tab: the camera's view and the joystick's follow, on for a new role, so its first
    // press moves the pad to the touch and one after the switch leaves it; without a channel SDK
    // (the PC build) the account buttons have no account to act on
    [Fact]
    public void TheOtherSettingsSwitchTheViewAndTheJoystick()
    {
        EnterWorld("tester", "Hero");
        WaitFor("[DlgJoystick]");
        Transform pad = UEGlobal.GetUIMan().GetDialog<DlgJoystick>().transform;
        Vector3 start = pad.position;
        UICamera.lastTouchPosition = new Vector2(200, 150);
        Do("press DlgJoystick");
        Do("release DlgJoystick");
        Vector3 moved = pad.position;
        Assert.NotEqual(start, moved);
        OpenSettings(2);
        WaitFor("[DlgPushSetting]");

        UEConfig config = UEGlobal.GetConfig();
        // both switch when the touch lifts
        Do("press DlgPushSetting/Btn3DView");
        Do("release DlgPushSetting/Btn3DView");
        WaitFor("DlgMain/_curViewLabel  label \"2.5D\"");
        Do("press DlgPushSetting/BtnJoyStickFollow");
        Do("release DlgPushSetting/BtnJoyStickFollow");
        RunFrames(1);
        Assert.False(config.GameSet.joyStickFollow);
        UICamera.lastTouchPosition = new Vector2(600, 300);
        Do("press DlgJoystick");
        Do("release DlgJoystick");
        Assert.Equal(moved, pad.position);

        Do("click DlgPushSetting/BtnLogout");
        RunFrames(5);
        Assert.Equal(UEMainFrame.CLIENT_STATE.GAMEGAME, UEMainFrame.Get().ClientState);
    }

    // the host window's settings at that tab
    void OpenSettings(int tab)
    {
        Do("click DlgMain/HostPlayer/_prof");
        WaitFor("[DlgHostMain]");
        Do("click DlgHostMain/_tabView/_uiGridBase/2");
        WaitFor("[DlgGameSettingMain]");
        Do("click DlgGameSettingMain/_tabView/_uiGridBase/" + tab);
    }

    // the level-ups the server sends raise the hints HelpEventConf names: a tap ends one and brings
    // its follow-up, a timed one closes by itself
    [Fact]
    public void ALevelUpShowsItsNewbieHintAndItsFollowUp()
    {
        EnterWorld("tester", "Hero");
        ServerLink link = LinkOf(ServerRole("tester"));
        ServerHud.GiveExp(mServer, link, NeedExp(10), (byte)Exp_Reason.TASK, 0, 0, 0);
        WaitFor("DlgHelpHint/HintLabel  label \"Level 11: the skill window (main menu) has new skills to learn.\"");
        Do("click DlgHelpHint/HintBtn");
        WaitFor("DlgHelpHint/HintLabel  label \"Skill books from the bag raise a learnt skill.\"");
        Do("click DlgHelpHint/HintBtn");
        RunUntil(delegate { return !Screen().Contains("[DlgHelpHint]"); });

        ServerHud.GiveExp(mServer, link, NeedExp(11), (byte)Exp_Reason.TASK, 0, 0, 0);
        WaitFor("DlgHelpHint/HintLabel  label \"Level 12: the companion window holds your mounts and wings.\"");
        DateTime shown = DateTime.Now;
        RunUntil(delegate { return !Screen().Contains("[DlgHelpHint]"); });
        Assert.True(DateTime.Now - shown > TimeSpan.FromSeconds(2.5), "closed after " + (DateTime.Now - shown));
    }

    // the experience that takes a role from the level to the next
    static int NeedExp(int level)
    {
        SPECIAL_ID_CONFIG ids = ServerHud.Config<SPECIAL_ID_CONFIG>(ServerItem.SPECIAL_ID_CONFIG_ID);
        return (int)ServerHud.Config<PLAYER_LEVELEXP_CONFIG>(ids.player_levelexp_conf_id).player_levels[level].need_exp;
    }

    // the analytics events go to the log service, which writes them to a file here: entering the
    // world is a play event of the map entered, with the account
    [Fact]
    public void EnteringTheWorldIsLoggedAsAnAnalyticsEvent()
    {
        string log = Path.Combine(Application.persistentDataPath, "growthy.log");
        Assert.False(File.Exists(log));
        EnterWorld("tester", "Hero");
        RunUntil(delegate { return File.Exists(log) && File.ReadAllText(log).Contains("PLAYEND\t"); });
        string line = Array.Find(File.ReadAllLines(log), delegate(string l) { return l.StartsWith("PLAYEND\t"); });
        Assert.Contains("\"L_TAG\":\"MAP_ENTER\"", line);
        Assert.Contains("\"L_MID\":\"tester\"", line);
    }

    // the game settings go to the server as they change (SetGameConfig) and come back from it on
    // the next entering (LoadGameConfig_Re)
    [Fact]
    public void TheGameSettingsAreKeptByTheServerAndReturnOnTheNextEntering()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        UEConfig config = UEGlobal.GetConfig();
        // nothing goes up before the server's copy has come (none yet: the settings held are kept);
        // the login pack's pop is the first to store its choice
        FieldInfo loading = typeof(UEConfig).GetField("mIsDefaultState", BindingFlags.NonPublic | BindingFlags.Instance);
        RunUntil(delegate { return !(bool)loading.GetValue(config); });
        RunUntil(delegate { return UEGlobal.GetWelfareMan().IsPoppedWelPackThisLogin && role.GameConfig != null; });
        GNET.Common.Octets popped = role.GameConfig;
        bool follow = config.GameSet.joyStickFollow;
        OpenSettings(2);
        WaitFor("[DlgPushSetting]");
        Do("press DlgPushSetting/BtnJoyStickFollow");
        Do("release DlgPushSetting/BtnJoyStickFollow");
        RunUntil(delegate { return role.GameConfig != popped; });

        // back at the role list a fresh client would hold the defaults again
        UEC2SDlv.ReLogin(true);
        WaitFor("[DlgSelectRole]");
        config.GameSet.joyStickFollow = follow;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        RunUntil(delegate { return config.GameSet.joyStickFollow != follow; });
    }

    // the login screen shows the notice service's login banners, which the notice stand-in reads
    // from its plain notice file (stubs/Plugins/Notices/login.txt)
    [Fact]
    public void TheLoginScreenShowsTheLoginNotice()
    {
        WaitFor("DlgLogin/_mainLogin/NoticeTxt  label \"Welcome! The server stands on this machine.\nNo maintenance is planned.\"");
    }
}
