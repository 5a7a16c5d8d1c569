using Xunit;

// Progression, reached as a person reaches it: the main menu's adventure window and its tabs, answered
// by the game server stand-in from the role's tasks (settings.xml's Task) and the task table.
public class ProgTests : ClientTest
{
    const uint FIRST_STEPS = 39001;     // done: 10 points and 500 exp wait
    const uint SEASONED = 39002;        // done: 20 points
    const uint COLLECTOR = 39003;       // 2 of 5

    [Fact]
    public void AchievementsAreClaimedOnceWhenDoneAndRefusedBeforeThen()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_adventureButton");
        WaitFor("[DlgAdventureMain]");
        Do("click DlgAdventureMain/_gridViewTab/_uiGridBase/1");
        WaitFor("label \"First Steps\"");
        Assert.Contains("_uiGridBase/0/_progressLabel  label \"0/3\"", Screen());

        Do("click DlgAdventureAchieve/ContentView/_uiGridBase/0/_getAwardBtn");
        WaitFor("_uiGridBase/0/_progressLabel  label \"1/3\"");
        Do("click DlgAdventureAchieve/ContentView/_uiGridBase/1/_getAwardBtn");
        WaitFor("_uiGridBase/0/_progressLabel  label \"2/3\"");
        ServerRole role = ServerRole("tester");
        Assert.Equal(30, role.AchievementPoint);
        Assert.Equal(1, role.TaskFinishCounts[SEASONED]);
        Assert.DoesNotContain("ContentView/_uiGridBase/0/_getAwardBtn", Screen());
        Assert.True(UEGlobal.GetHostTaskMan().IsTaskComplete(FIRST_STEPS));

        // a claimed one and one not done are refused: the tasks come back as they were
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, FIRST_STEPS);
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, COLLECTOR);
        RunFrames(20);
        Assert.Equal(30, role.AchievementPoint);
        Assert.Equal(1, role.TaskFinishCounts[FIRST_STEPS]);
        Assert.False(role.TaskFinishCounts.ContainsKey(COLLECTOR));
        Assert.Equal(2, UEGlobal.GetHostTaskMan().GetActiveTaskByID(COLLECTOR).progress);
        Assert.Equal(30, UEGlobal.GetHostPlayer().Achievement);
    }

    [Fact]
    public void ClaimingAnAdventureLevelsTaskRaisesTheAdventureLevelToIt()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_adventureButton");
        WaitFor("label \"Adventure Lv2 (claim)\"");
        Do("click DlgAdventureLevel/LevelView/_uiGridBase/1");
        Do("click DlgAdventureLevel/GetAwardBtn");
        WaitFor("label \"Adventure Lv2 (done)\"");
        Assert.Equal(2, UEGlobal.GetHostAdventureLv());
        Do("click DlgAdventureLevel/LevelView/_uiGridBase/0");
        Do("click DlgAdventureLevel/GetAwardBtn");
        WaitFor("label \"Adventure Lv1 (done)\"");
        Assert.Equal(2, ServerRole("tester").AdventureLevel);

        // the gold star of level 1 is one of three: no award button, and the server refuses it
        Do("click DlgAdventureLevel/RankTab/_uiGridBase/1");
        WaitFor("label \"Adventure Lv1 (in progress)\"");
        Assert.DoesNotContain("DlgAdventureLevel/GetAwardBtn", Screen());
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, 39012);
        RunFrames(20);
        Assert.False(ServerRole("tester").TaskFinishCounts.ContainsKey(39012));
    }

    [Fact]
    public void DoneDailyTasksAreClaimedAndOneStillOpenIsRefused()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_dailyTaskButton");
        // the daily and weekly tabs' badges: done tasks wait
        WaitFor("DlgTaskMain/_gridViewTab/_uiGridBase/1/YellowPoint");
        Do("click DlgTaskMain/_gridViewTab/_uiGridBase/1");
        WaitFor("label \"Morning Patrol\"");

        Do("click DlgDailyTask/_dailyTaskScollView/_uiGridBase/0/_getAwardBtn");
        WaitFor("_progressLabel  label \"(1/3)\"");
        Assert.Contains("_uiGridBase/0/_name  label \"Herb Run\"", Screen());
        Do("click DlgDailyTask/_dailyTaskScollView/_uiGridBase/0/_getAwardBtn");
        WaitFor("_progressLabel  label \"(2/3)\"");
        ServerRole role = ServerRole("tester");
        Assert.Equal(1, role.TaskFinishCounts[39032]);
        Assert.Equal(500, role.Exp);
        WaitFor("DlgTaskMain/_gridViewTab/_uiGridBase/2/YellowPoint");
        RunFrames(60);
        Assert.DoesNotContain("DlgTaskMain/_gridViewTab/_uiGridBase/1/YellowPoint", Screen());

        // the wolf hunt is 1 of 3: it can only be gone to, and the server refuses its claim
        Assert.DoesNotContain("_uiGridBase/0/_getAwardBtn", Screen());
        Assert.Contains("_uiGridBase/0/_moreInfoBtn", Screen());
        UEC2SCmd.UEGSC2STaskNotify((int)UETaskMan.TASK_NOTIFY_TYPE.COMPLETE_TASK_ACT, 39033);
        RunFrames(20);
        Assert.False(role.TaskFinishCounts.ContainsKey(39033));
        Assert.Equal(500, role.Exp);
    }

    [Fact]
    public void BountiesAreClaimedSweptWithSealsAndTheBoardRefreshedWithAScroll()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_activeButton");
        WaitFor("label \"Bounty Board\"");
        Do("click DlgActivity/ActivityView/_uiGridBase/2");
        WaitFor("[DlgBountyTask]");
        ServerRole role = ServerRole("tester");

        // the first is done: its award; the second is swept for the 2 seals a role below VIP 3 pays
        Do("click DlgBountyTask/_scrollView/_uiGridBase/0/_getRewardBtn");
        WaitFor("label \"Bounties done: 1\"");
        Do("click DlgBountyTask/_scrollView/_uiGridBase/1/WipeoutItemBtn");
        Do("click DlgMsgBox/_btnYes");
        WaitFor("label \"Bounties done: 2\"");
        Assert.Equal(0, role.CountItem(39502));
        Assert.Equal(1, role.TaskFinishCounts[39022]);

        // no seals left and no VIP: the third can't be swept, and the server refuses it
        Assert.DoesNotContain("_uiGridBase/2/WipeoutItemBtn", Screen());
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Wipeout, 39023);

        // the refresh takes the scroll and gives the open bounty a new roll
        Do("click DlgBountyTask/_refreshBtn");
        RunUntil(delegate { return role.CountItem(39501) == 0; });
        Assert.False(role.TaskFinishCounts.ContainsKey(39023));
        Assert.True(role.Tasks.ContainsKey(39023));
        Assert.Equal(mServer.Settings.BindCash, role.BindCash);
    }

    [Fact]
    public void WeeklyTasksAreClaimedAndFinishedAtOnceForTheLedgersTheRecordNames()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_dailyTaskButton");
        WaitFor("[DlgTaskMain]");
        Do("click DlgTaskMain/_gridViewTab/_uiGridBase/2");
        WaitFor("label \"City Guard\"");
        Do("click DlgWeeklyTask/_dailyTaskScollView/_uiGridBase/0/_getAwardBtn");
        WaitFor("_progressLabel  label \"(1/3)\"");

        // the supply line (2 of 5) finishes at once for 2 ledgers; the elite hunt's 3 are short
        // (the sweep button asks for the home's livability, which the HOME part keeps)
        ServerRole role = ServerRole("tester");
        UEC2SCmd.WipeoutWeekTask(39042);
        WaitFor("_progressLabel  label \"(2/3)\"");
        Assert.Equal(0, role.CountItem(39503));
        Assert.Equal(1, UEGlobal.GetHostTaskMan().WipeoutWeekTaskTime);
        UEC2SCmd.WipeoutWeekTask(39043);
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.GetReward, 39043);
        RunUntil(delegate { return UEGlobal.GetHostTaskMan().GetActiveTaskByID(39043) != null && role.TaskFinishCounts.Count == 2; });
        Assert.Equal(1, role.WipeoutWeekTaskTime);
        Assert.Equal(1300, role.Exp);
    }

    [Fact]
    public void AGuideTaskIsTakenOnceAndItsAwardClaimed()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_dailyTaskButton");
        WaitFor("[DlgTaskMain]");
        Do("click DlgTaskMain/_gridViewTab/_uiGridBase/0");
        // it opens on the first task, whose award waits: only its claim button shows
        string screen = WaitFor("DlgFeederTask/DescLabel  label \"Speak to the quartermaster.\"");
        Assert.Contains("DlgFeederTask/GetAwardBtn  button", screen);
        Assert.DoesNotContain("DlgFeederTask/AcceptBtn", screen);
        Assert.DoesNotContain("DlgFeederTask/GoBtn", screen);
        Do("click DlgFeederTask/TaskView/_uiGridBase/1");
        WaitFor("label \"Collect your welcome gift in the welfare hall.\"");
        Assert.DoesNotContain("DlgFeederTask/GoBtn", Screen());
        Do("click DlgFeederTask/AcceptBtn");
        RunUntil(delegate { return UEGlobal.GetHostTaskMan().GetActiveTaskByID(39052) != null; });
        ServerRole role = ServerRole("tester");
        Assert.Equal(0, role.Tasks[39052].Progress);
        // the task taken, its go button opens the screen its help names (link 0)
        Do("click DlgFeederTask/GoBtn");
        WaitFor("[DlgWelfare]");
        WaitFor("DlgMain/Task/TaskNameLabel  label \"Second Errand\"");

        Do("click DlgFeederTask/TaskView/_uiGridBase/0");
        Do("click DlgFeederTask/GetAwardBtn");
        RunUntil(delegate { return UEGlobal.GetHostTaskMan().IsTaskComplete(39051); });

        // finished as often as it can be: taking it again is refused
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, 39051);
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, 39052);
        RunFrames(20);
        Assert.False(role.Tasks.ContainsKey(39051));
        Assert.Equal(1, role.TaskFinishCounts[39051]);
    }

    [Fact]
    public void ARoleOfTheNextStagesLevelMovesTheServerOnWithNews()
    {
        // stage II (ServerProgressConfig) wants its top role at level 20 on average
        mServer.Settings.Level = 20;
        CreateRole("tester", "Hero");
        // the news shows as the host enters, for a while
        Do("click DlgSelectRole/_enterGame");
        WaitFor("label \"Stage II: the roads open\"");
        Assert.Equal(1, UEGlobal.GetHostPlayer().ServerStage);
        Assert.Equal(1.2f, UEGlobal.GetHostPlayer().ServerExpRatio);

        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonRanks");
        WaitFor("[DlgRanksMain]");
        Do("click DlgRanksMain/TabView/_uiGridBase/1");
        string screen = WaitFor("DlgServerLevel/Stages/Stage1/Root/CurStageRoot/CurMark  sprite");
        Assert.DoesNotContain("DlgServerLevel/Stages/Stage0", screen);
        Do("click DlgServerLevel/PreBtn");
        screen = WaitFor("DlgServerLevel/Stages/Stage0/Root/NoCurStageRoot/OtherMark  sprite");
        Assert.Contains("DlgServerLevel/PreBtn  button (disabled)", screen);
        Do("click DlgServerLevel/NextBtn");
        Do("click DlgServerLevel/NextBtn");
        // the third stage is the last of the record's: no next one
        screen = WaitFor("DlgServerLevel/Stages/Stage2/Root/NoCurStageRoot/OtherMark  sprite");
        Assert.Contains("DlgServerLevel/NextBtn  button (disabled)", screen);
        Assert.DoesNotContain("DlgServerLevel/Stages/Stage1/Root", screen);
    }

    [Fact]
    public void AVipLevelsTitleIsAddedOnEnteringAndOnlyThatOneIsWorn()
    {
        // charged 60 in all: VIP 1, whose record awards the Patron; the Grand Patron is VIP 2's
        mServer.Settings.CashAdd = 60;
        EnterWorld("tester", "Hero");
        // the new title's badge, until the title page is seen (the menu button's may show another's)
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonTitle/NewPoint");
        Do("click DlgMainMenu/ButtonTitle");
        WaitFor("label \"Grand Patron\"");
        RunFrames(60);
        Assert.DoesNotContain("ButtonTitle/NewPoint", Screen());
        Do("click DlgAdventureName/TitleView/_uiGridBase/3");
        Do("click DlgAdventureName/UseBtn");
        WaitFor("CurTitleLabel  label \"Patron\"");
        Assert.Equal(39064, ServerRole("tester").CurTitle);

        Do("click DlgAdventureName/TitleView/_uiGridBase/4");
        Do("click DlgAdventureName/UseBtn");
        WaitFor("Reach VIP 2 to earn it.");
        Assert.Equal(39064, ServerRole("tester").CurTitle);
        Assert.False(ServerRole("tester").Titles.ContainsKey(39065));
    }

    [Fact]
    public void AHeldTitleIsShownAndHiddenAndOneNotHeldIsRefused()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonTitle");
        WaitFor("label \"Dragonslayer\"");

        Do("click DlgAdventureName/TitleView/_uiGridBase/1");
        Do("click DlgAdventureName/UseBtn");
        WaitFor("CurTitleLabel  label \"Pathfinder\"");
        Do("click DlgAdventureName/TitleView/_uiGridBase/0");
        Do("click DlgAdventureName/UseBtn");
        WaitFor("CurTitleLabel  label \"Wanderer\"");
        Do("click DlgAdventureName/UseBtn");
        WaitFor("CurTitleLabel  label \"\"");
        Assert.Equal(0, ServerRole("tester").CurTitle);

        // the dragonslayer is not held: the page names how it is earned, and the server refuses it
        Do("click DlgAdventureName/TitleView/_uiGridBase/2");
        Do("click DlgAdventureName/UseBtn");
        WaitFor("Slay the dragon to earn it.");
        UEGSC2STitleSelect cmd = new UEGSC2STitleSelect();
        cmd.title = 39063;
        UEGlobal.GetSession().SendGameData(cmd);
        RunFrames(20);
        Assert.Equal(0, ServerRole("tester").CurTitle);
    }

    [Fact]
    public void AFashionWhoseEquipmentTheRoleCarriesIsUnlockedOnEntering()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonSkin");
        WaitFor("label \"Bronze Guard\"");
        Do("click DlgSkin/_scrollView/_uiGridBase/0");
        WaitFor("Detail/StateLabel  label \"Unlocked\"");

        // the steel guard also wants an Emerald II, which a new role lacks
        Do("click DlgSkin/_scrollView/_uiGridBase/1");
        WaitFor("Detail/StateLabel  label \"Hold every piece to unlock\"");
        Assert.Equal(new uint[] { 39071 }, ServerRole("tester").Skins.ToArray());
        Assert.False(UEGlobal.GetUserSkin().IsSkinUnlock(39072));

        // the last piece gained: the steel guard is unlocked at once
        ServerRole("tester").AddItem(30022, 1);
        ServerItem.SendChanged(mServer, LinkOf(ServerRole("tester")));
        RunUntil(delegate { return UEGlobal.GetUserSkin().IsSkinUnlock(39072); });
        Assert.Equal(new uint[] { 39071, 39072 }, ServerRole("tester").Skins.ToArray());
    }

    [Fact]
    public void AKilledMonsterCountsForItsTaskWhoseNoticeOpensItsPage()
    {
        EnterWorld("tester", "Hero");
        // the tasks done already when entering are not noticed
        RunFrames(20);
        Assert.DoesNotContain("[DlgTaskComplete]", Screen());

        // the wolf hunt has two of its three grey wolves; the host strikes the third down
        ServerRole role = ServerRole("tester");
        role.Tasks[39033].Progress = 2;
        mServer.SendGameData(LinkOf(role), ServerProg.TaskData(role));
        mServer.Settings.SkillDamage = 300;
        UENPC wolf = null;
        RunUntil(delegate { wolf = UEGlobal.GetNPC((UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | 1L); return wolf != null; });
        Assert.True(UEGlobal.GetHostTaskMan().IsTaskMonster(wolf.TID));
        Do("click DlgMain/_tabButton");
        RunUntil(delegate { return UEGlobal.GetHostPlayer().GetSelTarget() == wolf.NID; });
        WaitFor("DlgMain/MainSkill/Skill0  button\n");
        Do("click DlgMain/MainSkill/Skill0");
        string screen = WaitFor("_taskName  label \"Wolf Hunt\"");
        Assert.Contains("_typeDes  label \"Daily task done\"", screen);
        Assert.Equal(3, role.Tasks[39033].Progress);
        Assert.False(UEGlobal.GetHostTaskMan().IsTaskMonster(wolf.TID));
        // the elite hunt counts the wolf king only
        Assert.Equal(0, role.Tasks[39043].Progress);
        Do("click DlgTaskComplete/_gridView/_uiGridBase/0/_button");
        WaitFor("[DlgDailyTask]");
        WaitFor("[DlgTaskMain]");
    }

    [Fact]
    public void TheBadgesOnTheMenuPathShowWhileAnAchievementWaitsAndGoWhenItIsClaimed()
    {
        CreateRole("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.Tasks = new System.Collections.Generic.Dictionary<uint, ServerProg.Task>();
        ServerProg.Task task = new ServerProg.Task();
        task.Id = FIRST_STEPS;
        task.Progress = 1;
        role.Tasks[task.Id] = task;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("DlgMain/_openMainButtons/");

        // the menu button's badge (the red of another part's may stand over the yellow), then the adventure's
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/_adventureButton/YellowPoint");
        Assert.DoesNotContain("DlgMainMenu/_dailyTaskButton/YellowPoint", Screen());
        Do("click DlgMainMenu/_adventureButton");
        WaitFor("DlgAdventureMain/_gridViewTab/_uiGridBase/1/YellowPoint");
        Do("click DlgAdventureMain/_gridViewTab/_uiGridBase/1");
        Do("click DlgAdventureAchieve/ContentView/_uiGridBase/0/_getAwardBtn");
        RunUntil(delegate { return role.AchievementPoint == 10; });
        Do("click DlgAdventureMain/CloseButton");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/_adventureButton  button");
        RunFrames(60);
        Assert.DoesNotContain("DlgMainMenu/_adventureButton/YellowPoint", Screen());
        Assert.Equal(10, role.AchievementPoint);
    }

    [Fact]
    public void TheWelfareSkillAndMinionBadgesFollowTheStoredState()
    {
        // VIP 1, its gift not bought yet
        CreateRole("tester", "Hero");
        ServerRole("tester").VipLevel = 1;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        Do("click DlgMain/_openMainButtons");
        // today's sign-in is open, a skill rune can be raised with the role's money, a servant's shape or slot waits
        WaitFor("DlgMainMenu/_welfareButton/YellowPoint");
        WaitFor("DlgMainMenu/_skillButton/RedPoint");
        WaitFor("DlgMainMenu/_minionButton/RedPoint");

        // without the money no rune can be raised: the skill badge goes, and comes back with it
        ServerRole role = ServerRole("tester");
        long money = role.Money;
        role.Money = 0;
        ServerItem.SendChanged(mServer, LinkOf(role));
        WaitFor("DlgMainMenu/_skillButton  button");
        RunFrames(60);
        Assert.DoesNotContain("DlgMainMenu/_skillButton/RedPoint", Screen());
        role.Money = money;
        ServerItem.SendChanged(mServer, LinkOf(role));
        WaitFor("DlgMainMenu/_skillButton/RedPoint");

        // in the windows, on the tabs that lead on: the welfare's, the VIP gift's, the active skills' (gone without the money), the servants' and the wings'
        Do("click DlgMainMenu/_welfareButton");
        WaitFor("DlgChargeMain/_gridViewTab/_uiGridBase/3/YellowPoint");
        WaitFor("DlgChargeMain/_gridViewTab/_uiGridBase/1/YellowPoint");
        WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/0/YellowPoint");
        Do("click DlgChargeMain/_gridViewTab/_uiGridBase/1");
        WaitFor("DlgChargeVIP/ScrollView/_uiGridBase/0/YellowPoint");
        Do("click DlgChargeMain/CloseButton");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_skillButton");
        WaitFor("DlgSkillMain/_gridViewTab/_uiGridBase/0/RedPoint");
        role.Money = 0;
        ServerItem.SendChanged(mServer, LinkOf(role));
        RunFrames(60);
        Assert.DoesNotContain("DlgSkillMain/_gridViewTab/_uiGridBase/0/RedPoint", Screen());
        Do("click DlgSkillMain/CloseButton");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        WaitFor("DlgMinionMain/_gridViewTab/_uiGridBase/0/RedPoint");
        WaitFor("DlgMinionMain/_gridViewTab/_uiGridBase/2/YellowPoint");
    }

    // a welfare activity newly open (what UEWelfareMan's check of the activities' new marks sets) shows
    // the welfare button's new badge, above today's sign-in, until it is seen
    [Fact]
    public void ANewWelfareActivityShowsOnTheWelfareButton()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/_welfareButton/YellowPoint");
        UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Welfare, true);
        WaitFor("DlgMainMenu/_welfareButton/NewPoint");
        Assert.DoesNotContain("DlgMainMenu/_welfareButton/YellowPoint", Screen());
        UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Welfare, false);
        WaitFor("DlgMainMenu/_welfareButton/YellowPoint");
        Assert.DoesNotContain("DlgMainMenu/_welfareButton/NewPoint", Screen());
    }

    [Fact]
    public void TheSkinAndRanksBadgesFollowTheHeldItemsAndTheServerStage()
    {
        // Ember Cloak (SKIN_CONFIG 39073) unlocks with 5 Ember Threads; stage II wants its top role at level 20
        mServer.Settings.Level = 20;
        mServer.Settings.BagItems.Add(new int[] { 39504, 5 });
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonSkin/YellowPoint");
        WaitFor("DlgMainMenu/ButtonRanks/NewPoint");
        Do("click DlgMainMenu/ButtonSkin");
        WaitFor("DlgSkinMain/_gridViewTab/_uiGridBase/0/YellowPoint");
        WaitFor("DlgSkin/_scrollView/_uiGridBase/2/YellowPoint");
        Assert.DoesNotContain("_uiGridBase/1/YellowPoint", Screen());

        // a thread fewer: nothing to unlock
        ServerRole role = ServerRole("tester");
        role.TakeItem(39504, 1);
        ServerItem.SendChanged(mServer, LinkOf(role));
        Do("click DlgSkinMain/CloseButton");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonRanks/NewPoint");
        RunFrames(60);
        Assert.DoesNotContain("DlgMainMenu/ButtonSkin/YellowPoint", Screen());

        // the server level tab seen, the news goes
        Do("click DlgMainMenu/ButtonRanks");
        WaitFor("DlgRanksMain/TabView/_uiGridBase/1/NewPoint");
        Do("click DlgRanksMain/TabView/_uiGridBase/1");
        WaitFor("[DlgServerLevel]");
        Do("click DlgRanksMain/CloseButton");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonRanks  button");
        RunFrames(60);
        Assert.DoesNotContain("DlgMainMenu/ButtonRanks/NewPoint", Screen());
    }

    [Fact]
    public void TheExchangeAndPvpBadgesShowNewRandomGoodsAndAnOpenArena()
    {
        // entering rolls the random shop's goods for the time slot; the 3v3 arena (ARENA_CONFIG 5470) is open all day
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonExchange/RedPoint");
        WaitFor("DlgMainMenu/ButtonPVP/TimeLimitPoint");
        // the random shops seen, their news goes
        Do("click DlgMainMenu/ButtonExchange");
        Do("click DlgExchangeMain/_gridViewTab/_uiGridBase/1");
        WaitFor("[DlgExchangeRandom]");
        Do("click DlgExchangeMain/CloseButton");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonPVP/TimeLimitPoint");
        RunFrames(60);
        Assert.DoesNotContain("DlgMainMenu/ButtonExchange/RedPoint", Screen());
        // the PvP window's competitive tab and the 3v3 arena's row
        Do("click DlgMainMenu/ButtonPVP");
        WaitFor("DlgArenaMain/_gridViewTab/_uiGridBase/0/TimeLimitPoint");
        string screen = WaitFor("DlgArenaChoice/ActivityView/_uiGridBase/6/TimeLimitPoint");
        Assert.Contains("DlgArenaChoice/ActivityView/_uiGridBase/6/ActivityName  label \"3v3 Arena\"", screen);
    }

    // a role on a second account that has never entered
    ServerRole OtherRole(string name)
    {
        GameServerTests.TestLink other = new GameServerTests.TestLink();
        other.SignIn(mServer, "other", "pw");
        other.CreateRole(name, 1, 2);
        other.Close();
        return ServerRole("other");
    }

    // the main menu's rankings window, on its first ranking
    void OpenRanks()
    {
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/ButtonRanks");
        WaitFor("[DlgRankPlayerFightPoint]");
    }

    [Fact]
    public void TheRankingsOrderTheStoredRolesByLevelAndByFightPower()
    {
        // a stronger role on another account that has never entered: level 30, no fight power yet
        OtherRole("Veteran");
        ServerRole("other").Level = 30;
        EnterWorld("tester", "Hero");
        OpenRanks();
        // the fight power ranking opens first: the host's power (SELF_POWER) above none
        WaitFor("DlgRankPlayerFightPoint/ScrollView/_uiGridBase/1/_name  label \"Veteran\"");
        Assert.Contains("DlgRankPlayerFightPoint/ScrollView/_uiGridBase/0/_name  label \"Hero\"", Screen());
        Assert.True(ServerRole("tester").FightPower > 0);

        Do("click DlgRanksList/_rankScrollView/_uiGridBase/1");
        string screen = WaitFor("DlgRankPlayerlevel/ScrollView/_uiGridBase/1/_name  label \"Hero\"");
        Assert.Contains("DlgRankPlayerlevel/ScrollView/_uiGridBase/0/_name  label \"Veteran\"", screen);
        Assert.Contains("DlgRankPlayerlevel/ScrollView/_uiGridBase/0/_lv  label \"30\"", screen);
        // one page of two roles: there is no next one
        Do("click DlgRankPlayerlevel/NextBtn");
        RunFrames(30);
        Assert.Contains("DlgRankPlayerlevel/PageLabel  label \"1/1\"", Screen());
    }

    // the servant power ranking lists each role by its strongest servant as the servant window counts
    // it, the star's coefficient from the records: the other role's Stone Golem at star 2 (120 + 36
    // attack + 48 defence + a tenth of 1080 HP) above the host's at star 1; the server counts it the
    // same with no client beside it, as on its own
    [Fact]
    public void TheServantPowerRankingListsTheStrongestServantsPower()
    {
        GameServerTests.TestLink other = new GameServerTests.TestLink();
        other.SignIn(mServer, "other", "pw");
        GNET.SelectRole select = new GNET.SelectRole();
        select.roleid = other.CreateRole("Veteran", 1, 2).roleinfo.id;
        other.Send(select);
        RunUntil(delegate { return ServerRole("other").Servants != null && ServerRole("other").Servants.Count > 1; });
        ServerRole("other").Servants[1].Star = 2;
        EnterWorld("tester", "Hero");
        OpenRanks();
        Do("click DlgRanksList/_rankScrollView/_uiGridBase/0/SubScrollView/_uiGridBase/5");
        string screen = WaitFor("DlgRankServentFightPoint/ScrollView/_uiGridBase/0/_fightPower  label \"312\"");
        Assert.Contains("DlgRankServentFightPoint/ScrollView/_uiGridBase/0/_star  label \"2\"", screen);
        Assert.Contains("DlgRankServentFightPoint/ScrollView/_uiGridBase/1/_name  label \"Hero\"", screen);
        Assert.Contains("DlgRankServentFightPoint/ScrollView/_uiGridBase/1/_fightPower  label \"280\"", screen);

        // the client gone, and with it the client's data it read (a server on its own never had them)
        UnityEngine.PlayerLoop.Reset();
        typeof(UEDataUtil).GetField("mServantCommonConf", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        other = new GameServerTests.TestLink();
        other.SignIn(mServer, "other", "pw");
        other.Send(select);
        GNET.GetTopTable ask = new GNET.GetTopTable();
        ask.table_id = 2007;
        other.Send(ask);
        GNET.Protocol reply = other.ReceiveAny();
        while (!(reply is GNET.GetTopTable_Re))
        {
            reply = other.ReceiveAny();
        }
        Assert.Equal(312, ((GNET.GetTopTable_Re)reply).items[0].value);
    }

    // the list's other rankings, each from what the parts store: the flowers received, a profession's
    // levels (a sub tab), the achievement points; the prestige, which the stand-in keeps nowhere, stays empty
    [Fact]
    public void TheOtherRankingsFollowWhatThePartsStore()
    {
        OtherRole("Veteran");
        ServerRole("other").Flowers = 9;
        ServerRole("other").AchievementPoint = 4;
        EnterWorld("tester", "Hero");
        ServerRole("tester").Flowers = 3;
        ServerRole("tester").AchievementPoint = 7;
        OpenRanks();
        Do("click DlgRanksList/_rankScrollView/_uiGridBase/6");
        WaitFor("DlgRankFlower/ScrollView/_uiGridBase/0/_name  label \"Veteran\"");
        Assert.Contains("DlgRankFlower/ScrollView/_uiGridBase/1/_name  label \"Hero\"", Screen());

        Do("click DlgRanksList/_rankScrollView/_uiGridBase/1");
        WaitFor("[DlgRankPlayerlevel]");
        Do("click DlgRanksList/_rankScrollView/_uiGridBase/1/SubScrollView/_uiGridBase/2");
        string screen = WaitFor("DlgRankOccupationLevel/ScrollView/_uiGridBase/0/_name  label \"Veteran\"");
        Assert.DoesNotContain("DlgRankOccupationLevel/ScrollView/_uiGridBase/1/", screen);

        Do("click DlgRanksList/_rankScrollView/_uiGridBase/7");
        WaitFor("DlgRankAchievement/ScrollView/_uiGridBase/1/_name  label \"Veteran\"");
        Assert.Contains("DlgRankAchievement/ScrollView/_uiGridBase/0/_name  label \"Hero\"", Screen());
        Do("click DlgRanksList/_rankScrollView/_uiGridBase/8");
        WaitFor("[DlgRankPretige]");
        RunFrames(30);
        Assert.DoesNotContain("DlgRankPretige/ScrollView/_uiGridBase/0/", Screen());
    }

    // the home points ranking lists the homes by livability; a row's visit walks the host to that
    // home's landmark in its home world (the HOME part's navigation)
    [Fact]
    public void ARankedHomeIsVisitedFromTheHomePointsRanking()
    {
        ServerRole guest = OtherRole("Guest");
        guest.HouseTid = 6002;
        guest.HomeWorld = 55;
        guest.HomeLandmark = 44101;
        EnterWorld("tester", "Hero");
        OpenRanks();
        Do("click DlgRanksList/_rankScrollView/_uiGridBase/10");
        string screen = WaitFor("DlgRankHomePoint/ScrollView/_uiGridBase/0/_name  label \"Guest\"");
        Assert.Contains("DlgRankHomePoint/ScrollView/_uiGridBase/0/value  label \"" + ServerHome.Livability(guest) + "\"", screen);
        Assert.DoesNotContain("DlgRankHomePoint/ScrollView/_uiGridBase/1/", screen);
        Do("click DlgRankHomePoint/ScrollView/_uiGridBase/0/visit_Btn");
        ServerRole host = ServerRole("tester");
        RunUntil(delegate { return host.InstanceId == 55 && UEGlobal.GetCurWorld().InstanceID == 55; });
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsAutoMoving(); });
        Assert.True(BelraVex.UEMathUtil.MagnitudeH(UEGlobal.GetHostPlayer().GetPos() - new UnityEngine.Vector3(-20, 0, 20)) < 1.5f);
    }

    [Fact]
    public void TheAuctionBadgeShowsASalesMoneyWaitingUntilItIsTaken()
    {
        EnterWorld("tester", "Hero");
        ServerRole seller = ServerRole("tester");
        ServerIvtrItem[] pack = seller.Packs[(int)IVTR_TYPE.IVTR_NORMAL_PACK];
        UEC2SCmd.AuctionOpen(30011, (int)IVTR_TYPE.IVTR_NORMAL_PACK, (uint)System.Array.FindIndex(pack, delegate(ServerIvtrItem i) { return i != null && i.Tid == 30011; }), 2, 10);
        RunUntil(delegate { return seller.AuctionListings.Count == 1; });
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonAuction  button");
        RunFrames(60);
        Assert.DoesNotContain("DlgMainMenu/ButtonAuction/YellowPoint", Screen());

        // another role buys the ore: the seller hears of it
        GameServerTests.TestLink other = new GameServerTests.TestLink();
        other.SignIn(mServer, "other", "pw");
        GNET.SelectRole select = new GNET.SelectRole();
        select.roleid = other.CreateRole("Buyer", 1, 2).roleinfo.id;
        other.Send(select);
        ServerRole buyer = ServerRole("other");
        RunUntil(delegate { return buyer.InstanceId != 0; });
        GNET.AuctionBid bid = new GNET.AuctionBid();
        bid.roleid = buyer.Id;
        bid.auction_id = seller.AuctionListings[0].auction_id;
        bid.price = 20;
        other.Send(bid);
        WaitFor("DlgMainMenu/ButtonAuction/YellowPoint");
        other.Close();

        // the money taken from the sale's mail, the badge goes
        Do("click DlgMainMenu/ButtonAuction");
        Do("click DlgAuctionMain/TabView/_uiGridBase/1");
        WaitFor("DlgAuctionSell/SellView/_uiGridBase/0");
        Do("click DlgAuctionSell/SellView/_uiGridBase/0");
        WaitFor("DlgAuctionSell/PutBagBtn");
        Do("click DlgAuctionSell/PutBagBtn");
        RunUntil(delegate { return seller.AuctionMails.Count == 0; });
        Do("click DlgAuctionMain/CloseButton");
        Do("click DlgMain/_openMainButtons");
        WaitFor("DlgMainMenu/ButtonAuction  button");
        RunFrames(60);
        Assert.DoesNotContain("DlgMainMenu/ButtonAuction/YellowPoint", Screen());
    }

    [Fact]
    public void TheMainScreensBadgesShowTheSevenDaysAwardAndAFrozenHome()
    {
        // a house whose deposit pays this week's upkeep, and no more
        CreateRole("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.HouseTid = 6001;
        role.HomeLandmark = 9701;
        role.HomeDeposit = 600;
        role.HomeChargeTime = GameServer.Now() - 3600;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("DlgMain/WelfareBtn/WelfareSevenDaysBtn/YellowPoint");
        RunFrames(60);
        Assert.DoesNotContain("DlgMain/HostPlayer/_prof/WarningPoint", Screen());

        // the next week unpaid freezes the house: a warning on the profession icon
        role.HomeChargeTime = GameServer.Now() - 3600;
        UEC2SCmd.EnterHome(role.Id);
        WaitFor("DlgMain/HostPlayer/_prof/WarningPoint");
        Do("click DlgMain/HostPlayer/_prof");
        WaitFor("DlgHostMain/_tabView/_uiGridBase/1/WarningPoint");
    }
}
