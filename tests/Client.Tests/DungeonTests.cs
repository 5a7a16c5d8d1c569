using UnityEngine;
using Xunit;

// Dungeons, reached as a person reaches them: the main menu's dungeon button (DlgDungeon and its cells),
// the timer's exit inside (DlgInstanceTime) and the result (DlgInstanceResult), answered by the game server
// stand-in from the role's entry counts and the DYNAMIC_INSTANCE_CONFIG records.
public class DungeonTests : ClientTest
{
    const uint CAVE = 42001;       // level 10, two runs a day, 10 vitality
    const uint TEMPLE = 42002;     // level 20
    const uint HIDEOUT = 42003;    // a Hideout Key a run
    const int KEY = 42201;
    const int CAPITAL = 4;
    const int CAVE_MAP = 42;       // the cave's map, where its two wolves stand

    void OpenDungeons()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_dungeonButton");
        WaitFor("DlgDungeon/_dungeonView/_uiGrid/0/_nameLabel  label \"Bandit Cave\"");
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
        mServer.Settings.Level = 10;
        mServer.Settings.Vital = 100;
        EnterWorld("tester", "Hero");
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
        mServer.Settings.Level = 10;
        mServer.Settings.Vital = 100;
        EnterWorld("tester", "Hero");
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
        mServer.Settings.Level = 10;
        mServer.Settings.Vital = 100;
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] == KEY; });
        mServer.Settings.BagItems.Add(new int[] { KEY, 1 });
        EnterWorld("tester", "Hero");
        OpenDungeons();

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

    // the client's NPC of the settings' i-th entry of the cave's map
    UENPC CaveNpc(int i)
    {
        int first = mServer.Settings.Npcs.FindIndex(delegate(ServerWorld.Npc npc) { return npc.Instance == CAVE_MAP; });
        return UEGlobal.GetNPC((UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | (long)(first + i + 1));
    }

    [Fact]
    public void ADungeonIsEnteredWithItsMonstersAndTimerAndLeftForWhereTheHostStood()
    {
        mServer.Settings.Level = 10;
        mServer.Settings.Vital = 100;
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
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
        mServer.Settings.Level = 10;
        mServer.Settings.Vital = 100;
        mServer.Settings.SkillDamage = 150;
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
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
}
