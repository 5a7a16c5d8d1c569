using System;
using GNET;
using Xunit;

// PvP, reached as a person reaches it: the main menu's PvP button (DlgArenaMain, its competitive tab's
// activities), answered by the game server stand-in from the role's queue and the battlefield's records.
public class PvpTests : ClientTest, IDisposable
{
    const int TOKEN = 46101;     // Battle Token

    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    public new void Dispose()
    {
        mOther.Close();
        base.Dispose();
    }

    // a second account's role enters the world beside the host; its id
    long OtherEnters()
    {
        mOther.SignIn(mServer, "other", "pw");
        SelectRole select = new SelectRole();
        select.roleid = mOther.CreateRole("Other", 1, 2).roleinfo.id;
        mOther.Send(select);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(select.roleid) != null; });
        return select.roleid;
    }

    // the second role sends a game command
    void OtherSends(UEGSCmd command)
    {
        LineData data = new LineData();
        data.command_data = command.Marshal();
        mOther.Send(data);
    }

    [Fact]
    public void TheBattlefieldIsQueuedForAtTheRolesTierAndLeftAgain()
    {
        mServer.Settings.Level = 30;
        EnterWorld("tester", "Hero");
        OpenBattlefield();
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
        // the store shows the tokens of the bag as it opens
        RunUntil(delegate { return UEGlobal.GetHostPackSet().GetItemNum((uint)TOKEN, true) == 8; });
        OpenBattlefield();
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

    // the PvP window's activity of that cell, as the main menu's PvP button reaches it
    void OpenActivity(int cell)
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonPVP");
        WaitFor("label \"Battlefield\"");
        Do("click DlgArenaChoice/ActivityView/_uiGridBase/" + cell);
    }

    void OpenBattlefield()
    {
        OpenActivity(0);
        WaitFor("[DlgBattle]");
    }

    // the host taps the nth monster of that instance of the settings and strikes it until it dies
    void KillMonster(int instance, int n)
    {
        int index = mServer.Settings.Npcs.FindIndex(delegate(ServerWorld.Npc npc) { return npc.Instance == instance; }) + n;
        long id = (UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | (long)(index + 1);
        RunUntil(delegate { return UEGlobal.GetNPC(id) != null && !UEGlobal.GetNPC(id).IsDead(); });
        UEGlobal.GetHostPlayer().UCSelectTarget(id);
        RunUntil(delegate { return UEGlobal.GetHostPlayer().GetSelTarget() == id; });
        for (int i = 0; i < 10 && !UEGlobal.GetNPC(id).IsDead(); i++)
        {
            Do("click DlgMain/MainSkill/Skill0");
            RunFrames(20);
        }
    }

    [Fact]
    public void AMatchedBattlefieldRoundIsFoughtForPointsAwardedAndLeft()
    {
        mServer.Settings.Level = 30;
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenBattlefield();
        Do("click DlgBattle/JoinBtn");

        // alone in the queue: matched with those there are, into the battlefield, its count down first
        RunUntil(delegate { return role.PvpFighter != null; });
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == 6779; });
        WaitFor("[DlgBattleStart]");
        WaitFor("BattleRecord/AttackLabel  label \"0/50\"");
        Assert.Equal(UETeamPlatformBaseMan.TeamPlatform_STATE.MatchOk, UEGlobal.GetBattleMan().GetBattleState(UEBattleMan.BATTLE_INSTANCEID));
        RunUntil(delegate { return GameServer.Now() >= role.PvpFighter.Round.StartTime; });

        // a wolf of the battlefield's records gives its points to the host and the attackers
        KillMonster(6779, 0);
        WaitFor("BattleRecord/AttackLabel  label \"25/50\"");
        WaitFor("BattleRecord/PointLabel  label \"10\"");

        // the second reaches the win score: the attackers win, the first rank's tokens and the win's experience
        // (at the second tier's rate, x1.5)
        int exp = role.Exp;
        KillMonster(6779, 1);
        string screen = WaitFor("MemberView/_uiGridBase/0/PointNumLabel  label \"20\"");
        Assert.True(UEGlobal.GetUIMan().GetDialog<DlgBattleResult>().WinRoot.activeSelf);
        Assert.Contains("MemberView/_uiGridBase/0/ExpLabel  label \"2700\"", screen);
        Assert.Contains("MemberView/_uiGridBase/0/ReputationLabel  label \"22\"", screen);
        Assert.Equal(8 + 22, role.CountItem(TOKEN));
        Assert.Equal(exp + 50 + 2700, role.Exp);		// the wolf's and the win's

        // leaving returns the host where it came from, revived if it fell
        ServerHud.Kill(mServer, LinkOf(role), 0);
        RunUntil(delegate { return UEGlobal.GetHostPlayer().IsDead(); });
        Do("click DlgBattleResult/LeaveBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == 4; });
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsDead(); });
        Assert.Equal(role.MaxHp, role.Hp);
        Assert.Null(role.PvpFighter);
        Assert.False(UEPlayerUtil.IsHostInInstance());
    }

    [Fact]
    public void ADuelAgreedToStartsAfterItsPreparingAndIsWonByStrikingTheOtherDown()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters();
        ServerRole them = ServerRole("other");
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        host.UCSelectTarget(other);
        WaitFor("DlgTargetMain/NormalTarget/_name  label \"Other\"");
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        Do("click DlgTargetMenu/_pkInviteBtn");
        RunUntil(delegate { return them.DuelInviter == host.CID; });
        UEGSC2SDuelReply agree = new UEGSC2SDuelReply();
        agree.target = host.CID;
        agree.reply = 1;
        OtherSends(agree);
        WaitFor("[DlgDuelPrepare]");

        // while it prepares a strike does nothing
        UEGSC2SCastSkill early = new UEGSC2SCastSkill();
        early.skill_id = 31001;
        early.target = other;
        UEGlobal.GetSession().SendGameData(early);
        RunFrames(10);
        Assert.Equal(them.MaxHp, them.Hp);

        RunUntil(delegate { return host.DuelInfo.DuelState == UEPlayer.DUEL_INFO.DUEL_STATE.STATE_IN_DUEL; });
        host.UCSelectTarget(other);
        for (int i = 0; i < 10 && them.DuelTarget != 0; i++)
        {
            Do("click DlgMain/MainSkill/Skill0");
            RunFrames(20);
        }
        WaitFor("[DlgDuelResult]");
        Assert.True(UEGlobal.GetUIMan().GetDialog<DlgDuelResult>().WinNode.activeSelf);
        // the duel is over: both stand at full HP, no one died
        Assert.Equal(them.MaxHp, them.Hp);
        Assert.False(them.Dead);
        Assert.Equal(UEPlayer.DUEL_INFO.DUEL_STATE.STATE_NONE, host.DuelInfo.DuelState);
    }

    [Fact]
    public void ALeagueLeaderPicksACampForItsLeagueWhoseRolesFightTheCampWarAndARoleInNoLeagueIsRefused()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        // in no league: the client refuses, and so does the server when asked
        OpenActivity(1);
        WaitFor("DlgJoinTheCamp/CampB/CampNameLabel  label \"Crimson Camp\"");
        Do("click DlgJoinTheCamp/CampB/JoinBtn");
        WaitFor("Only a league can join a camp.");
        UEC2SDlv.JoinCamp(UECampBattleMan.CAMP_ENUM.CAMP_B);
        WaitFor("You are not in a league");
        Do("click DlgJoinTheCamp/CloseButton");

        // its league founded, the leader picks the camp: the camp screen, the host's camp
        FoundALeagueInCampB();
        Assert.Equal(UECampBattleMan.CAMP_ENUM.CAMP_B, UECampBattleMan.GetHostPlayerCamp());

        // a league once in a camp picks no other: not answered
        UEC2SDlv.JoinCamp(UECampBattleMan.CAMP_ENUM.CAMP_A);
        RunFrames(10);
        Assert.Equal(UECampBattleMan.CAMP_ENUM.CAMP_B, UECampBattleMan.GetHostPlayerCamp());

        // the camp screen enters the camp battle: its map, its preparing and its war's end
        Do("click DlgTheCamp/EnterBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == 50; });
        WaitFor("[DlgCampSituation]");
        WaitFor("[DlgBattleStart]");
        Do("click DlgCampSituation/QuitBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == 4; });
        Assert.Null(role.PvpFighter);

        // back in the same war, to its end: no points on either side, camp A wins; the host's place, then the way back
        Do("click DlgTheCamp/EnterBtn");
        WaitFor("[DlgCampResult]");
        Assert.False(UEGlobal.GetUIMan().GetDialog<DlgCampResult>().WinRoot.IsShow());
        WaitFor("DlgCampResult/MyRankLabel  label \"1\"");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == 4; });
        // the war's win is camp A's score: the camp screen's bar of camp B's share falls from half to none
        Do("click DlgTheCamp/CloseButton");
        Do("click DlgArenaChoice/ActivityView/_uiGridBase/1");
        WaitFor("DlgTheCamp/CampScroeProgress  progress 0\n");

        // the camp screen's revealed map with its battle info, and award rules
        Do("click DlgTheCamp/InfoBtn");
        Do("click DlgCampReveal/HelpBtn");
        WaitFor("[DlgCampBattleInfo]");
        Do("click DlgTheCamp/HelpBtn");
        WaitFor("[DlgCampAwardDesc]");
    }

    // in the camp war the map opens with both camps' towers and the strongpoints, drawn in the war's
    // state (CAMP_WAR_PROGRESS): here camp A's east tower destroyed and the north strongpoint camp B's
    [Fact]
    public void TheCampWarsMapShowsBothCampsTowersAndStrongpointsInTheirState()
    {
        EnterWorld("tester", "Hero");
        FoundALeagueInCampB();
        Do("click DlgTheCamp/EnterBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == 50; });
        ServerPvp.Round war = ServerRole("tester").PvpFighter.Round;
        war.Towers[0, 1] = 1;
        war.Strongpoints[1, 0] = 1;
        Do("click DlgMain/_mapBtn");
        string screen = WaitFor("_pointSp  sprite camp_tower_a_broken");
        Assert.Contains("DlgMap/_nameLabel  label \"Camp Battlefield\"", screen);
        Assert.Contains("DlgMap/_pointScroll/_uiGridBase/3/_name  label \"Camp B's east tower\"", screen);
        Assert.Contains("DlgMap/_pointScroll/_uiGridBase/4/_name  label \"North strongpoint\"", screen);
        Assert.Matches("sprite camp_tower_a\n.*\n.*\n.*sprite camp_tower_a_broken\n.*\n.*\n.*sprite camp_tower_b\n.*\n.*\n.*sprite camp_tower_b\n"
            + ".*\n.*\n.*sprite camp_point_b\n.*\n.*\n.*sprite camp_point_n\n", screen);
    }

    // the host founds a league and, its leader, picks camp B for it: the camp screen
    void FoundALeagueInCampB()
    {
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/ButtonLeague");
        Do("click DlgLeagueJoinOrCreate/CreateBtn");
        Do("type DlgLeagueCreate/NameInput Dawn");
        Do("click DlgLeagueCreate/CreateBtn");
        RunUntil(delegate { return UEGlobal.GetHostLeague() != null; });
        OpenActivity(1);
        Do("click DlgJoinTheCamp/CampB/JoinBtn");
        WaitFor("DlgTheCamp/NameLabel  label \"Crimson Camp\"");
    }

    [Fact]
    public void CampLevelRewardsAreClaimedUpToTheOwnScoresLevelAndTheCampDrawsPaidInTokens()
    {
        CreateRole("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.CampScore = 25;				// the camp record's levels are at 10, 20, 30 ...: two reached
        role.AddItem(TOKEN, 3);
        int ore = role.CountItem(30011);
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        FoundALeagueInCampB();

        // camp B's first two level rewards are claimed; the third, not reached, is refused
        WaitFor("DlgTheCamp/PrivateScroeProgress  progress 0.5");
        string screen = WaitFor("LvAwardGrid/_uiGridBase/1/CanGetRoot/CanGetMark");
        Assert.Contains("LvAwardGrid/_uiGridBase/2/NormalRoot/NormalMark", screen);
        Assert.DoesNotContain("LvAwardGrid/_uiGridBase/2/CanGetRoot", screen);
        Do("click DlgTheCamp/LvAwardGrid/_uiGridBase/0/AwardBtn");
        WaitFor("Level reward claimed.");
        Do("click DlgTheCamp/LvAwardGrid/_uiGridBase/1/AwardBtn");
        RunUntil(delegate { return role.CountItem(46102) == 1; });
        Assert.Equal(ore + 2, role.CountItem(30011));
        Do("click DlgTheCamp/LvAwardGrid/_uiGridBase/2/AwardBtn");
        WaitFor("That can't be done.");
        WaitFor("LvAwardGrid/_uiGridBase/1/FinishRoot/FinishMark");
        Assert.Equal(3, role.CampRewardsTaken);

        // the camps' draws at their records' costs in Battle Tokens: camp A's and camp B's, then too few for camp B's
        Do("click DlgTheCamp/LotteryBtn");
        WaitFor("DlgLottery/CampAOneLottery/CostNode/CostLabel  label \"5\"");
        WaitFor("DlgLottery/CampBTenLottery/CostNode/CostLabel  label \"54\"");
        Do("click DlgLottery/CampAOneLottery/LotteryBtn");
        WaitFor("[DlgLotteryResult]");
        Assert.Equal(6, role.CountItem(TOKEN));
        UEGSS2CLuckyDrawResult.Item drawn = UEGlobal.GetLottery().ResultItems[0];
        Assert.Equal(drawn.id, (int)UEDataUtil.GetCampALotteryConfig().awards[drawn.index].tid);
        Do("click DlgLottery/CampBOneLottery/LotteryBtn");
        RunUntil(delegate { return UEGlobal.GetLottery().LastFundType == UELottery.FUND_TYPE.CAMPB && role.CountItem(TOKEN) == 0; });
        int crystals = role.CountItem(46102);
        Do("click DlgLottery/CampBOneLottery/LotteryBtn");
        RunFrames(10);
        Assert.Equal(crystals, role.CountItem(46102));
        Assert.Equal(1, role.LuckyDrawOne[(int)UELottery.FUND_TYPE.CAMPB]);
    }

    [Fact]
    public void AKillInTheCampWarRaisesTheKillersOwnCampScore()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        FoundALeagueInCampB();
        long other = OtherEnters();
        ServerRole them = ServerRole("other");
        // the other founds a league (DlgLeagueCreate's command: the name, then 0), picks camp A for it and enters the war
        byte[] name = System.Text.Encoding.Unicode.GetBytes("Dusk");
        UEGSC2SLeagueOP found = new UEGSC2SLeagueOP();
        found.leagueCmdID = 1;
        found.content = new byte[8 + name.Length];
        BitConverter.GetBytes(name.Length).CopyTo(found.content, 0);
        name.CopyTo(found.content, 4);
        found.len = (uint)found.content.Length;
        OtherSends(found);
        JoinCamp join = new JoinCamp();
        join.camp_id = (byte)UECampBattleMan.CAMP_ENUM.CAMP_A;
        mOther.Send(join);
        OtherSends(new UEGSC2SENTERCAMP());
        RunUntil(delegate { return them.PvpFighter != null; });

        // the host in the war strikes the other down after the preparing: the kill's own score is the host's
        Do("click DlgTheCamp/EnterBtn");
        RunUntil(delegate { return role.PvpFighter != null && GameServer.Now() >= role.PvpFighter.Round.StartTime && UEGlobal.GetElsePlayer(other) != null; });
        UEGlobal.GetHostPlayer().UCSelectTarget(other);
        for (int i = 0; i < 10 && !them.Dead; i++)
        {
            Do("click DlgMain/MainSkill/Skill0");
            RunFrames(20);
        }
        RunUntil(delegate { return UEGlobal.GetCampBattleMan().GetPrivateScore() == 10; });
        Assert.Equal(10, role.CampScore);
        Assert.Equal(0, them.CampScore);
    }

    // the blood arena's page at level 30, signed up
    ServerRole SignUpForTheBloodArena()
    {
        mServer.Settings.Level = 30;
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenActivity(2);
        WaitFor("[DlgVision3V3]");
        Do("click DlgVision3V3/registerButton");
        RunUntil(delegate { return role.PvpQueue == UEBloodArenaMan.BLOOD_INSTANCE_ID; });
        return role;
    }

    [Fact]
    public void TheBloodArenasMatchIsRefusedThenAcceptedAndTheArenaEntered()
    {
        ServerRole role = SignUpForTheBloodArena();

        // the match offered is refused: the sign-up is dropped
        WaitFor("[DlgVision3V3Match]");
        Do("click DlgVision3V3Match/CancelBtn");
        RunUntil(delegate { return role.PvpFighter == null; });
        Assert.Equal(UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister, UEGlobal.GetBloodArenaMan().GetArenaState());

        // signed up again (the page's sign-up), the match accepted: ready, then into the arena
        UEGlobal.GetBloodArenaMan().BloodArenaRegister();
        WaitFor("[DlgVision3V3Match]");
        Do("click DlgVision3V3Match/ReadyBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == UEBloodArenaMan.BLOOD_MAP_ID; });
        Assert.Equal(UEBloodArenaMan.BLOOD_INSTANCE_ID, UEGlobal.GetDungeon().CurTemplID);
    }

    [Fact]
    public void TheBloodArenasSectionsAreFoughtWithBuffsBoughtForTokensAndCash()
    {
        ServerRole role = SignUpForTheBloodArena();
        WaitFor("[DlgVision3V3Match]");
        Do("click DlgVision3V3Match/ReadyBtn");

        // the first section's choice: its 6 tokens, each buff named, described and priced; the stacking buff for 4
        WaitFor("DlgVision3V3Buff/CoinLabel  label \"6\"");
        string screen = Screen();
        Assert.Contains("_uiGridBase/0/BuffNameLabel  label \"Blood Fury\"", screen);
        Assert.Contains("_uiGridBase/0/BuffIcon  sprite blood_fury", screen);
        Assert.Contains("_uiGridBase/1/BuffDesLabel  label \"Lowers the damage taken in the next section.\"", screen);
        Assert.Contains("_uiGridBase/1/BuffCostLabel  label \"8\"", screen);
        Do("click DlgVision3V3Buff/GridView/_uiGridBase/0/BuffBuyBtn");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("DlgVision3V3Buff/CoinLabel  label \"2\"");
        // bought, the host is ready: the section starts, its monster is fought down
        WaitFor("[DlgVision3V3Start]");
        KillMonster(UEBloodArenaMan.BLOOD_MAP_ID, 0);

        // passed: its award, then the second section's choice with 2 more tokens; a buff it has not is refused
        RunUntil(delegate { return role.CountItem(TOKEN) == 8 + 2; });
        WaitFor("DlgVision3V3Buff/CoinLabel  label \"4\"");
        UEC2SCmd.BloodArenaBuffBuy(999, 1);
        WaitFor("The buff could not be bought.");
        // the other buff costs 8: the 4 tokens short are paid in bound cash
        long bindCash = role.BindCash;
        Do("click DlgVision3V3Buff/GridView/_uiGridBase/1/BuffBuyBtn");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return role.BindCash == bindCash - 4; });
        KillMonster(UEBloodArenaMan.BLOOD_MAP_ID, 0);

        // the last section passed: the result
        WaitFor("[DlgVision3V3Result]");
        Assert.Equal(8 + 2 + 3, role.CountItem(TOKEN));
    }

    [Fact]
    public void TheFestivalBattleIsRefusedBelowItsTierAndJoinedThroughTheSameQueue()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenActivity(3);
        WaitFor("[DlgActivityFestivalBattle]");
        // its one tier asks level 20
        Do("click DlgActivityFestivalBattle/JoinBtn");
        WaitFor("label \"Your level is too low for this battlefield tier\"");
        Assert.Equal(0u, role.PvpQueue);

        // its store: a Chaos Crystal for 3 of the 8 tokens
        Do("click DlgActivityFestivalBattle/ExchangeBtn");
        WaitFor("DlgExchange/TypeInfo/NameLabel  label \"Festival Store\"");
        Do("click DlgExchange/ItemView/_uiGridBase/1");
        Do("click DlgExchange/ExchangeBtn");
        RunUntil(delegate { return role.CountItem(TOKEN) == 8 - 3; });
        Assert.Equal(1, role.CountItem(46102));
        Do("click DlgExchangeMain/CloseButton");

        role.Level = 20;
        Do("click DlgActivityFestivalBattle/JoinBtn");
        WaitFor("DlgActivityFestivalBattle/CancelBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == (int)UEBattleMan.FESTIVAL_BATTLE_INSTANCEID; });
        WaitFor("[DlgBattleStart]");
        Assert.Equal(UEBattleMan.FESTIVAL_BATTLE_INSTANCEID, role.PvpFighter.Round.Tid);
    }

    [Fact]
    public void TheSectionsPassedBeforeAreSweptOnceADayForBoundCash()
    {
        mServer.Settings.Level = 30;
        mServer.Settings.CashAdd = 2000;       // VIP 4, whose level sweeps the blood arena
        CreateRole("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.BloodPassed = 3;                  // both sections, on another day
        long bindCash = role.BindCash;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        OpenActivity(2);
        WaitFor("DlgVision3V3/sectionLabel  label \"Best: section 2\"");
        Do("click DlgVision3V3/swapButton");
        Do("click DlgMsgBox/_btnOK");
        // both swept for their 20 and 30 bound cash, their awards given
        RunUntil(delegate { return role.BloodPassedToday == 3; });
        Assert.Equal(bindCash - 50, role.BindCash);
        Assert.Equal(8 + 2 + 3, role.CountItem(TOKEN));

        // nothing is left to sweep today
        UEC2SCmd.BloodArenaWipe();
        RunFrames(10);
        Assert.Equal(bindCash - 50, role.BindCash);
    }

    [Fact]
    public void TheChaosWarIsQueuedForFoughtUntilItsTimeIsOverAndItsItemsAwarded()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenActivity(4);
        WaitFor("DlgChaosBattle/StateLabel  label \"Not queued\"");
        Do("click DlgChaosBattle/JoinBtn");
        WaitFor("DlgChaosBattle/StateLabel  label \"In the queue\"");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == (int)UEChaorsWarMan.CHAORS_WAR_INSTANCEID; });
        WaitFor("[DlgBattleStart]");
        // its safe zone, one of its map's (UIData ChaosWar), kept for the map until its time comes
        UEChaorsWarMan war = UEGlobal.GetChaorsWarMan();
        RunUntil(delegate { return war.mUIChaosWar != null; });
        Assert.True(war.showSaveArenaTick);
        Assert.Contains(UIDataUtil.GetLstChaosWar(), delegate(UIDataChaosWar z) { return z.ArenaId == 7250 && z.x == war.mUIChaosWar.worldCenter.x && z.width == war.mUIChaosWar.length; });

        // its time over, no kills: the first band, 3 of the war's 10 a day and a Battle Token
        WaitFor("DlgChaosBattleResult/RemainLabel  label \"7\"");
        Assert.Equal(3, role.CountItem(46102));
        Assert.Equal(8 + 1, role.CountItem(TOKEN));
        Do("click DlgChaosBattleResult/LeaveBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == 4; });
    }

    [Fact]
    public void LadderChallengesClimbPastTheWeakerShadowsUntilTheDaysAreUsed()
    {
        mServer.Settings.Level = 30;
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        long bindCash = role.BindCash;
        OpenActivity(5);
        WaitFor("DlgArenaOffLine/TimesLabel  label \"2/2\"");

        // below the ladder, the level-21 shadow of rank 30 is beaten: its place, a new best and its rise award
        Do("click DlgArenaOffLine/ChallengeBtn");
        WaitFor("[DlgArenaResult]");
        string screen = WaitFor("DlgArenaBestRanking/RankLabel  label \"30\"");
        Assert.True(UEGlobal.GetUIMan().GetDialog<DlgArenaResult>().WinRoot.activeSelf);
        Assert.Equal(30, role.LadderBest);
        Assert.True(role.BindCash > bindCash);
        Assert.Contains("BindCashLabel  label \"" + (role.BindCash - bindCash) + "\"", screen);
        WaitFor("DlgArenaOffLine/TimesLabel  label \"1/2\"");
        Do("click DlgArenaOffLine/ChallengeBtn");
        RunUntil(delegate { return role.LadderBest == 29; });

        // the day's challenges used: refused, nothing changes
        WaitFor("DlgArenaOffLine/TimesLabel  label \"0/2\"");
        UEGlobal.GetSession().SendGameData(new UEGSC2SEnterPVPLadderCombat());
        RunFrames(10);
        Assert.Equal(29, role.LadderBest);
        Assert.Equal(2, role.LadderChallenges);
    }

    [Fact]
    public void LadderChallengesAreBoughtAtTheDaysRisingPricesWhileTheCashLasts()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.BindCash = 5;
        role.Cash = 30;
        OpenActivity(5);
        WaitFor("DlgArenaOffLine/TimesLabel  label \"2/2\"");
        Do("click DlgArenaOffLine/BuyTimesBtn");
        WaitFor("DlgArenaOffLine/TimesLabel  label \"3/3\"");
        Assert.Equal(0, role.BindCash);
        Assert.Equal(25, role.Cash);
        Do("click DlgArenaOffLine/BuyTimesBtn");
        WaitFor("DlgArenaOffLine/TimesLabel  label \"4/4\"");
        Assert.Equal(5, role.Cash);

        // the third costs 40: too little cash, nothing bought
        Do("click DlgArenaOffLine/BuyTimesBtn");
        RunFrames(10);
        Assert.Equal(5, role.Cash);
        Assert.Equal(2, role.LadderBought);
        WaitFor("DlgArenaOffLine/TimesLabel  label \"4/4\"");
    }

    [Fact]
    public void TheArenaIsQueuedForLeftAndFoughtWithItsWinCounted()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenActivity(6);
        WaitFor("DlgArena3V3/TodayLabel  label \"0/0\"");
        Do("click DlgArena3V3/JoinBtn");
        WaitFor("DlgArena3V3/CancelBtn");
        Do("click DlgArena3V3/CancelBtn");
        RunUntil(delegate { return role.PvpQueue == 0; });
        WaitFor("DlgArena3V3/JoinBtn");

        // queued again, matched with those there are: the arena, its start, and after its time the result
        Do("click DlgArena3V3/JoinBtn");
        RunUntil(delegate { return UEGlobal.GetCurWorld().InstanceID == (int)DlgArena3V3.ARENA_3V3_INSTANCE_ID; });
        WaitFor("[DlgArena3V3Start]");
        WaitFor("[DlgArena3V3Result]");
        Assert.True(UEGlobal.GetUIMan().GetDialog<DlgArena3V3Result>().WinRoot.activeSelf);
        Assert.Equal(new int[] { 1, 1, 1, 1 }, role.ArenaTimes);
        Assert.Equal(1, UEGlobal.GetArenaMan().TodayWinNum);
    }

    [Fact]
    public void ArenaTicketsAreBoughtAtTheirPricesAndTodaysRecordResetForCash()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        role.Money = 150;
        role.Cash = 15;
        role.BindCash = 0;
        OpenActivity(6);
        WaitFor("DlgArena3V3/TodayLabel  label \"0/0\"");
        Do("click DlgArena3V3/TicketBtn");
        WaitFor("DlgArena3V3Ticket/MoneyPriceLabel  label \"100\"");
        Do("click DlgArena3V3Ticket/MoneyBtn");
        RunUntil(delegate { return UEGlobal.GetUIMan().GetDialog<DlgArena3V3Ticket>() == null; });
        Assert.Equal(1, role.CountItem(46103));
        Assert.Equal(50, role.Money);
        Do("click DlgArena3V3/TicketBtn");
        Do("click DlgArena3V3Ticket/CashBtn");
        RunUntil(delegate { return UEGlobal.GetUIMan().GetDialog<DlgArena3V3Ticket>() == null; });
        Assert.Equal(1, role.CountItem(46104));
        Assert.Equal(5, role.Cash);

        // too little money: no ticket, the dialog stays
        Do("click DlgArena3V3/TicketBtn");
        Do("click DlgArena3V3Ticket/MoneyBtn");
        RunFrames(10);
        Assert.True(UEGlobal.GetUIMan().GetDialog<DlgArena3V3Ticket>().IsShow());
        Assert.Equal(1, role.CountItem(46103));
        Do("click DlgArena3V3Ticket/CloseButton");

        // a win in two fights today, reset for the first reset's 5 cash; with no fight left to reset, refused
        role.ArenaTimes = new int[] { 1, 2, 1, 2 };
        Do("click DlgArena3V3/ResetBtn");
        WaitFor("DlgArena3V3/ResetLabel  label \"1\"");
        Assert.Equal(new int[] { 0, 0, 1, 2 }, role.ArenaTimes);
        Assert.Equal(0, role.Cash);
        role.Cash = 10;
        Do("click DlgArena3V3/ResetBtn");
        RunFrames(10);
        Assert.Equal(1, role.ArenaResets);
        Assert.Equal(10, role.Cash);
    }
}
