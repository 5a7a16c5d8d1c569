using System;
using GNET;
using UnityEngine;
using Xunit;

// Dungeons, reached as a person reaches them: the main menu's dungeon button (DlgDungeon and its cells),
// the timer's exit inside (DlgInstanceTime) and the result (DlgInstanceResult), answered by the game server
// stand-in from the role's entry counts and the DYNAMIC_INSTANCE_CONFIG records.
public class DungeonTests : ClientTest, IDisposable
{
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    public new void Dispose()
    {
        mOther.Close();
        base.Dispose();
    }
    const uint CAVE = 42001;       // level 10, two runs a day, 10 vitality
    const uint TEMPLE = 42002;     // level 20
    const uint HIDEOUT = 42003;    // a Hideout Key a run
    const uint CAVE_TEAM = 42004;  // the cave for a team of 2-3
    const uint TEMPLE_TEAM = 42005; // the temple for a team, at level 20
    const int KEY = 42201;
    const int CAPITAL = 4;
    const int CAVE_MAP = 42;       // the cave's map, where its two wolves stand
    const int TRIAL_MAP = 2410;    // the ruins trial's map (WELFARE), its wolf and Wolf King

    void OpenDungeons()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_dungeonButton");
        WaitFor("DlgDungeon/_dungeonView/_uiGrid/0/_nameLabel  label \"Bandit Cave\"");
    }

    // a new role of level 10 with its vitality full enters the world; as the server keeps it
    ServerRole EnterAtLevel10()
    {
        mServer.Settings.Level = 10;
        mServer.Settings.Vital = 100;
        EnterWorld("tester", "Hero");
        return ServerRole("tester");
    }

    // the host stands in that map
    static void RunUntilIn(int instance)
    {
        RunUntil(delegate { return UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().InstanceID == instance; });
    }

    // the host leaves its dungeon by the timer's exit, back to the capital
    void LeaveByTheExit()
    {
        Do("click DlgMain/InstanceTime/_exitInstanceBtn");
        WaitFor("Leave the dungeon?");
        Do("click DlgMsgBox/_btnOK");
        RunUntilIn(CAPITAL);
        RunUntil(delegate { return !UEPlayerUtil.IsHostInInstance(); });
    }

    // the cave's two runs of the day, each entered and left
    void UseUpTheCave()
    {
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
        WaitFor("_counterLabel  label \"1/2\"");
        RunUntilIn(CAVE_MAP);
        LeaveByTheExit();
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
        WaitFor("_counterLabel  label \"0/2\"");
        RunUntilIn(CAVE_MAP);
        LeaveByTheExit();
    }

    [Fact]
    public void EnteringADungeonCountsTheRunAndTakesItsVitalityUntilTheDailyLimit()
    {
        EnterAtLevel10();
        OpenDungeons();
        UseUpTheCave();
        Assert.Equal(2, ServerRole("tester").DungeonTimes[CAVE]);
        Assert.Equal(80, ServerRole("tester").Vital);
        WaitFor("_vitalLabel  label \"80/100\"");

        // a third run is over the day's limit: the server refuses it and takes nothing
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
        WaitFor("You have used up today's runs of this dungeon");
        Assert.Equal(2, ServerRole("tester").DungeonTimes[CAVE]);
        Assert.Equal(80, ServerRole("tester").Vital);

        // the temple opens at level 20: the client names the level and sends nothing
        Do("click DlgDungeon/_dungeonView/_uiGrid/1/_singleBtn");
        WaitFor("Sunken Temple opens at level 20");
        Assert.False(ServerRole("tester").DungeonTimes.ContainsKey(TEMPLE));
    }

    [Fact]
    public void ResettingUsedUpRunsPaysTheNextResetsPriceAsOftenAsTheVipLevelAllows()
    {
        EnterAtLevel10();
        ServerRole("tester").BindCash = 0;
        ServerRole("tester").Cash = 100;
        OpenDungeons();
        UseUpTheCave();

        // a count not used up is not reset: the stand-in leaves it
        UEC2SCmd.CmdResetInstanceTimes(TEMPLE);

        // the first reset costs 20, the second 40 (DUNGEON_TIMES_PRICE_CONFIG), each asked twice
        for (int i = 1; i <= 2; i++)
        {
            Do("click DlgDungeon/_dungeonView/_uiGrid/0/_resetBtn");
            WaitFor("Buy today's runs of this dungeon again?");
            Do("click DlgMsgBox/_btnOK");
            WaitFor("Pay " + (20 * i) + " diamonds to reset the runs?");
            Do("click DlgMsgBox/_btnOK");
            WaitFor("_counterLabel  label \"2/2\"");
            UseUpTheCave();
        }
        Assert.Equal(40, ServerRole("tester").Cash);
        Assert.Equal(40, UEGlobal.GetHostTreasure().Cash);
        Assert.False(ServerRole("tester").DungeonTimes.ContainsKey(TEMPLE));

        // VIP 0 resets a common dungeon twice a day
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_resetBtn");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("No resets left today");
        Assert.Equal(2, ServerRole("tester").DungeonResets[1]);
    }

    [Fact]
    public void ADungeonWithATicketTakesItAndIsRefusedWithoutOne()
    {
        mServer.Settings.Level = 40;
        mServer.Settings.Vital = 100;
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] == KEY; });
        mServer.Settings.BagItems.Add(new int[] { KEY, 1 });
        EnterWorld("tester", "Hero");
        OpenDungeons();
        // a level 40 role's most vitality (LEVEL_VITAL_MAX_CONFIG)
        WaitFor("_vitalLabel  label \"100/100\"");

        Do("click DlgDungeon/_dungeonView/_uiGrid/2");
        Do("click DlgDungeon/_dungeonView/_uiGrid/2/_singleBtn");
        WaitFor("_counterLabel  label \"1/2\"");
        Assert.Equal(0, ServerRole("tester").CountItem(KEY));
        RunUntilIn(CAVE_MAP);
        LeaveByTheExit();
        RunUntil(delegate { return UEGlobal.GetHostPackSet().GetItemNum((uint)KEY, true) == 0; });

        // without a key the client names it; asked all the same, the server refuses (379) and counts nothing
        Do("click DlgDungeon/_dungeonView/_uiGrid/2/_singleBtn");
        WaitFor("Hideout Key x1 is needed to enter Bandit Hideout");
        UEC2SCmd.CmdCreateInstance(HIDEOUT);
        RunFrames(30);
        Assert.Equal(1, ServerRole("tester").DungeonTimes[HIDEOUT]);
        Assert.Equal(90, ServerRole("tester").Vital);
    }

    // the client's NPC of the settings' i-th entry of the cave's map (or another)
    UENPC CaveNpc(int i, int map = CAVE_MAP)
    {
        int first = mServer.Settings.Npcs.FindIndex(delegate(ServerWorld.Npc npc) { return npc.Instance == map; });
        return UEGlobal.GetNPC((UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | (long)(first + i + 1));
    }

    [Fact]
    public void ADungeonIsEnteredWithItsMonstersAndTimerAndLeftForWhereTheHostStood()
    {
        ServerRole role = EnterAtLevel10();
        RunFrames(10);
        Vector3 start = UEGlobal.GetHostPlayer().GetPos();
        OpenDungeons();
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
        RunUntilIn(CAVE_MAP);
        Assert.Equal(CAVE_MAP, role.InstanceId);
        Assert.Equal(CAVE, UEGlobal.GetDungeon().CurTemplID);
        // its two wolves at full HP
        RunUntil(delegate { return CaveNpc(0) != null && CaveNpc(1) != null; });
        Assert.Equal(300, CaveNpc(1).CurHP);

        // the timer counts down the cave's ten minutes beside its star goals
        WaitFor("InstanceTime/_timeLabel  label \"09:5");
        WaitFor("InstanceTime/Star0/_name  label \"Deaths\"");
        WaitFor("InstanceTime/Star1/_name  label \"Clear in time\"");

        // another dungeon is refused inside
        Do("click DlgDungeon/_dungeonView/_uiGrid/2/_singleBtn");
        WaitFor("Leave this instance before entering another");
        Assert.False(role.DungeonTimes.ContainsKey(HIDEOUT));

        LeaveByTheExit();
        Assert.Equal(CAPITAL, role.InstanceId);
        RunUntil(delegate { return UEGlobal.GetHostPlayer().GetPos() == start; });
        RunFrames(10);
        Assert.DoesNotContain("InstanceTime/_timeLabel", Screen());
    }

    [Fact]
    public void ARunNotClearedInTimeFailsAndSendsTheHostBack()
    {
        ServerRole role = EnterAtLevel10();
        DYNAMIC_INSTANCE_CONFIG cave = (DYNAMIC_INSTANCE_CONFIG)ServerItem.Record(CAVE, ID_SPACE.ID_SPACE_CONFIG);
        int last = cave.last_seconds;
        cave.last_seconds = 2;
        try
        {
            OpenDungeons();
            Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
            RunUntilIn(CAVE_MAP);
            // its two seconds pass with the wolves alive: no grade, nothing given, back in the capital
            long money = role.Money;
            RunUntilIn(CAPITAL);
            RunUntil(delegate { return !UEPlayerUtil.IsHostInInstance(); });
            Assert.Equal(CAPITAL, role.InstanceId);
            Assert.False(role.DungeonGrades.ContainsKey(CAVE));
            Assert.Equal(money, role.Money);
            Assert.DoesNotContain("[DlgInstanceResult]", Screen());
        }
        finally
        {
            cave.last_seconds = last;
        }
    }

    // the host picks the nearest monster (Tab) and strikes it until it dies
    void KillNearest()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        Do("click DlgMain/_tabButton");
        RunUntil(delegate { return UEGlobal.GetNPC(host.GetSelTarget()) != null && !UEGlobal.GetNPC(host.GetSelTarget()).IsDead(); });
        UENPC npc = UEGlobal.GetNPC(host.GetSelTarget());
        int tries = 0;
        while (!npc.IsDead() && tries++ < 8)
        {
            WaitFor("DlgMain/MainSkill/Skill0  button\n");
            Do("click DlgMain/MainSkill/Skill0");
            RunFrames(10);
        }
    }

    [Fact]
    public void KillingADungeonsMonstersGradesTheRunAndGivesItsAwardsTheFirstThreeStarsOnce()
    {
        mServer.Settings.SkillDamage = 150;
        ServerRole role = EnterAtLevel10();
        long money = role.Money;
        long bindCash = role.BindCash;
        int keys = role.CountItem(KEY);
        OpenDungeons();
        for (int run = 1; run <= 2; run++)
        {
            Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
            RunUntilIn(CAVE_MAP);
            RunUntil(delegate { return CaveNpc(0) != null && CaveNpc(1) != null; });
            KillNearest();
            Assert.False(role.DungeonCleared);
            KillNearest();

            // no death, in time: three stars, whose award is 300 experience, 200 money and a Hideout Key
            WaitFor("[DlgInstanceResult]");
            WaitFor("DlgInstanceResult/_expLabel  label \"300\"");
            WaitFor("DlgInstanceResult/_moneyLabel  label \"200\"");
            Assert.Equal(3, role.DungeonGrades[CAVE]);
            Assert.Equal(money + 200 * run, role.Money);
            Assert.Equal(keys + run, role.CountItem(KEY));
            // the first three stars' 10 bound cash, given once
            Assert.Equal(bindCash + 10, role.BindCash);
            RunUntil(delegate { return UEGlobal.GetDungeon().GetStarByInstanceID((int)CAVE) == 3; });

            Do("click DlgInstanceResult/_leaveBtn");
            RunUntilIn(CAPITAL);
        }
    }

    [Fact]
    public void TheCalendarsRuinsTrialIsEnteredOnItsOwnMapWhoseMonstersAreFought()
    {
        ServerRole role = EnterAtLevel10();
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_activeButton");
        WaitFor("DlgActivity/ActivityView/_uiGridBase/3/ActivityName  label \"Ruins Trial\"");
        Do("click DlgActivity/ActivityView/_uiGridBase/3");
        WaitFor("DlgActivityInfo/GoBtn");

        // Go: the trial's map (45201's id_instance), not the login's, with its wolf and Wolf King
        Do("click DlgActivityInfo/GoBtn");
        RunUntilIn(TRIAL_MAP);
        Assert.Equal(TRIAL_MAP, role.InstanceId);
        WaitFor("DlgMain/_map  label \"Ruins Trial\"");
        RunUntil(delegate { return CaveNpc(0, TRIAL_MAP) != null && CaveNpc(1, TRIAL_MAP) != null; });
        Assert.Equal(600, CaveNpc(1, TRIAL_MAP).CurHP);
        KillNearest();
        Assert.True(CaveNpc(0, TRIAL_MAP).IsDead());
        Assert.False(role.DungeonCleared);
        KillNearest();
        RunUntil(delegate { return role.DungeonCleared; });
    }

    [Fact]
    public void TwoRolesQueuedForATeamDungeonAreMatchedAndEnterItWhenBothAccept()
    {
        ServerRole host = EnterAtLevel10();
        mOther.SignIn(mServer, "other", "pw");
        long other = mOther.CreateRole("Mate", 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = other;
        mOther.Send(select);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(other) != null; });
        OpenDungeons();

        // a host below the dungeon's level is refused by the server, and stays out of the queue
        host.Level = 8;
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_teamBtn");
        WaitFor("A member's level is too low for Bandit Cave (Normal)");
        Assert.Equal(0u, host.DungeonQueue);
        host.Level = 10;

        // the other queues, then the host: both are offered one match
        ServerRole mate = mServer.FindInWorld(CAPITAL, other).Role;
        PlatformRegister register = new PlatformRegister();
        register.roleid = other;
        register.tid = CAVE_TEAM;
        mOther.Send(register);
        RunUntil(delegate { return mate.DungeonQueue == CAVE_TEAM; });
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_teamBtn");
        WaitFor("DlgDungeon/_dungeonView/_uiGrid/0/_cancelTeamBtn  button");
        WaitFor("DlgTeamMatch/_dungeonName  label \"Bandit Cave (Normal)\"");
        Assert.NotEqual(0, host.DungeonMatch);
        Assert.Equal(host.DungeonMatch, mate.DungeonMatch);

        // the host accepts, the other too: both enter the cave's map, their runs counted
        Do("click DlgTeamMatch/_okBtn");
        RunUntil(delegate { return host.DungeonAccepted; });
        Assert.Equal(CAPITAL, host.InstanceId);
        PlatformEnter enter = new PlatformEnter();
        enter.roleid = other;
        enter.agree = 1;
        enter.tid = CAVE_TEAM;
        enter.team_id = mate.DungeonMatch;
        mOther.Send(enter);
        RunUntilIn(CAVE_MAP);
        Assert.Equal(CAVE_TEAM, UEGlobal.GetDungeon().CurTemplID);
        Assert.Equal(CAVE_MAP, mate.InstanceId);
        Assert.Equal(1, host.DungeonTimes[CAVE_TEAM]);
        Assert.Equal(1, mate.DungeonTimes[CAVE_TEAM]);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(other) != null; });
        // out of the queue: the match dialog is closed before its countdown ends
        Assert.True(UEGlobal.GetTeamDungeonMan().IsAllUnRegister());
        Assert.DoesNotContain("[DlgTeamMatch]", Screen());
    }

    [Fact]
    public void TheAutomaticMatchQueuesForEachTickedDungeonOpenAtTheHostsLevelAndStartsWithThoseThere()
    {
        ServerRole host = EnterAtLevel10();
        OpenDungeons();
        Do("click DlgDungeon/_autoMatchBtn");
        // the cave is ticked at the host's level; the temple, listed, is ticked by hand
        WaitFor("DlgOneKeyAutoMatch/DungeonView/_uiGridBase/0/checkBox  checkbox [x]");
        Do("click DlgOneKeyAutoMatch/DungeonView/_uiGridBase/1");
        WaitFor("DlgOneKeyAutoMatch/DungeonView/_uiGridBase/1/checkBox  checkbox [x]");
        Do("click DlgOneKeyAutoMatch/RegisteBtn");

        // the cave is queued for; the temple, at level 20, is refused by the client and not asked for
        RunUntil(delegate { return host.DungeonQueue == CAVE_TEAM; });
        WaitFor("Sunken Temple (Normal) opens at level 20");
        Assert.Equal(CAVE_TEAM, host.DungeonQueue);

        // no other role queues: the match starts with the host alone, who accepts and enters
        WaitFor("DlgTeamMatch/_dungeonName  label \"Bandit Cave (Normal)\"");
        Do("click DlgTeamMatch/_okBtn");
        RunUntilIn(CAVE_MAP);
        Assert.Equal(1, host.DungeonTimes[CAVE_TEAM]);
        Assert.False(host.DungeonTimes.ContainsKey(TEMPLE_TEAM));
    }

    [Fact]
    public void ARandomSignUpQueuesForATeamDungeonOfTheHostsLevel()
    {
        ServerRole host = EnterAtLevel10();
        OpenDungeons();
        Do("click DlgDungeon/_randomBtn");
        WaitFor("DlgDungeonRandom/_stateLabel  label \"Not signed up\"");

        // below every random dungeon's level the server refuses
        host.Level = 8;
        Do("click DlgDungeonRandom/_registerBtn");
        WaitFor("Hero: A member's level is too low for a random dungeon");
        Assert.Equal(0u, host.DungeonQueue);

        // at level 10 only the team cave is open (the temple opens at 20): the host is queued for it, then leaves
        host.Level = 10;
        Do("click DlgDungeonRandom/_registerBtn");
        WaitFor("DlgDungeonRandom/_stateLabel  label \"Signed up for a random dungeon\"");
        Assert.Equal(CAVE_TEAM, host.DungeonQueue);
        Do("click DlgDungeonRandom/_cancelBtn");
        WaitFor("DlgDungeonRandom/_stateLabel  label \"Not signed up\"");
        Assert.Equal(0u, host.DungeonQueue);
    }
}
