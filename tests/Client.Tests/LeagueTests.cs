using System;
using System.IO;
using System.Text;
using GNET;
using Xunit;

// The league at the Player against the game server stand-in: founding a league, and
// finding one and joining it, with the other roles on other accounts (GameServerTests.TestLink).
public class LeagueTests : ClientTest
{
    GameServerTests.TestLink mFounder = new GameServerTests.TestLink();
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    public LeagueTests()
    {
        mServer.Settings.Level = 10;
        mServer.Settings.Money = 50000;
    }

    // a role of another account in the world
    static long EnterOther(GameServerTests.TestLink link, GameServer server, string account, string name)
    {
        link.SignIn(server, account, "pw");
        long id = link.CreateRole(name, 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = id;
        link.Send(select);
        Assert.Equal(0, link.Receive<SelectRole_Re>().retcode);
        return id;
    }

    // DlgLeagueCreate's command from a role on a TestLink
    static void Found(GameServerTests.TestLink link, string name)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        byte[] bytes = Encoding.Unicode.GetBytes(name);
        bw.Write(bytes.Length);
        bw.Write(bytes);
        bw.Write(0);
        UEGSC2SLeagueOP cmd = new UEGSC2SLeagueOP();
        cmd.leagueCmdID = 1;
        cmd.content = ms.ToArray();
        cmd.len = (uint)cmd.content.Length;
        LineData data = new LineData();
        data.command_data = cmd.Marshal();
        link.Send(data);
    }

    void OpenLeague()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonLeague");
    }

    [Fact]
    public void FoundingTakesTheConfigsMoneyAndATakenNameIsRefused()
    {
        EnterOther(mFounder, mServer, "founder", "Founder");
        Found(mFounder, "Dawn");
        RunUntil(delegate { return ServerRole("founder").LeagueId != 0; });

        EnterWorld("hero", "Hero");
        OpenLeague();
        WaitFor("[DlgLeagueJoinOrCreate]");
        Do("click DlgLeagueJoinOrCreate/CreateBtn");
        Assert.Contains("DlgLeagueCreate/CostLabel  label \"10000\"", WaitFor("[DlgLeagueCreate]"));
        // a name another league has: not answered, nothing taken
        Do("type DlgLeagueCreate/NameInput Dawn");
        Do("click DlgLeagueCreate/CreateBtn");
        Do("wait 1");
        Assert.Null(UEGlobal.GetHostLeague());
        Assert.Equal(50000, ServerRole("hero").Money);

        FoundAtPlayer("Dusk");
        Assert.Equal("Dusk", UEGlobal.GetHostLeague().GetName());
        Assert.Equal(40000, ServerRole("hero").Money);
        OpenLeague();
        WaitFor("[DlgLeagueMain]");
    }

    [Fact]
    public void AnApplicationIsListedAndTheOfficersAuditJoinsTheLeague()
    {
        long founder = EnterOther(mFounder, mServer, "founder", "Founder");
        Found(mFounder, "Dawn");
        EnterOther(mOther, mServer, "other", "Other");
        Found(mOther, "Dusk");
        RunUntil(delegate { return ServerRole("other").LeagueId != 0; });

        EnterWorld("hero", "Hero");
        long hero = ServerRole("hero").Id;
        OpenLeague();
        WaitFor("[DlgLeagueJoinOrCreate]");
        Do("click DlgLeagueJoinOrCreate/JoinBtn");
        string screen = WaitFor("_uiGridBase/1/LeagueName");
        Assert.Contains("PageLabel  label \"1/1\"", screen);
        Assert.Contains("_uiGridBase/0/LeagueName  label \"Dawn\"", screen);
        Assert.Contains("_uiGridBase/1/LeagueName  label \"Dusk\"", screen);
        Assert.Contains("_uiGridBase/1/ChairmanName  label \"Other\"", screen);
        Do("click DlgLeagueJoin/LeaguesScrollView/_uiGridBase/0/JoinBtn");
        // the list again: the server marks the league applied to
        Do("click DlgLeagueJoin/CloseButton");
        OpenLeague();
        WaitFor("[DlgLeagueJoinOrCreate]");
        Do("click DlgLeagueJoinOrCreate/JoinBtn");
        screen = WaitFor("_uiGridBase/1/LeagueName");
        Assert.DoesNotContain("_uiGridBase/0/JoinBtn", screen);
        Assert.Contains("_uiGridBase/1/JoinBtn", screen);

        // the other league's leader has no application of this role to audit
        LeagueAuditApply audit = new LeagueAuditApply();
        audit.apply_player_id = hero;
        audit.bAgree = 1;
        mOther.Send(audit);
        mFounder.Send(audit);
        RunUntil(delegate { return UEGlobal.GetHostLeague() != null && UEGlobal.GetHostLeague().IsDetialed(); });
        Assert.Equal("Dawn", UEGlobal.GetHostLeague().GetName());
        Assert.Equal(2, UEGlobal.GetHostLeague().GetDetail().GetMembers().Count);
        Assert.Equal(founder, UEGlobal.GetHostLeague().GetChairmanId());

        // a role in a league applying again is refused
        UEGlobal.GetLeagueMan().RequestJoinLeague(ServerRole("other").LeagueId);
        WaitFor("Your application to the league was refused.");
    }

    // the host founds a league at DlgLeagueCreate
    void FoundAtPlayer(string name)
    {
        OpenLeague();
        Do("click DlgLeagueJoinOrCreate/CreateBtn");
        WaitFor("[DlgLeagueCreate]");
        Do("type DlgLeagueCreate/NameInput " + name);
        Do("click DlgLeagueCreate/CreateBtn");
        RunUntil(delegate { return UEGlobal.GetHostLeague() != null && UEGlobal.GetHostLeague().IsDetialed(); });
    }

    [Fact]
    public void TheLeaderPostsANoticeDonatesRaisesTheLevelAndRenamesTheLeague()
    {
        EnterOther(mFounder, mServer, "founder", "Founder");
        Found(mFounder, "Dawn");
        EnterWorld("hero", "Hero");
        FoundAtPlayer("Dusk");

        OpenLeague();
        string screen = WaitFor("DlgLeague/NameLabel  label \"Dusk\"");
        Assert.Contains("DlgLeague/LvLabel  label \"1\"", screen);
        Do("type DlgLeague/AnnounceInput Meet at dusk");
        Do("click DlgLeague/SureBtn");
        WaitFor("DlgLeague/AnnoucementLabel  label \"Meet at dusk\"");

        // the level asks 200 experience and 300 funds (LEAGUE_CONFIG); a donation of 300 gives both
        Do("click DlgLeague/LevelBtn");
        WaitFor("The league needs 200 more experience and 300 more funds.");
        WaitFor("DlgLeague/LeagueDonationCounterLabel  label \"0/1\"");
        Do("click DlgLeague/DonationBtn");
        Assert.Contains("DlgLeagueDonation/Donation3/CostLabel  label \"300\"", WaitFor("[DlgLeagueDonation]"));
        Do("click DlgLeagueDonation/Donation3/DonateBtn");
        RunUntil(delegate { return UEGlobal.GetHostTaskMan().IsTaskComplete(885, 1); });
        Assert.Equal(40000 - 300, ServerRole("hero").Money);
        OpenLeague();
        WaitFor("DlgLeague/MoneyProgressLabel  label \"300\"");
        WaitFor("DlgLeague/LeagueDonationCounterLabel  label \"1/1\"");
        // today's donation is done: a second is refused
        Do("click DlgLeague/DonationBtn");
        WaitFor("[DlgLeagueDonation]");
        Do("click DlgLeagueDonation/Donation1/DonateBtn");
        RunFrames(20);
        Assert.Equal(40000 - 300, ServerRole("hero").Money);
        OpenLeague();
        Do("click DlgLeague/LevelBtn");
        WaitFor("[DlgMsgBox]");
        Do("click DlgMsgBox/_btnOK");
        WaitFor("DlgLeague/LvLabel  label \"2\"");
        Assert.Contains("DlgLeague/MoneyProgressLabel  label \"0\"", Screen());

        // another league's name is refused
        Do("click DlgLeague/ChangeNameBtn");
        WaitFor("[DlgLeagueChangeName]");
        Do("type DlgLeagueChangeName/NameInput Dawn");
        Do("click DlgLeagueChangeName/SureBtn");
        WaitFor("Another league has this name");
        Assert.Equal("Dusk", UEGlobal.GetHostLeague().GetName());
        Do("click DlgLeagueMain/CloseButton");
        OpenLeague();
        Do("click DlgLeague/ChangeNameBtn");
        WaitFor("[DlgLeagueChangeName]");
        Do("type DlgLeagueChangeName/NameInput Riders");
        Do("click DlgLeagueChangeName/SureBtn");
        RunUntil(delegate { return UEGlobal.GetHostLeague().GetName() == "Riders"; });
    }

    static void Apply(GameServerTests.TestLink link, long leagueId)
    {
        LeagueApplyJoin apply = new LeagueApplyJoin();
        apply.league_id = leagueId;
        link.Send(apply);
    }

    [Fact]
    public void TheLeaderAcceptsApplicantsPromotesWithinTheRanksRoomAndHandsOverBeforeLeaving()
    {
        EnterWorld("hero", "Hero");
        FoundAtPlayer("Dusk");
        long dusk = ServerRole("hero").LeagueId;
        EnterOther(mFounder, mServer, "second", "Second");
        long other = EnterOther(mOther, mServer, "other", "Other");
        Apply(mFounder, dusk);
        Apply(mOther, dusk);

        OpenLeague();
        WaitFor("[DlgLeagueMain]");
        Do("click DlgLeagueMain/_gridViewTab/_uiGridBase/1");
        WaitFor("[DlgLeagueMemberMain]");
        Do("click DlgLeagueMemberMain/_gridViewTab/_uiGridBase/1");
        Assert.Contains("LeaguesScrollView/_uiGridBase/0/PlayerName  label \"Other\"", WaitFor("LeaguesScrollView/_uiGridBase/1/PlayerName"));
        Do("click DlgLeagueApplyList/LeaguesScrollView/_uiGridBase/0/YesBtn");
        WaitFor("DlgLeagueApplyList/LeaguesScrollView/_uiGridBase/0/PlayerName  label \"Second\"");
        Do("click DlgLeagueApplyList/LeaguesScrollView/_uiGridBase/0/YesBtn");
        RunUntil(delegate { return UEGlobal.GetHostLeague().GetDetail().GetMembers().Count == 3; });

        Do("click DlgLeagueMemberMain/_gridViewTab/_uiGridBase/0");
        string screen = WaitFor("MemberScrollView/_uiGridBase/2/PlayerName");
        Assert.Contains("_uiGridBase/0/CasteLabel  label \"Leader\"", screen);
        Assert.Contains("_uiGridBase/1/PlayerName  label \"Other\"", screen);
        // the members come whole: one page
        Assert.Contains("DlgLeagueMember/PageLabel  label \"1/1\"", screen);
        Assert.Contains("DlgLeagueMember/PageDownBtn  button (disabled)", screen);

        // a level 1 league has room for one elite (LEAGUE_CONFIG caste_2_num)
        Do("click DlgLeagueMember/MemberScrollView/_uiGridBase/1/ImproveBtn");
        WaitFor("_uiGridBase/1/CasteLabel  label \"Elite\"");
        Do("click DlgLeagueMember/MemberScrollView/_uiGridBase/2/ImproveBtn");
        WaitFor("No more members may hold this rank at the league's level");
        Assert.Equal(1, (int)ServerRole("second").LeagueCaste);

        // the joins, the promotion and an expulsion each tell the members: the league's records
        Do("click DlgLeagueMember/MemberScrollView/_uiGridBase/2/FireBtn");
        WaitFor("Put Second out of the league?");
        Do("click DlgMsgBox/_btnYes");
        RunUntil(delegate { return UEGlobal.GetChatMan().GetChannelMsgs(UENetDef.ChatChannel.LEAGUE).Count == 4; });
        Do("click DlgLeagueMemberMain/_gridViewTab/_uiGridBase/3");
        screen = WaitFor("Hero expelled Second from the league.");
        Assert.Contains("Hero accepted Other's request to join the league.", screen);
        Assert.Contains("Hero promoted Other to Elite.", screen);
        Do("click DlgLeagueMemberMain/_gridViewTab/_uiGridBase/0");

        // the leadership handed over, the host is a member and may leave
        Do("click DlgLeagueMember/MemberScrollView/_uiGridBase/1/TransBtn");
        WaitFor("Hand the league over to Other?");
        Do("click DlgMsgBox/_btnYes");
        WaitFor("DlgLeagueMember/QuitBtn");
        Assert.Equal(other, UEGlobal.GetHostLeague().GetChairmanId());
        Do("click DlgLeagueMember/QuitBtn");
        WaitFor("Leave the league?");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return UEGlobal.GetHostLeague() == null; });
        Assert.Equal(0, ServerRole("hero").LeagueId);
        Assert.Equal(5, (int)ServerRole("other").LeagueCaste);
        Assert.Equal(0, ServerRole("second").LeagueId);
    }

    [Fact]
    public void AnInvitedPlayerJoinsApplicantsAreAllRefusedAndTheRanksRightsAreSet()
    {
        EnterWorld("hero", "Hero");
        FoundAtPlayer("Dusk");
        long dusk = ServerRole("hero").LeagueId;
        long other = EnterOther(mOther, mServer, "other", "Other");
        EnterOther(mFounder, mServer, "second", "Second");
        RunUntil(delegate { return UEGlobal.GetElsePlayer(other) != null; });

        // the target menu's invite, answered by the invited role: refused (the leader is told), then
        // accepted
        Assert.True(UEGlobal.GetHostPlayer().UCSelectTarget(other));
        WaitFor("DlgTargetMain/NormalTarget/_operateBtn");
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        WaitFor("[DlgTargetMenu]");
        Do("click DlgTargetMenu/_leagueInviteBtn");
        AgreeJoinLeague agree = new AgreeJoinLeague();
        agree.league_id = dusk;
        agree.inviter_id = ServerRole("hero").Id;
        RunFrames(30);
        mOther.Send(agree);
        WaitFor("Other declined to join your league.");
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        WaitFor("[DlgTargetMenu]");
        Do("click DlgTargetMenu/_leagueInviteBtn");
        agree.agree = 1;
        RunFrames(30);
        mOther.Send(agree);
        RunUntil(delegate { return UEGlobal.GetHostLeague().GetDetail().GetMembers().Count == 2; });
        RunUntil(delegate { return UEGlobal.GetChatMan().GetChannelMsgs(UENetDef.ChatChannel.LEAGUE).Count == 1; });
        Assert.Equal("Other joined the league on Hero's invitation.", UEGlobal.GetChatMan().GetChannelMsgs(UENetDef.ChatChannel.LEAGUE)[0].msg);
        // one in a league is not invited again
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        WaitFor("[DlgTargetMenu]");
        Do("click DlgTargetMenu/_leagueInviteBtn");
        WaitFor("Other is already in a league.");

        Apply(mFounder, dusk);
        OpenLeague();
        WaitFor("[DlgLeagueMain]");
        Do("click DlgLeagueMain/_gridViewTab/_uiGridBase/1");
        WaitFor("[DlgLeagueMemberMain]");
        Do("click DlgLeagueMemberMain/_gridViewTab/_uiGridBase/1");
        WaitFor("LeaguesScrollView/_uiGridBase/0/PlayerName  label \"Second\"");
        Do("click DlgLeagueApplyList/AllRefuseBtn");
        WaitFor("DlgLeagueApplyList/TipLabel");
        Assert.DoesNotContain("LeaguesScrollView/_uiGridBase/0/PlayerName", Screen());

        // members lose the chat right: set when the ranks page closes
        Assert.True(UELeagueUtils.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_CHAT, LEAGUE_CASTES.CASTE_MEMBER));
        Do("click DlgLeagueMemberMain/_gridViewTab/_uiGridBase/2");
        string screen = WaitFor("[DlgLeaguePower]");
        Assert.Contains("_uiGridBase/0/NameLabel  label \"Speak in league chat\"", screen);
        Do("click DlgLeaguePower/ScrollView/_uiGridBase/0/CheckView/_uiGrid/5/CheckBox");
        WaitFor("You can only set the rights of ranks below your own.");
        Do("click DlgLeaguePower/ScrollView/_uiGridBase/0/CheckView/_uiGrid/1/CheckBox");
        Do("click DlgLeagueMemberMain/_gridViewTab/_uiGridBase/0");
        RunUntil(delegate { return !UELeagueUtils.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_CHAT, LEAGUE_CASTES.CASTE_MEMBER); });
        Assert.True(UELeagueUtils.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_CHAT, LEAGUE_CASTES.CASTE_ELITE));
    }

    // the host joins Dawn, which a role of another account founded, as a plain member
    void JoinFoundersLeague()
    {
        EnterOther(mFounder, mServer, "founder", "Founder");
        Found(mFounder, "Dawn");
        RunUntil(delegate { return ServerRole("founder").LeagueId != 0; });
        EnterWorld("hero", "Hero");
        UEGlobal.GetLeagueMan().RequestJoinLeague(ServerRole("founder").LeagueId);
        LeagueAuditApply audit = new LeagueAuditApply();
        audit.apply_player_id = ServerRole("hero").Id;
        audit.bAgree = 1;
        RunFrames(30);
        mFounder.Send(audit);
        RunUntil(delegate { return UEGlobal.GetHostLeague() != null && UEGlobal.GetHostLeague().IsDetialed(); });
    }

    // the role a league's leader invites answers in the message centre: refused it stays out, its
    // acceptance of the next invite makes it a member
    [Fact]
    public void TheInvitedRoleRefusesThenAcceptsInTheMessageCentre()
    {
        EnterWorld("hero", "Hero");
        EnterOther(mFounder, mServer, "founder", "Founder");
        Found(mFounder, "Dawn");
        RunUntil(delegate { return ServerRole("founder").LeagueId != 0; });
        LeagueInvite invite = new LeagueInvite();
        invite.target_player_id = ServerRole("hero").Id;
        mFounder.Send(invite);
        WaitFor("DlgInviteMessage/MessageLabel  label \"Founder invites you to join their league.\"");
        Do("click DlgInviteMessage/RefuseBtn");
        RunUntil(delegate { return ServerLeague.Leagues(mServer)[0].Invited.Count == 0; });
        Assert.Equal(0, ServerRole("hero").LeagueId);

        mFounder.Send(invite);
        WaitFor("[DlgInviteMessage]");
        Do("click DlgInviteMessage/AcceptBtn");
        RunUntil(delegate { return UEGlobal.GetHostLeague() != null && UEGlobal.GetHostLeague().GetName() == "Dawn"; });
        Assert.Equal(ServerRole("founder").LeagueId, ServerRole("hero").LeagueId);
    }

    [Fact]
    public void AMemberImpeachesTheLeaderOnlyWhileTheLeaderIsAway()
    {
        JoinFoundersLeague();

        // the leader is in the world: no impeachment
        OpenLeague();
        WaitFor("DlgLeague/NameLabel  label \"Dawn\"");
        Assert.DoesNotContain("DlgLeague/AccuseBtn", Screen());
        Do("click DlgLeagueMain/CloseButton");

        PlayerLogout logout = new PlayerLogout();
        logout.type = LogoutType.FULL;
        mFounder.Send(logout);
        RunFrames(30);
        OpenLeague();
        WaitFor("DlgLeague/AccuseBtn  button\n");
        Do("click DlgLeague/AccuseBtn");
        WaitFor("[DlgMsgBox]");
        Do("click DlgMsgBox/_btnYes");
        WaitFor("DlgLeague/AccuseBtn  button (disabled)");
        WaitFor("DlgLeague/AccuseTime_Label  label \"23 hours left\"");
    }

    [Fact]
    public void EachAltarTakesItsOfferingOnceAndOneTheBagCannotPayIsRefused()
    {
        // two candles: short of the candle offering's three
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] / 1000 != 41; });
        mServer.Settings.BagItems.Find(delegate(int[] item) { return item[0] == 41102; })[1] = 2;
        EnterWorld("hero", "Hero");
        FoundAtPlayer("Dusk");
        RunUntil(delegate { return UEGlobal.GetSacrificeMan().GetAltars().Count == 2; });

        OpenLeague();
        WaitFor("[DlgLeagueMain]");
        Do("click DlgLeagueMain/_gridViewTab/_uiGridBase/3");
        string screen = WaitFor("DlgLeagueSacrifice/AltarView/_uiGridBase/1");
        int incense = screen.Contains("DlgLeagueSacrifice/DescLabel  label \"Altar Incense x2\"") ? 0 : 1;
        Do("click DlgLeagueSacrifice/AltarView/_uiGridBase/" + incense);
        WaitFor("DlgLeagueSacrifice/DescLabel  label \"Altar Incense x2\"");
        Do("click DlgLeagueSacrifice/SacrificeBtn");
        RunUntil(delegate { return !Screen().Contains("DlgLeagueSacrifice/SacrificeBtn"); });
        Assert.Equal(2, ServerRole("hero").CountItem(41101));

        Do("click DlgLeagueSacrifice/AltarView/_uiGridBase/" + (1 - incense));
        WaitFor("DlgLeagueSacrifice/DescLabel  label \"Altar Candle x3\"");
        Do("click DlgLeagueSacrifice/SacrificeBtn");
        WaitFor("You do not have what this offering asks.");
        Assert.Equal(2, ServerRole("hero").CountItem(41102));
    }

    // the leader's call for help at an altar comes to a member as the league chat's link, whose tap
    // pays the offering from the member's bag and the leader's altar is done; a second tap is refused
    [Fact]
    public void AMemberHelpsTheLeadersAltarFromTheLeagueChatLink()
    {
        JoinFoundersLeague();
        LineData data = new LineData();
        data.command_data = new UEGSC2SGetSacrificeData().Marshal();
        mFounder.Send(data);
        UEGSC2SReleaseSacrificeHelpInfo release = new UEGSC2SReleaseSacrificeHelpInfo();
        data.command_data = release.Marshal();
        mFounder.Send(data);
        Do("click DlgMain/FriendBtn");
        Do("click DlgChatMain/ChannelTab/_uiGridBase/2");
        WaitFor("DlgChatMain/LinkBtn  button");
        Do("click DlgChatMain/LinkBtn");
        RunUntil(delegate { return ServerRole("founder").SacrificesDone[0]; });
        SACRIFICE_CONFIG offering = UESacrificeMan.GetSacrificeConfig(ServerRole("founder").Sacrifices[0]);
        Assert.Equal(offering.info.ItemId == 41101 ? 4 - 2 : 5 - 3, ServerRole("hero").CountItem(offering.info.ItemId));
        Do("click DlgChatMain/LinkBtn");
        WaitFor("A condition for this is not met");
    }

    [Fact]
    public void GuildSkillsCostContributionAndTheDailyWelfareIsTakenOnce()
    {
        mServer.Settings.LeagueContribution = 120;
        EnterWorld("hero", "Hero");
        FoundAtPlayer("Dusk");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_skillButton");
        WaitFor("[DlgSkillActive]");
        Do("click DlgSkillMain/_gridViewTab/_uiGridBase/3");
        WaitFor("[DlgLeagueSkill]");

        // the leader's welfare: 5 tomes for 30 contribution, once a day
        Do("click DlgLeagueSkill/GetLeagueWelfareBtn");
        WaitFor("[DlgLeagueWelfare]");
        Do("click DlgLeagueWelfare/AwardGridVeiw/_uiGridBase/4/CostRepuBtn");
        RunUntil(delegate { return ServerRole("hero").CountItem(41201) == 5 && ServerRole("hero").LeagueContribution == 90; });
        Do("click DlgLeagueWelfare/AwardGridVeiw/_uiGridBase/4/CostRepuBtn");
        WaitFor("That can't be done.");
        Assert.Equal(5, ServerRole("hero").CountItem(41201));
        Do("click DlgLeagueWelfare/CloseButton");

        // Guild Might: level 1 free, 2 for 80; 3 for 160 is more than is left
        Do("click DlgLeagueSkill/SkillView/_uiGrid/1");
        WaitFor("\"Guild Might\"");
        Do("click DlgLeagueSkill/UpgradeBtn");
        // learnt, its buff makes it active, and shows in the main screen's buff list
        RunUntil(delegate { return !UEGlobal.GetSkillLeagueMan().GetSkillByID(41302).IsLocked(); });
        WaitFor("DlgMain/HostBuff/BuffView/_uiGridBase/0/IconSprite  sprite guild_might");
        Do("click DlgLeagueSkill/UpgradeBtn");
        RunUntil(delegate { return UEGlobal.GetSkillLeagueMan().GetSkillByID(41302).GetSkillLevel() == 2; });
        Assert.Equal(10, ServerRole("hero").LeagueContribution);
        Do("click DlgLeagueSkill/UpgradeBtn");
        WaitFor("You have too little contribution.");
        Assert.Equal(2, ServerRole("hero").Skills[41302]);
    }

    // the second dinner sitting of LEAGUE_ACTIVITY_CONFIG (the client's and the stand-in's) set to
    // run today from a minute ago to the day's end, the first one tomorrow; the shipped ones again
    // when done
    static void DinnerNow(bool now)
    {
        LEAGUE_ACTIVITY_CONFIG[] configs = { UEDataUtil.GetLeagueActivityConfig(),
            (LEAGUE_ACTIVITY_CONFIG)ServerItem.Record(5493, ID_SPACE.ID_SPACE_CONFIG) };
        DateTime start = DateTime.Now.AddMinutes(-1);
        int today = start.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)start.DayOfWeek;
        foreach (LEAGUE_ACTIVITY_CONFIG config in configs)
        {
            config.banquet_start_time.weekday = now ? today % 7 + 1 : 6;
            config.banquet_start_time1.weekday = now ? today : 0;
            config.banquet_start_time1.hour = now ? start.Hour : 19;
            config.banquet_start_time1.minute = now ? start.Minute : 0;
            config.banquet_end_time1.hour = now ? 23 : 19;
            config.banquet_end_time1.minute = now ? 59 : 30;
        }
    }

    [Fact]
    public void AnOfficerHoldsTheDinnerInItsSittingAndRaisesItsLevelForCash()
    {
        mServer.Settings.Cash = 250;
        DinnerNow(true);
        try
        {
            EnterWorld("hero", "Hero");
            FoundAtPlayer("Dusk");
            // the client asks at the sitting: not held yet, the leader may hold it
            string screen = WaitFor("[DlgLeagueDinnerPush]");
            Assert.Contains("DlgLeagueDinnerPush/GrayBtn", screen);
            Do("click DlgLeagueDinnerPush/GrayBtn");
            RunUntil(delegate { return ServerRole("hero").Cash == 150; });
            Assert.Contains("DlgLeagueDinnerPush/GoldBtn", WaitFor("[DlgLeagueDinnerPush]"));
            Do("click DlgLeagueDinnerPush/GoldBtn");
            RunUntil(delegate { return ServerRole("hero").Cash == 50; });
            // a third level: too little cash
            Do("click DlgLeagueDinnerPush/GoldBtn");
            RunFrames(30);
            Assert.Equal(50, ServerRole("hero").Cash);
            // the push that this closed is not asked for again in the same sitting (checked each 10 s)
            RunFrames(400);
            Assert.DoesNotContain("[DlgLeagueDinnerPush]", Screen());
            // the boss tab lists the activity table's bosses at their summoning cost (KP/funds)
            OpenLeague();
            WaitFor("[DlgLeagueMain]");
            Do("click DlgLeagueMain/_gridViewTab/_uiGridBase/2");
            screen = WaitFor("BossScrollView/_uiGridBase/1/NameLabel");
            Assert.Contains("_uiGridBase/1/NameLabel  label \"Frost Wyrm\"", screen);
            Assert.Contains("_uiGridBase/1/CostLabel  label \"200/2000\"", screen);
        }
        finally
        {
            DinnerNow(false);
        }
    }

    // LEAGUE_ACTIVITY_CONFIG's war (the client's and the stand-in's) set to run today from a minute
    // ago for that many seconds, its purgatory war three days on; the shipped one again when done
    static void WarNow(int seconds)
    {
        LEAGUE_ACTIVITY_CONFIG[] configs = { UEDataUtil.GetLeagueActivityConfig(),
            (LEAGUE_ACTIVITY_CONFIG)ServerItem.Record(5493, ID_SPACE.ID_SPACE_CONFIG) };
        DateTime start = DateTime.Now.AddMinutes(-1);
        DateTime end = DateTime.Now.AddSeconds(seconds);
        int today = start.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)start.DayOfWeek;
        bool now = seconds > 0;
        foreach (LEAGUE_ACTIVITY_CONFIG config in configs)
        {
            config.freewar_start_week[0] = now ? today : 4;
            config.purgatory_war_start_weekday = now ? (today + 2) % 7 + 1 : 6;
            config.freewar_start_time.hour = now ? start.Hour : 20;
            config.freewar_start_time.minute = now ? start.Minute : 0;
            config.freewar_end_time.hour = now ? end.Hour : 21;
            config.freewar_end_time.minute = now ? end.Minute : 0;
            config.freewar_end_time.second = now ? end.Second : 0;
        }
    }

    [Fact]
    public void TheLeaderChoosesAWarMapAndIsToldTheWarsResultFromItsKills()
    {
        WarNow(40);
        try
        {
            long other = EnterOther(mOther, mServer, "other", "Other");
            EnterWorld("hero", "Hero");
            FoundAtPlayer("Dusk");
            Do("click DlgLeagueWarPush/GrayBtn");
            string screen = WaitFor("MapView/_uiGridBase/1/MapName");
            Assert.Contains("MapView/_uiGridBase/0/MapName  label \"Border Fort\"", screen);
            Assert.Contains("MapView/_uiGridBase/1/MapName  label \"River Keep\"", screen);
            // one out of the league may not choose for it
            SetLeagueActivity set = new SetLeagueActivity();
            set.activity_type = (int)UELeagueActivityMan.LeagueActivityType.War;
            set.inst_id = 4102;
            mOther.Send(set);
            RunFrames(30);
            Assert.DoesNotContain("NavigateBtn", Screen());
            Do("click DlgLeagueWarPush/MapView/_uiGridBase/1/ChooseBtn");
            screen = WaitFor("DlgLeagueWarPush/GoldBtn");
            Assert.Contains("MapView/_uiGridBase/1/NavigateBtn", screen);
            Assert.DoesNotContain("MapView/_uiGridBase/1/ChooseBtn", screen);
            // its NavigateBtn walks the leader through the capital's transfer point into River Keep
            Do("click DlgLeagueWarPush/MapView/_uiGridBase/1/NavigateBtn");
            RunUntil(delegate { return ServerRole("hero").InstanceId == 4102 && UEGlobal.GetCurWorld().InstanceID == 4102; });
            // and it arrives still in its league
            RunFrames(30);
            Assert.Equal("Dusk", UEGlobal.GetHostPlayer().GetLeague().GetName());

            // the leader kills one of another league in the war; when it ends, the client asks for
            // the war's configuration and the stand-in tells the result: 1 kill, the first place's KP
            Found(mOther, "Dawn");
            RunUntil(delegate { return ServerRole("other").LeagueId != 0; });
            ServerHud.Kill(mServer, LinkOf(ServerRole("other")), ServerRole("hero").Id);
            DateTime until = DateTime.Now.AddSeconds(90);
            while (!Screen().Contains("[DlgLeagueWarResult]") && DateTime.Now < until)
            {
                RunFrames(30);
            }
            // the winner's name is drawn once the league is known
            screen = WaitFor("DlgLeagueWarResult/LeagueName  label \"Dusk\"");
            Assert.Contains("DlgLeagueWarResult/Score  label \"1\"", screen);
            Assert.Contains("DlgLeagueWarResult/Kp  label \"400\"", screen);
            Assert.Equal(520, ServerRole("hero").LeagueContribution);
        }
        finally
        {
            WarNow(0);
        }
    }

    // the league of another account that won the war on River Keep (4102), a war on Border Fort
    // (4101) not yet over; the host then enters on River Keep, where it last stood
    void EnterOnAWarMapWon()
    {
        EnterOther(mOther, mServer, "other", "Other");
        Found(mOther, "Dusk");
        EnterOther(mFounder, mServer, "founder", "Founder");
        Found(mFounder, "Dawn");
        RunUntil(delegate { return ServerRole("founder").LeagueId != 0 && ServerRole("other").LeagueId != 0; });
        foreach (ServerLeague.League league in ServerLeague.Leagues(mServer))
        {
            league.WarMap = league.Name == "Dusk" ? 4102 : 4101;
            league.WarEnd = league.Name == "Dusk" ? DateTime.Now.AddMinutes(-1) : DateTime.Now.AddMinutes(10);
        }
        CreateRole("hero", "Hero");
        ServerRole("hero").InstanceId = 4102;
        Do("click DlgSelectRole/_enterGame");
    }

    // at a login the map's holder shows on the map there and on the world map's overlay; a war not over holds no map
    [Fact]
    public void TheWarMapsWinnerHoldsItOnTheMapAtALogin()
    {
        EnterOnAWarMapWon();
        WaitFor("[DlgMain]");
        RunUntil(delegate { string screen = Screen(); return !screen.Contains("[DlgLoading]") && !screen.Contains("[DlgSceneOpen]"); });
        Do("click DlgMain/_mapBtn");
        string screen = WaitFor("DlgMap/_OccupationLabel  label \"Dusk\"");
        Assert.Contains("DlgMap/_nameLabel  label \"River Keep\"", screen);
        Do("click DlgMap/_worldBtn");
        screen = WaitFor("Occupation_Node/4102/haveOccupation/leagueNameLabel  label \"Dusk\"");
        Assert.Contains("DlgMap/_Map/_worldMapContainer/Occupation_Node/4101/notOccupation  sprite", screen);
        Assert.DoesNotContain("Occupation_Node/4101/haveOccupation", screen);
        Assert.DoesNotContain("Occupation_Node/4102/notOccupation", screen);
    }

    // the war's result names the other league that won the map, which the client asks for by its
    // id (the host never opened it); an id of no league stays unknown
    [Fact]
    public void TheWarResultNamesTheOtherLeagueThatWonTheMap()
    {
        WarNow(40);
        try
        {
            long other = EnterOther(mOther, mServer, "other", "Other");
            Found(mOther, "Dusk");
            RunUntil(delegate { return ServerRole("other").LeagueId != 0; });
            EnterWorld("hero", "Hero");
            FoundAtPlayer("Dawn");
            SetLeagueActivity set = new SetLeagueActivity();
            set.activity_type = (int)UELeagueActivityMan.LeagueActivityType.War;
            set.inst_id = 4102;
            mOther.Send(set);
            UEC2SDlv.SetLeagueActivity(UELeagueActivityMan.LeagueActivityType.War, 2, 4102);
            RunUntil(delegate { return ServerLeague.Leagues(mServer).TrueForAll(delegate(ServerLeague.League l) { return l.WarMap == 4102; }); });
            ServerHud.Kill(mServer, LinkOf(ServerRole("hero")), other);
            DateTime until = DateTime.Now.AddSeconds(90);
            while (!Screen().Contains("[DlgLeagueWarResult]") && DateTime.Now < until)
            {
                RunFrames(30);
            }
            string screen = WaitFor("DlgLeagueWarResult/LeagueName  label \"Dusk\"");
            Assert.Contains("DlgLeagueWarResult/Score  label \"0\"", screen);
            UEGlobal.GetLeagueMan().RequestElsePlayerLeague(999);
            RunFrames(30);
            Assert.False(UEGlobal.GetLeagueMan().GetLeague(999L).IsBriefReady());
        }
        finally
        {
            WarNow(0);
        }
    }

    [Fact]
    public void TheWarInfoCountsDownToTheWarAndThePurgatoryWarTheStandInGives()
    {
        EnterWorld("hero", "Hero");
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/ButtonPVP");
        WaitFor("_uiGridBase/7/ActivityName  label \"League war\"");
        Do("click DlgArenaChoice/ActivityView/_uiGridBase/7");
        // days:hours:minutes:seconds, within the week: the war's from the activity table, the
        // purgatory war's from the stand-in's GetLeagueActivityCfg_Re (none would leave it at int.MaxValue)
        string screen = WaitFor("DlgLeagueWarInfo/PurgatoryLeftTime  label \"0");
        Assert.Matches("NormalLeftTime  label \"0[0-6]:", screen);
        Assert.Matches("PurgatoryLeftTime  label \"0[0-6]:", screen);
    }

    // the league's boss tab, the Stone Golem's cell
    void OpenBossTab()
    {
        OpenLeague();
        WaitFor("[DlgLeagueMain]");
        Do("click DlgLeagueMain/_gridViewTab/_uiGridBase/2");
        WaitFor("BossScrollView/_uiGridBase/0/CallLabel  label \"Summon\"");
    }

    // the leader's call button takes the Stone Golem's guide task and walks to the summoning stone,
    // whose gathering takes the summon's KP and funds and brings the boss where the leader stands: a
    // monster of each member there, one for all, which a member's strike hurts
    [Fact]
    public void TheLeaderSummonsTheLeagueBossThroughItsGuideTaskAndAMemberFightsIt()
    {
        EnterWorld("hero", "Hero");
        FoundAtPlayer("Dusk");
        ServerLeague.League league = ServerLeague.Leagues(mServer).Find(delegate(ServerLeague.League l) { return l.Name == "Dusk"; });
        league.Reputations[2] = 1000;		// its funds
        long other = EnterOther(mOther, mServer, "other", "Other");
        Apply(mOther, league.Id);
        RunUntil(delegate { return league.Applicants.Count == 1; });
        LeagueAuditApply audit = new LeagueAuditApply();
        audit.apply_player_id = other;
        audit.bAgree = 1;
        UEGlobal.GetSession().SendNetData(audit);
        RunUntil(delegate { return ServerRole("other").LeagueId == league.Id; });

        OpenBossTab();
        Do("click DlgLeagueBoss/BossScrollView/_uiGridBase/0/CallButton");
        WaitFor("[DlgLeagueBossActivity]");
        ServerWorld.Npc golem = league.Boss;
        RunUntil(delegate { return UEGlobal.GetNPC(golem.Id) != null; });
        Assert.Equal(20, ServerRole("hero").LeagueContribution);
        Assert.Equal(0, league.Reputations[2]);
        Assert.Contains(golem, ServerRole("other").Npcs);
        // the cell shows the fight under way (kills/calls), and offers no summon while it stands
        OpenLeague();
        WaitFor("[DlgLeagueMain]");
        Do("click DlgLeagueMain/_gridViewTab/_uiGridBase/2");
        string screen = WaitFor("BossScrollView/_uiGridBase/0/DoingNode  sprite");
        Assert.Contains("BossScrollView/_uiGridBase/0/CountLabel  label \"0/1\"", screen);
        Assert.DoesNotContain("BossScrollView/_uiGridBase/0/CallButton", screen);

        UEGSC2SCastSkill cast = new UEGSC2SCastSkill();
        cast.skill_id = 31001;
        cast.target = golem.Id;
        LineData data = new LineData();
        data.command_data = cast.Marshal();
        mOther.Send(data);
        RunUntil(delegate { return golem.Hp == golem.MaxHp - mServer.Settings.SkillDamage; });
        // the kill counts: the week's second summon is offered
        golem.Hp = 1;
        mOther.Send(data);
        screen = WaitFor("BossScrollView/_uiGridBase/0/CountLabel  label \"1/1\"");
        Assert.DoesNotContain("DoingNode", screen);
    }

    // a member without the summon right is told so at the boss's call button, and gathering the
    // stone with the guide task taken brings nothing
    [Fact]
    public void AMemberWithoutTheSummonRightIsRefused()
    {
        JoinFoundersLeague();

        OpenBossTab();
        Do("click DlgLeagueBoss/BossScrollView/_uiGridBase/0/CallButton");
        WaitFor("You have no right to summon the league boss.");
        UEC2SCmd.UEGSC2STaskNotify(TaskNotifyType.Accept, 39061);
        RunUntil(delegate { return ServerRole("hero").Tasks.ContainsKey(39061); });
        UEGlobal.GetHostPlayer().NavToPos(new UnityEngine.Vector3(8, 0, -4), 4, null, false, true, false);
        RunUntil(delegate { return !ServerRole("hero").Matters.Exists(delegate(ServerWorld.Matter m) { return m.Tid == 38031; }); });
        Assert.Null(ServerLeague.Leagues(mServer)[0].Boss);
        Assert.True(ServerRole("hero").Tasks.ContainsKey(39061));
    }
}
