using System;
using GNET;
using Xunit;

// The HUD and the character: each feature reached from DlgMain as a person reaches it, against the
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
        mServer.Settings.Level = level;
    }

    [Fact]
    public void TheExpBarOpensTheExpHelpAndTheExpExchange()
    {
        EnterWorld("tester", "Hero");
        WaitFor("DlgExpProgress/Explabel_Main  label \"0.0%\"");
        Do("click DlgExpProgress/ExpHelpBtn");
        WaitFor("[DlgExpHelp]");
        Do("click DlgExpProgress/ExChangeBtn");
        WaitFor("[DlgExchange]");
    }

    [Fact]
    public void ExpFromTheServerRaisesLevelsByTheLevelRecords()
    {
        NewRoleLevel(1);
        EnterWorld("tester", "Hero");
        ServerLink link = LinkOf(ServerRole("tester"));
        // a task's award: 348 to reach level 2, then 722 to reach level 3
        ServerHud.GiveExp(mServer, link, 1100, (byte)Exp_Reason.TASK, 0, 0, 0);
        WaitFor("DlgLevelUp/LevelLabel  label \"3\"");
        WaitFor("DlgExpProgress/Explabel_Main  label \"2.4%\"");
        Assert.Equal(30, ServerRole("tester").Exp);
    }

    [Fact]
    public void ALevelUpShowsTheFeaturesItOpensAndThoseOfTheNextLevel()
    {
        EnterWorld("tester", "Hero");
        PLAYER_LEVELEXP_CONFIG levels = ServerHud.Config<PLAYER_LEVELEXP_CONFIG>(ServerHud.Config<SPECIAL_ID_CONFIG>(57).player_levelexp_conf_id);
        ServerHud.GiveExp(mServer, LinkOf(ServerRole("tester")), (int)levels.player_levels[10].need_exp, (byte)Exp_Reason.TASK, 0, 0, 0);
        // level 11 opens the welfare gifts; the exchange waits for level 12 and is only shown
        string screen = WaitFor("DlgLevelUnlock/_attributeLabel  label \"HP +40, defence +2, attack +6\"");
        Assert.Contains("DlgLevelUnlock/_currentGridView/_uiGridBase/0/_icon  sprite unlock_welfare", screen);
        Assert.Contains("DlgLevelUnlock/_nextGridView/_uiGridBase/0/_icon  sprite unlock_exchange", screen);
        Do("click DlgLevelUnlock/_nextGridView/_uiGridBase/0");
        RunFrames(10);
        Assert.DoesNotContain("[DlgExchange", Screen());
        Do("click DlgLevelUnlock/_currentGridView/_uiGridBase/0");
        WaitFor("[DlgWelfare]");
    }

    [Fact]
    public void AQuickPromptOffersADoneAdventureTaskAndDropsOneClaimedMeanwhile()
    {
        // the new role's adventure tasks of levels 1 and 2 (39011, 39013) are done
        EnterWorld("tester", "Hero");
        string screen = WaitFor("DlgQuickAction/TitleLabel  label \"An adventure level is ready\"");
        Assert.Contains("DlgQuickAction/Actions/Adventure/obj/WhiteStar  sprite", screen);
        Assert.DoesNotContain("GoldStar", screen);

        // level 2's task is claimed elsewhere: its prompt, next in the queue, goes unseen
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, 39013);
        RunUntil(delegate { return UEGlobal.GetHostTaskMan().GetActiveTaskByID(39013) == null; });
        Do("click DlgQuickAction/PutOnBtn");
        WaitFor("[DlgAdventureLevel]");
        RunFrames(20);
        Assert.DoesNotContain("[DlgQuickAction]", Screen());
    }

    [Fact]
    public void ADeadHostRevivesPaidWithAnItemOrCashOrFreeAfterTheWait()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        ServerLink link = LinkOf(role);
        role.AddItem(37001, 1);
        ServerItem.SendChanged(mServer, link);

        // the first death: the paid revive takes the charm the bag holds, and gives the HP it shows
        ServerHud.Kill(mServer, link, 0);
        string screen = WaitFor("DlgRevive/DiamondLabel  label \"1\"");
        Assert.Contains("DlgRevive/FreeBtn  button (disabled)", screen);
        Assert.Contains("DlgRevive/HpLabel2  label \"300(50%)\"", screen);
        Do("click DlgRevive/PayBtn");
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsDead() && UEGlobal.GetHostPlayer().CurHP == 300; });
        Assert.Equal(0, role.CountItem(37001));
        Assert.Equal(300, role.BindCash);
        // the fight power advice, each part against the level's helper row: nothing is worn
        screen = WaitFor("DlgFightPower/ReasonLabel  label \"You fell. What to raise first:\"");
        Assert.Contains("Equipment 0%", screen);
        Do("click DlgFightPower/CloseButton");

        // the second: no charm left, so 20 bound cash
        ServerHud.Kill(mServer, link, 0);
        WaitFor("DlgRevive/DiamondLabel  label \"20\"");
        Do("click DlgRevive/PayBtn");
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsDead(); });
        Assert.Equal(280, role.BindCash);

        // the third: a free revive before the wait is refused; after it, the free revive's HP
        ServerHud.Kill(mServer, link, 0);
        WaitFor("DlgRevive/HpLabel1  label \"180(30%)\"");
        UEC2SCmd.UEGSC2SRessurect(1);
        RunFrames(20);
        Assert.True(UEGlobal.GetHostPlayer().IsDead());
        role.DeadTime -= 15;
        UEC2SCmd.UEGSC2SRessurect(1);
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsDead() && UEGlobal.GetHostPlayer().CurHP == 180; });
        Assert.False(role.Dead);
    }

    [Fact]
    public void AnNpcsTalkOpensTheFullScreenDialogueUntilItsEnd()
    {
        EnterWorld("tester", "Hero");
        ServerLink link = LinkOf(ServerRole("tester"));
        long npc = UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT | 7;
        // a talk the records lack opens nothing
        ServerHud.NpcTalk(mServer, link, npc, 99);
        RunFrames(20);
        Assert.DoesNotContain("[DlgFSDialog]", Screen());

        ServerHud.NpcTalk(mServer, link, npc, 1);
        string screen = WaitFor("DlgFSDialog/content  label \"Welcome, traveller. The town gate is to the north.\"");
        Assert.Contains("DlgFSDialog/LeftTalker/talkerNameLeft  label \"Guide\"", screen);
        // a click on the text moves to the next step; on the last step it ends the talk
        Do("click DlgFSDialog/content");
        screen = WaitFor("DlgFSDialog/content  label \"Show your pass at the gate.\"");
        Assert.Contains("DlgFSDialog/RightTalker/talkerNameRight  label \"Guard\"", screen);
        Assert.DoesNotContain("DlgFSDialog/LeftTalker", screen);
        Do("click DlgFSDialog/content");
        RunFrames(10);
        Assert.DoesNotContain("[DlgFSDialog]", Screen());

        // the end button ends it at its first step
        ServerHud.NpcTalk(mServer, link, npc, 1);
        WaitFor("DlgFSDialog/content  label \"Welcome, traveller. The town gate is to the north.\"");
        Do("click DlgFSDialog/_endTalkBtn");
        RunFrames(10);
        Assert.DoesNotContain("[DlgFSDialog]", Screen());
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
    public void TheStatsAndFightPowerFollowTheLevelRecordsAndTheWornEquipment()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/HostPlayer/_prof");
        // profession 1 from level 1: 30 attack, 10 defence, power 100, and 6, 2 and 20 more a level
        string screen = WaitFor("DlgHostInfo/_dmgLabel  label \"84\"");
        Assert.Contains("DlgHostInfo/_defLabel  label \"28\"", screen);
        Assert.Contains("DlgHostInfo/_powerLabel  label \"280\"", screen);
        Do("click DlgHostMain/_closeBtn");

        // the Bronze Sword: 30 attack and 50 power more
        Do("click DlgMain/BagBtn");
        WaitFor("[DlgInventory]");
        Do("click DlgInventory/_girdView/_uiGridBase/0");
        Do("click DlgInventory/_useBtn");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().FightPower == 330; });
        Assert.Equal(114, UEGlobal.GetHostPlayer().ExtProp.dmgHigh);

        // a level up shows the gains
        ServerHud.GiveExp(mServer, LinkOf(ServerRole("tester")), 100000, (byte)Exp_Reason.TASK, 0, 0, 0);
        WaitFor("[DlgTipProp]");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().FightPower == 330 + 20 * (ServerRole("tester").Level - 10); });
        Assert.Equal(114 + 6 * (ServerRole("tester").Level - 10), UEGlobal.GetHostPlayer().ExtProp.dmgHigh);
    }

    [Fact]
    public void ThePkValueIsClearedForCashAndARenameTakesAFreeNameOnly()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/HostPlayer/_prof");
        Do("click DlgHostInfo/PKValueReduceBtn");
        Assert.Contains("Clear 3 PK points for 30 diamonds?", WaitFor("[DlgMsgBox]"));
        // the server keeps less cash than the client shows: refused, the value stays
        ServerRole role = ServerRole("tester");
        role.Cash = 20;
        Do("click DlgMsgBox/_btnYes");
        RunFrames(20);
        Assert.Contains("DlgHostInfo/PKValueLabel  label \"3\"", Screen());

        role.Cash = 500;
        Do("click DlgHostInfo/PKValueReduceBtn");
        Do("click DlgMsgBox/_btnYes");
        WaitFor("DlgHostInfo/PKValueLabel  label \"0\"");
        Assert.Equal(470, role.Cash);

        // a taken name is refused; a free one costs the rename cash
        Do("click DlgHostInfo/ChangeNameBtn");
        Do("type DlgChangeName/NameInput hero");
        Do("click DlgChangeName/SureBtn");
        Do("click DlgHostInfo/ChangeNameBtn");
        Do("type DlgChangeName/NameInput Hero2");
        Do("click DlgChangeName/SureBtn");
        RunUntil(delegate { return role.Name == "Hero2"; });
        Assert.Equal(370, role.Cash);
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

    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    // another account's role enters the host's instance, as another client would
    long AnotherRoleInTheWorld()
    {
        GameServerTests.TestLink other = mOther;
        other.SignIn(mServer, "other", "pw");
        long id = other.CreateRole("Other", 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = id;
        other.Send(select);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });
        return id;
    }

    [Fact]
    public void TabSelectsAnAttackablePlayerOnlyAndItsFrameShows()
    {
        NewRoleLevel(30);
        mServer.Settings.Npcs.Clear();		// no monsters to tab to
        EnterWorld("tester", "Hero");
        long id = AnotherRoleInTheWorld();

        // in peace mode the other player is not attackable: nothing is selected
        Do("key Tab");
        RunFrames(10);
        Assert.Equal(0, UEGlobal.GetHostPlayer().GetSelTarget());

        Do("click DlgMain/HostPlayer/_prof");
        Do("click DlgHostInfo/_peaceChangeBtn");
        WaitFor("DlgMain/HostPlayer/_pvpModel  label \"Kill\"");
        Do("click DlgMain/_tabButton");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().GetSelTarget() == id; });
        string screen = WaitFor("DlgTargetMain/NormalTarget/_lv  label \"Lv.30\"");
        Assert.Contains("DlgTargetMain/NormalTarget/Icon  sprite prof_icon_2", screen);
        // its HP came with it into sight
        Assert.Contains("DlgTargetMain/NormalTarget/_hpBar/_hpLabel  label \"600/600\"", screen);
    }

    [Fact]
    public void InKillModeStrikesLowerAnotherPlayersHpUntilItFallsByTheStriker()
    {
        NewRoleLevel(30);
        mServer.Settings.Npcs.Clear();
        EnterWorld("tester", "Hero");
        long id = AnotherRoleInTheWorld();
        ServerRole them = ServerRole("other");
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // in peace mode the server refuses a strike at a player of no PK level
        UEGSC2SCastSkill cast = new UEGSC2SCastSkill();
        cast.skill_id = 31001;
        cast.target = id;
        UEGlobal.GetSession().SendGameData(cast);
        RunFrames(10);
        Assert.Equal(600, them.Hp);

        Do("click DlgMain/HostPlayer/_prof");
        Do("click DlgHostInfo/_peaceChangeBtn");
        WaitFor("DlgMain/HostPlayer/_pvpModel  label \"Kill\"");
        Do("click DlgMain/_tabButton");
        RunUntil(delegate { return host.GetSelTarget() == id; });
        Do("click DlgMain/MainSkill/Skill0");
        WaitFor("DlgTargetMain/NormalTarget/_hpBar/_hpLabel  label \"480/600\"");

        // nor one at a player below level 30
        them.Level = 29;
        UEGlobal.GetSession().SendGameData(cast);
        RunFrames(10);
        Assert.Equal(480, them.Hp);
        them.Level = 30;
        for (int i = 0; i < 10 && !them.Dead; i++)
        {
            Do("click DlgMain/MainSkill/Skill0");
            RunFrames(20);
        }
        Assert.True(them.Dead);
        Assert.Equal(host.CID, them.Enemies[0].roleid);
    }

    [Fact]
    public void TheTargetMenuObservesAPlayerInSightAndComparesTheStats()
    {
        NewRoleLevel(30);
        EnterWorld("tester", "Hero");
        long id = AnotherRoleInTheWorld();
        ServerRole("other").Prof = 1;		// a profession whose level props give it attack
        // a tap on the player selects it
        Assert.True(UEGlobal.GetHostPlayer().UCSelectTarget(id));
        WaitFor("DlgTargetMain/NormalTarget/_operateBtn");
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        WaitFor("[DlgTargetMenu]");
        Do("click DlgTargetMenu/_observeBtn");
        string screen = WaitFor("[DlgObservePlayerProp]");
        Assert.Contains("DlgObserveMain/LevelLabel  label \"30\"", screen);
        Assert.Contains("DlgObservePlayerProp/_gridView/_uiGrid/0/Value1  label \"600\"", screen);
        Assert.Contains("DlgObservePlayerProp/_gridView/_uiGrid/1/Value1  label \"156-234\"", screen);

        // a player out of sight is answered as gone: nothing opens
        UEGlobal.GetUIMan().CloseDialog<DlgObserveMain>();
        UEObserveMan.Get().ObservePlayerId = 12345;
        UEC2SCmd.CmdPlayerEquipDetail(12345);
        RunFrames(20);
        Assert.DoesNotContain("[DlgObserveMain]", Screen());
    }

    // the other client sends a game command
    void OtherSends(UEGSCmd command)
    {
        LineData data = new LineData();
        data.command_data = command.Marshal();
        mOther.Send(data);
    }

    // the host asks to carry the selected player; the other client answers
    void CarryInviteAnswered(long id, int param)
    {
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        Do("click DlgTargetMenu/_hugBtn");
        RunUntil(delegate { return ServerRole("other").BindInviter == UEGlobal.GetHostPlayerID(); });
        UEGSC2SBindPlayerInviteReply reply = new UEGSC2SBindPlayerInviteReply();
        reply.inviter = UEGlobal.GetHostPlayerID();
        reply.param = param;
        OtherSends(reply);
    }

    [Fact]
    public void TheHostCarriesAPlayerWhoAgreesAndReleasesItFromTheMainHud()
    {
        NewRoleLevel(30);
        EnterWorld("tester", "Hero");
        long id = AnotherRoleInTheWorld();
        Assert.True(UEGlobal.GetHostPlayer().UCSelectTarget(id));
        WaitFor("DlgTargetMain/NormalTarget/_operateBtn");

        CarryInviteAnswered(id, 1);
        WaitFor("refused");
        Assert.Equal(0, ServerRole("tester").BindBuddy);

        CarryInviteAnswered(id, 0);
        RunUntil(delegate { return ServerRole("tester").BindBuddy == id; });
        WaitFor("DlgMain/ReleaseHug  button");
        Do("click DlgMain/ReleaseHug");
        WaitFor("[DlgMsgBox]");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().BindMode == UEPlayerDef.BIND_MODE.BIND_NONE; });
        Assert.Equal(0, ServerRole("other").BindBuddy);
    }

    // lists whose cells the views lay out: the chat's channel tabs show their names, and the host
    // window's adventure stars a sprite a level (gray while none is done)
    [Fact]
    public void TheChatTabsAndTheAdventureStarsShowTheirEntries()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/FriendBtn");
        WaitFor("DlgChatMain/ChannelTab/_uiGridBase/2/_name  label \"Guild\"");
        Do("click DlgChatMain/CloseButton");
        Do("click DlgMain/HostPlayer/_prof");
        WaitFor("DlgHostInfo/_adventureStarGrid/_uiGridBase/0  sprite Common_Star_Gray");
    }
}
