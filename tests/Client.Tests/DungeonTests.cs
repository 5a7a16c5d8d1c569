using Xunit;

// Dungeons, reached as a person reaches them: the main menu's dungeon button (DlgDungeon and its cells),
// answered by the game server stand-in from the role's entry counts and the DYNAMIC_INSTANCE_CONFIG records.
public class DungeonTests : ClientTest
{
    const uint CAVE = 42001;       // level 10, two runs a day, 10 vitality
    const uint TEMPLE = 42002;     // level 20
    const uint HIDEOUT = 42003;    // a Hideout Key a run
    const int KEY = 42201;

    void OpenDungeons()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_dungeonButton");
        WaitFor("[DlgDungeon]");
    }

    // the cave's two runs of the day
    void UseUpTheCave()
    {
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
        WaitFor("_counterLabel  label \"1/2\"");
        Do("click DlgDungeon/_dungeonView/_uiGrid/0/_singleBtn");
        WaitFor("_counterLabel  label \"0/2\"");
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
        RunUntil(delegate { return UEGlobal.GetHostPackSet().GetItemNum((uint)KEY, true) == 0; });

        // without a key the client names it; asked all the same, the server refuses (379) and counts nothing
        Do("click DlgDungeon/_dungeonView/_uiGrid/2/_singleBtn");
        WaitFor("Hideout Key x1 is needed to enter Bandit Hideout");
        UEC2SCmd.CmdCreateInstance(HIDEOUT);
        RunFrames(30);
        Assert.Equal(1, ServerRole("tester").DungeonTimes[HIDEOUT]);
        Assert.Equal(90, ServerRole("tester").Vital);
    }
}
