using Xunit;

// PvP, reached as a person reaches it: the main menu's PvP button (DlgArenaMain, its competitive tab's
// activities), answered by the game server stand-in from the role's queue and the battlefield's records.
public class PvpTests : ClientTest
{
    const int TOKEN = 46101;     // Battle Token

    [Fact]
    public void TheBattlefieldIsQueuedForAtTheRolesTierAndLeftAgain()
    {
        mServer.Settings.Level = 30;
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonPVP");
        WaitFor("label \"Battlefield\"");
        Do("click DlgArenaChoice/ActivityView/_uiGridBase/0");
        WaitFor("[DlgBattle]");
        ServerRole role = ServerRole("tester");

        // the highest tier open at level 30 is the second; the first is picked, the level-50 one can't be
        WaitFor("RewardAndCostRatio  label \"Rewards and cost x1.5\"");
        Do("click DlgBattle/ModeSelectBtn");
        WaitFor("Cells/2/unlock_level_label  label \"Level 50\"");
        Do("click DlgBattleModeSelect/Cells/2/checkbox");
        WaitFor("label \"Your level is too low.\"");
        Do("click DlgBattleModeSelect/Cells/0/checkbox");
        WaitFor("RewardAndCostRatio  label \"Rewards and cost x1.0\"");
        Do("click DlgBattleModeSelect/CloseButton");
        // the award bands: base_exp by the win or loss rate and the level's factor, tokens by the band
        Do("click DlgBattle/PrizeBtn");
        WaitFor("WinGridView/_uiGridBase/0/ExpLabel  label \"1800\"");
        WaitFor("FailGirdView/_uiGridBase/1/ItemLabel  label \"6\"");
        Do("click DlgBattleAward/CloseButton");
        Do("click DlgBattle/JoinBtn");
        RunUntil(delegate { return role.PvpQueue == UEBattleMan.BATTLE_INSTANCEID; });
        Assert.Equal(0, role.PvpTier);
        WaitFor("CancelBtn");
        Do("click DlgBattle/CancelBtn");
        RunUntil(delegate { return role.PvpQueue == 0; });
        WaitFor("JoinBtn");

        // the server refuses the level-50 tier: the role stays out of the queue
        UEC2SDlv.TeamPlatformRegister(UEBattleMan.BATTLE_INSTANCEID, UETeamPlatformBaseMan.PlatformType.BATTLE_INSTANCE, 2);
        WaitFor("label \"Your level is too low for this battlefield tier\"");
        Assert.Equal(0u, role.PvpQueue);
    }

    [Fact]
    public void BattleTokensAreExchangedAtTheBattlefieldStore()
    {
        // the bag holds the settings' tokens and ore only
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] != TOKEN && item[0] != 30011; });
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        int ore = role.CountItem(30011);
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonPVP");
        WaitFor("label \"Battlefield\"");
        Do("click DlgArenaChoice/ActivityView/_uiGridBase/0");
        WaitFor("[DlgBattle]");
        Do("click DlgBattle/ExchangeBtn");
        WaitFor("DlgExchange/TypeInfo/NameLabel  label \"Battlefield Store\"");
        WaitFor("DlgExchange/TypeInfo/MoneyLabel  label \"8\"");
        Do("click DlgExchange/ShopView/_uiGridBase/2");

        // a reinforce stone for 5 tokens, then 2 ore for 2
        Do("click DlgExchange/ItemView/_uiGridBase/0");
        Do("click DlgExchange/ExchangeBtn");
        RunUntil(delegate { return role.CountItem(TOKEN) == 3; });
        Do("click DlgExchange/ItemView/_uiGridBase/1");
        Do("click DlgExchange/ExchangeBtn");
        RunUntil(delegate { return role.CountItem(TOKEN) == 1; });
        Assert.Equal(ore + 2, role.CountItem(30011));

        // one token is short of the stone: refused, nothing taken
        Do("click DlgExchange/ItemView/_uiGridBase/0");
        Do("click DlgExchange/ExchangeBtn");
        RunFrames(10);
        Assert.Equal(1, role.CountItem(TOKEN));
        Assert.Equal(1, role.CountItem(3001));
    }
}
