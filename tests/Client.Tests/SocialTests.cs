/*
 * Runs the client's social features end to end. Each fact enters the host's role through the base
 * class and brings a second role in through mOther. It then alternates screen actions (Do, then
 * WaitFor or RunUntil on the screen text or client state) with protocols sent and read on the
 * second link. Finally it checks both the client's objects and the server's ServerRole records.
 * The helpers wrap that second link: sign-in and role creation, selection, reading past unrelated
 * protocols to a wanted type, public chat, and game commands carried inside LineData. Order
 * matters, because any protocol a helper reads past is consumed and no later call can see it.
 */
using System;
using GNET;
using GNET.Common;
using Xunit;

// The social features: each reached from DlgMain as a person reaches it, with a second role on
// another account (a test link) beside the Player's host, against the game server stand-in.
public class SocialTests : ClientTest, IDisposable
{
    /// <summary>
    /// A fresh link for every fact, since xUnit builds a new instance of the class per test; it is
    /// closed in Dispose.
    /// </summary>
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    /// <summary>
    /// Listing IDisposable again on this class re-maps the interface to this method, so the
    /// framework's disposal after each fact reaches it rather than only the base's Dispose.
    /// </summary>
    public new void Dispose()
    {
        // The second link is closed before the base's own teardown runs.
        mOther.Close();
        base.Dispose();
    }

    // the second role enters the world; its id
    long OtherEnters(string name)
    {
        // Creation and selection alone are not enough for tests that target the role, so this
        // waits until the host's client has an else-player for that id.
        long id = OtherCreates(name);
        OtherSelects(id);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });
        return id;
    }

    // the second role, not yet in the world; its id
    long OtherCreates(string name)
    {
        // The link signs in as the fixed account "other", so ServerRole("other") in the tests
        // reads this role's server record.
        mOther.SignIn(mServer, "other", "pw");
        return mOther.CreateRole(name, 1, 2).roleinfo.id;
    }

    void OtherSelects(long id)
    {
        // Receive<SelectRole_Re> is used here rather than OtherReceives, so the reply must be the
        // next protocol of that type the link is waiting for; a non-zero retcode fails the test at
        // once.
        SelectRole select = new SelectRole();
        select.roleid = id;
        mOther.Send(select);
        Assert.Equal(0, mOther.Receive<SelectRole_Re>().retcode);
    }

    // the next protocol of that type the second role gets, past the others
    T OtherReceives<T>() where T : Protocol
    {
        // Reads at most 100 protocols. Any protocol that is not a T makes the "as" cast yield null
        // and is dropped. Example: if a WorldChat arrives third, the loop returns at i = 2 and the
        // first two protocols are lost to later calls.
        for (int i = 0; i < 100; i++)
        {
            T p = mOther.ReceiveAny() as T;
            if (p != null)
            {
                return p;
            }
        }
        // Reached only after 100 non-matching protocols; the message names the wanted type.
        throw new Exception("no " + typeof(T).Name);
    }

    // the second role speaks on a public channel
    void OtherSays(UENetDef.ChatChannel channel, string text)
    {
        // The channel enum is narrowed to a byte, and the text is wrapped as "UNICODE", the same
        // encoding the tests use with getString to read messages back.
        PublicChat chat = new PublicChat();
        chat.channel = (byte)channel;
        chat.msg = Octets.wrap(text, "UNICODE");
        mOther.Send(chat);
    }

    [Fact]
    public void WorldChatCostsMoneyWaitsItsCoolDownAndReachesTheOtherRoleAndAPrivateLineComesBack()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        // The money is read before the first line, so the single check below sees the sum of every
        // charge made.
        long money = ServerRole("tester").Money;

        Do("click DlgMain/FriendBtn");
        // Tab 1 is the world channel, as the "[World]" prefix in the echoed line shows.
        Do("click DlgChatMain/ChannelTab/_uiGridBase/1");
        Do("type DlgChatMain/Input hello all");
        Do("click DlgChatMain/SendBtn");
        // The host's own line comes back labelled "Me" rather than by the role's name.
        WaitFor("[World][-]Me:hello all");
        // a second line within the channel's 10 s cool-down is refused and stays in the input
        Do("type DlgChatMain/Input again");
        Do("click DlgChatMain/SendBtn");
        WaitFor("You can speak again on this channel in");
        // The cost is read from the server's config record rather than written into the test, so
        // the check follows whatever that record holds.
        SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
        // Exactly one cost is taken, which proves the refused second line was not charged.
        Assert.Equal(money - config.world_chat_cost_money, ServerRole("tester").Money);
        // The other role hears the line under the host's name "Hero".
        WorldChat heard = OtherReceives<WorldChat>();
        Assert.Equal("Hero", heard.name.getString("UNICODE"));

        // the other role speaks on the world channel and privately
        OtherSays(UENetDef.ChatChannel.WORLD, "hi Hero");
        WaitFor("Other:hi Hero");
        PrivateChat line = new PrivateChat();
        line.dst_roleid = UEGlobal.GetHostPlayerID();
        line.msg = Octets.wrap("just you", "UNICODE");
        mOther.Send(line);
        // The private line is kept under the sender's id even though the two roles are not
        // friends. The wait requires exactly one message, so a duplicate would stall it.
        RunUntil(delegate { return UEGlobal.GetChatMan().GetFriendMsgs(other) != null && UEGlobal.GetChatMan().GetFriendMsgs(other).Count == 1; });

        // too little money once the cool-down has passed: the server refuses and takes nothing
        ServerRole("tester").Money = config.world_chat_cost_money - 1;
        // Waiting until the cool-down reads 0 makes sure the next refusal comes from the money and
        // not from the timer.
        RunUntil(delegate { return UEGlobal.GetChatMan().GetChannelCD(UENetDef.ChatChannel.WORLD) == 0; });
        // No text is typed, because the refused "again" is still in the input and is sent once
        // more.
        Do("click DlgChatMain/SendBtn");
        WaitFor("Not enough money to speak on the world channel");
        Assert.Equal(config.world_chat_cost_money - 1, ServerRole("tester").Money);
    }

    [Fact]
    public void EmotionsPickedIntoAWorldLineGoAsMarksAndShowAsTheirLabelsAndASixthIsRefused()
    {
        EnterWorld("tester", "Hero");
        OtherEnters("Other");
        Do("click DlgMain/FriendBtn");
        Do("click DlgChatMain/ChannelTab/_uiGridBase/1");
        Do("type DlgChatMain/Input hi");
        Do("click DlgChatMain/EmotionBtn");
        // Picking grid item 0 adds the label "[Smile]" to the typed text, as the next check of the
        // input shows.
        Do("click DlgChatEmotion/EmotionView/_uiGridBase/0");
        WaitFor("DlgChatMain/Input  input \"hi[Smile]\"");
        Do("click DlgChatMain/SendBtn");
        // On the wire the label is replaced by its mark, so the other role receives the marked
        // form while the host's own line still shows the label.
        Assert.Equal("hi*#img=smile_01#*", OtherReceives<WorldChat>().msg.getString("UNICODE"));
        WaitFor("[World][-]Me:hi[Smile]");

        // five emotions fill a line: a sixth is refused
        for (int i = 0; i < 6; i++)
        {
            Do("click DlgChatEmotion/EmotionView/_uiGridBase/1");
        }
        WaitFor("No more emotions fit in this line.");
        WaitFor("DlgChatMain/Input  input \"[Laugh][Laugh][Laugh][Laugh][Laugh]\"");
    }

    // the host selects the other role and opens the menu on it
    void OpenTargetMenu(long other)
    {
        // Selection goes through the host player object directly. The wait expects the target
        // panel to name "Other", so every caller must have entered the role under that name.
        UEGlobal.GetHostPlayer().UCSelectTarget(other);
        WaitFor("DlgTargetMain/NormalTarget/_name  label \"Other\"");
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        WaitFor("[DlgTargetMenu]");
    }

    [Fact]
    public void AFriendAddedFromTheTargetMenuIsListedAndMessagedAndAddingTwiceIsRefused()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        OpenTargetMenu(other);
        // The friend invite from the menu is accepted at once, with no answer needed from the
        // other link.
        Do("click DlgTargetMenu/_friendInviteBtn");
        WaitFor("Other is now your friend.");
        // The other side is told by an AddFriendResponse whose src_roleid is the host.
        Assert.Equal(UEGlobal.GetHostPlayerID(), OtherReceives<AddFriendResponse>().src_roleid);

        // the other adds the host back: both ways now, and the host is told
        AddFriend add = new AddFriend();
        add.dst_roleid = UEGlobal.GetHostPlayerID();
        mOther.Send(add);
        // bltwoway becomes 1 only once each role has added the other.
        Assert.Equal(1, OtherReceives<AddFriend_Re>().friendinfo.bltwoway);
        WaitFor("Other added you as a friend.");

        // listed among the friends, where a line goes to it
        Do("click DlgMain/FriendBtn");
        WaitFor("DlgChatFriend/FriendView/_uiGridBase/0/Label  label \"Other\"");
        Do("click DlgChatFriend/FriendView/_uiGridBase/0");
        Do("type DlgChatFriend/Input see you");
        Do("click DlgChatFriend/SendBtn");
        Assert.Equal("see you", OtherReceives<PrivateChat>().msg.getString("UNICODE"));
        // The expected text has no closing quote, so WaitFor matches any label that begins with
        // "Me:see you".
        WaitFor("DlgChatFriend/ContentLabel  label \"Me:see you");

        // added twice: refused, still one friend
        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_friendInviteBtn");
        // The second invite is turned down before the server's friend list changes, as the count
        // below confirms.
        WaitFor("This player is already your friend");
        Assert.Single(ServerRole("tester").Friends);
    }

    [Fact]
    public void AMailFromTheTargetMenuTakesItsCostAndMovesItsItemToTheOther()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_mailBtn");
        // Opening mail from the target menu fills the receiver name with the target's name.
        WaitFor("DlgMailEdit/ReciverNameInput  input \"Other\"");
        Do("type DlgMailEdit/MailContentInput for you");
        Do("click DlgMailEdit/AddAttachBtn");
        WaitFor("[DlgInventory]");
        // The first inventory slot is taken as the attachment; the counts below assume it holds
        // item 30001.
        Do("click DlgInventory/_girdView/_uiGridBase/0");
        WaitFor("DlgMailEdit/ItemBtn  button");
        ServerRole role = ServerRole("tester");
        // Money and item count are read before sending, so the checks below measure what this one
        // send took.
        long money = role.Money;
        int swords = role.CountItem(30001);
        Do("click DlgMailEdit/SendBtn");
        AnnounceNewMail announce = OtherReceives<AnnounceNewMail>();
        // The other role is told of the new mail with an unread count of 1.
        Assert.Equal(1, announce.unread_count);
        GNET.Rpcdata.Mail mail = ServerRole("other").Mails[0];
        Assert.Equal(30001u, mail.attach_item.item_id);
        Assert.Equal("for you", mail.context.getString("UNICODE"));
        Assert.Equal(swords - 1, role.CountItem(30001));
        // The client's own treasure view must drop by 50, the sum this test expects sending to
        // cost.
        RunUntil(delegate { return UEGlobal.GetHostTreasure().Money == money - 50; });

        // sent again, the slot no longer holds the sword: refused, nothing taken
        Do("click DlgMailEdit/SendBtn");
        // A refusal changes nothing to wait for, so the test runs a fixed 20 frames before
        // checking that nothing moved.
        RunFrames(20);
        Assert.Single(ServerRole("other").Mails);
        Assert.Equal(money - 50, role.Money);
    }

    [Fact]
    public void AMailFromTheOtherShowsUnreadIsReadAndItsItemIsTakenIntoTheBag()
    {
        EnterWorld("tester", "Hero");
        OtherEnters("Other");
        ServerRole host = ServerRole("tester");
        int swords = host.CountItem(30001);
        // The other role mails the host one item from slot 0 of the pack that holds item 30001,
        // chosen with ServerItem.PackOf.
        PlayerSendMail send = new PlayerSendMail();
        send.receiver = host.Id;
        send.context = Octets.wrap("for you", "UNICODE");
        send.pack = (int)ServerItem.PackOf(30001);
        send.slot = 0;
        send.count = 1;
        mOther.Send(send);
        // The mail button shows on DlgMain only while unread mail waits.
        WaitFor("DlgMain/MailBtn  button");
        Do("click DlgMain/MailBtn");
        WaitFor("DlgChatMail/MailView/_uiGridBase/0/Label  label \"Other\"");
        Do("click DlgChatMail/MailView/_uiGridBase/0");
        WaitFor("DlgChatMail/ContentLabel  label \"for you\"");
        // Opening the mail must not take the attachment: the header still carries ATTACH_OBJ.
        RunUntil(delegate { return host.Mails[0].header.attribute == MAIL_ATTRIBUTE.ATTACH_OBJ; });

        // the item into the bag: the mail keeps none
        Do("click DlgChatMail/AttachBtn");
        // Taking the attachment raises the host's count by one; then the button goes and the
        // header attribute drops to 0.
        RunUntil(delegate { return host.CountItem(30001) == swords + 1; });
        RunUntil(delegate { return !Screen().Contains("DlgChatMail/AttachBtn"); });
        Assert.Equal(0, host.Mails[0].header.attribute);
        // With the one mail read and emptied, DlgMain's mail button is hidden again.
        RunUntil(delegate { return !Screen().Contains("DlgMain/MailBtn"); });
    }

    [Fact]
    public void ADuelRequestWaitsForItsAnswerSecondsOn()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        UEGSC2SDuelRequest request = new UEGSC2SDuelRequest();
        request.target = UEGlobal.GetHostPlayerID();
        OtherSends(request);
        WaitFor("DlgInviteMessage/MessageLabel  label \"Other challenges you to a duel.\"");
        // 60 frames pass before the answer, so the request must still be pending then.
        RunFrames(60);
        Do("click DlgInviteMessage/AcceptBtn");
        WaitFor("[DlgDuelPrepare]");
        // On the server, accepting sets the host's DuelTarget to the other role.
        Assert.Equal(other, ServerRole("tester").DuelTarget);
    }

    // the other client sends a game command
    void OtherSends(UEGSCmd command)
    {
        LineData data = new LineData();
        // The command is marshalled to bytes and carried in a LineData, which is how game commands
        // travel over this link.
        data.command_data = command.Marshal();
        mOther.Send(data);
    }

    // whether the other client gets that game command, past the others
    bool OtherReceivesCommand(int id)
    {
        for (int i = 0; i < 100; i++)
        {
            // Each call may already skip up to 100 other protocols, and every LineData that does
            // not match is consumed as well.
            byte[] command = OtherReceives<LineData>().command_data.getBytes();
            // The command id is the first two bytes, low byte first; << binds tighter than |.
            // Example: bytes 0xBF, 0x00 give 191.
            if ((command[0] | command[1] << 8) == id)
            {
                return true;
            }
        }
        // False is returned only after 100 non-matching commands. If no LineData arrives at all,
        // OtherReceives throws instead.
        return false;
    }

    [Fact]
    public void ADuelRequestedFromTheTargetMenuIsRefusedAndTheOthersRequestPopsUpAndIsAccepted()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_pkInviteBtn");
        // Clicking the duel button must send the other client a command with id 191.
        Assert.True(OtherReceivesCommand(191));
        // The reply carries only its target; every other field keeps its default, which the host
        // reads as a refusal.
        UEGSC2SDuelReply refuse = new UEGSC2SDuelReply();
        refuse.target = UEGlobal.GetHostPlayerID();
        OtherSends(refuse);
        WaitFor("Other refused the duel.");

        // a reply to no request is not answered
        OtherSends(refuse);
        RunFrames(10);
        Assert.Equal(0, ServerRole("tester").DuelTarget);

        UEGSC2SDuelRequest request = new UEGSC2SDuelRequest();
        request.target = UEGlobal.GetHostPlayerID();
        OtherSends(request);
        WaitFor("DlgInviteMessage/MessageLabel  label \"Other challenges you to a duel.\"");
        Do("click DlgInviteMessage/AcceptBtn");
        WaitFor("[DlgDuelPrepare]");
        // Accepting sends the requester a command with id 193.
        Assert.True(OtherReceivesCommand(193));
        Assert.Equal(other, ServerRole("tester").DuelTarget);
    }

    [Fact]
    public void FlowersFromTheOtherRoleLeaveItsBagAndReachTheHostAndTooManyAreRefused()
    {
        EnterWorld("tester", "Hero");
        OtherEnters("Other");
        ServerRole giver = ServerRole("other");
        SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
        // The giver holds 10 flowers, so the counts below are exact.
        giver.AddItem(config.flower_item_id, 10);

        UEGSC2SSendFlowers send = new UEGSC2SSendFlowers();
        send.target = UEGlobal.GetHostPlayerID();
        // The test expects send_flowers[1] to be 9, per the label below. 10 held minus 9 sent
        // leaves the 1 checked later.
        send.num = config.send_flowers[1];
        OtherSends(send);
        WaitFor("DlgFlowerReceive/TipLabel  label \"Other gave you 9 roses.\"");
        // The giver's notice carries a CHAT_SRC_TYPE value in its src_roleid field, cast to long
        // for the comparison.
        Assert.Equal((long)CHAT_SRC_TYPE.MSG_RECEIVE_FLOWER, OtherReceives<ChatMessage>().src_roleid);
        // Besides the pop-up, a line naming both roles is kept in the chat log.
        RunUntil(delegate { return UEGlobal.GetChatMan().GetAllMsgs().Exists(delegate(ChatMsg m) { return m.msg == "Other gave Hero 9 roses."; }); });
        RunUntil(delegate { return UEGlobal.GetHostPlayer().Flowers == 9; });
        Assert.Equal(1, giver.CountItem(config.flower_item_id));

        // more than it holds: refused, nothing taken
        send.num = config.send_flowers[2];
        OtherSends(send);
        RunFrames(20);
        Assert.Equal(1, giver.CountItem(config.flower_item_id));
        Assert.Equal(9, ServerRole("tester").Flowers);
    }
    [Fact]
    public void TwoRequestsWaitInTheMessageCentreTheNewestFirstEachAnsweredToItsSender()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        // the other rides the two-seat steed and asks the host to share it, then to a duel
        ServerRole("other").Mounts.Add(new ServerMount.Mount { Id = 32001 });
        OtherSends(new UEGSC2SMountRide { tid = 32001, ride = 1 });
        OtherSends(new UEGSC2SBindRideInvite { who = UEGlobal.GetHostPlayerID() });
        // Each invitation waits for the dialog to show before the next one is sent, so the two
        // arrive in a known order.
        WaitFor("DlgInviteMessage/MessageLabel  label \"Other invites you to share their ride.\"");
        UEGSC2SDuelRequest request = new UEGSC2SDuelRequest();
        request.target = UEGlobal.GetHostPlayerID();
        OtherSends(request);
        // With two pending, the dialog shows the duel, the newer of the two.
        WaitFor("DlgInviteMessage/MessageLabel  label \"Other challenges you to a duel.\"");
        Assert.Equal(2, UEGlobal.GetMessageCenter().GetMessages().Count);

        // the duel refused, its sender is told and the ride's invitation is shown again
        Do("click DlgInviteMessage/RefuseBtn");
        // Refusing answers only the duel's sender, with the server's reject command id.
        Assert.True(OtherReceivesCommand(ServerSocial.S2C_DUEL_REJECT_REQUEST));
        WaitFor("DlgInviteMessage/MessageLabel  label \"Other invites you to share their ride.\"");
        Do("click DlgInviteMessage/AcceptBtn");
        // Accepting the shown ride invitation makes the other role the host's ride leader, and
        // leaves the message centre and its dialog empty.
        RunUntil(delegate { return UEGlobal.GetHostPlayer().MultiMountLeader == other; });
        Assert.Empty(UEGlobal.GetMessageCenter().GetMessages());
        Assert.DoesNotContain("[DlgInviteMessage]", Screen());
        Assert.Equal(0, ServerRole("tester").DuelTarget);
    }
    [Fact]
    public void TheFoesFromTheFriendsListAreWhoKilledTheHostAndTheBlockListAsksForAChoice()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        ServerHud.Kill(mServer, LinkOf(ServerRole("tester")), other);
        Do("click DlgMain/FriendBtn");
        Do("click DlgChatFriend/FoeBtn");
        WaitFor("DlgChatFoe/ChatFoeView/_uiGridBase/0/NameLabel  label \"Other\"");
        // The foe row's note begins with "Killed you: ", and what follows is left unchecked.
        Assert.Contains("DlgChatFoe/ChatFoeView/_uiGridBase/0/NewMsg  label \"Killed you: ", Screen());

        // back to the friends, on to the block list: nothing chosen, nothing removed
        Do("click DlgChatFoe/BackButton");
        Do("click DlgChatFriend/BlackBtn");
        // Delete is pressed with no row chosen, so the client asks for a choice before anything is
        // removed.
        Do("click DlgChatBlack/DeleteBtn");
        WaitFor("Choose a player first.");
    }
    // the host offers the other an engagement from the target menu; the other's answer
    GetEngagedNotify OfferEngagement(long other)
    {
        // Opened from the target menu, this assumes the two roles are not engaged yet, since only
        // then does the engaged button appear.
        OpenTargetMenu(other);
        WaitFor("DlgTargetMenu/_engagedBtn  button");
        Do("click DlgTargetMenu/_engagedBtn");
        // The cost label names the ring the offer will take.
        WaitFor("DlgMarryEngaged/CostLabel  label \"Engagement Ring x1\"");
        Do("click DlgMarryEngaged/SureBtn");
        GetEngagedNotify notify = OtherReceives<GetEngagedNotify>();
        Assert.Equal(UEGlobal.GetHostPlayerID(), notify.argument.requestor);
        // The notify is returned so that callers can set its result and send it back as the
        // other's answer.
        return notify;
    }

    [Fact]
    public void AnEngagementOfferedFromTheTargetMenuTakesTheRingWhenTheOtherAgreesOnly()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        GetEngagedNotify answer = OfferEngagement(other);
        // A retcode of 1 is a refusal: the host keeps item 40002 and the other's marriage state
        // stays 0.
        answer.result.retcode = 1;
        mOther.Send(answer);
        RunFrames(20);
        Assert.Equal(1, ServerRole("tester").CountItem(40002));
        Assert.Equal(0, ServerRole("other").MarriageState);

        answer = OfferEngagement(other);
        // A retcode of 0 is an agreement: the ring is taken and each role's server record names
        // the other as spouse.
        answer.result.retcode = 0;
        mOther.Send(answer);
        RunUntil(delegate { return UEGlobal.GetHostPlayer().MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT; });
        Assert.Equal(0, ServerRole("tester").CountItem(40002));
        Assert.Equal(other, ServerRole("tester").Spouse);
        Assert.Equal(UEGlobal.GetHostPlayerID(), ServerRole("other").Spouse);
        // The host's client also sees the other player's state as engaged.
        Assert.Equal(UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT, UEGlobal.GetElsePlayer(other).MarriageState);

        // the host's details name the betrothed; engaged, the menu offers no engagement
        Do("click DlgMain/HostPlayer/_prof");
        WaitFor("DlgHostInfo/MarryInfo/SpouseNameLabel  label \"Other\"");
        OpenTargetMenu(other);
        // An absence can't be waited for, so the test runs 30 frames before checking that the
        // engaged button is missing.
        RunFrames(30);
        Assert.DoesNotContain("DlgTargetMenu/_engagedBtn  button", Screen());
    }
    // the next couple record the other role gets of that wedding
    CoupleInfoNotify OtherReceivesCouple(int weddingIndex)
    {
        // Couple records for any other wedding index are read past and consumed, until one matches
        // the index asked for.
        CoupleInfoNotify couple = OtherReceives<CoupleInfoNotify>();
        while (couple.couple.wedding_index != weddingIndex)
        {
            couple = OtherReceives<CoupleInfoNotify>();
        }
        return couple;
    }

    [Fact]
    public void AnEngagedCouplePaysItsWeddingInvitesTheHostsFriendsMarriesParadesAndGoesToTheSpouse()
    {
        EnterWorld("tester", "Hero");
        // A third account makes a role that only exists on the server. Its id goes into the host's
        // friend list and the link is closed, so invitations reach it only as mail.
        GameServerTests.TestLink friend = new GameServerTests.TestLink();
        friend.SignIn(mServer, "friend", "pw");
        ServerRole("tester").Friends.Add(friend.CreateRole("Friend", 0, 1).roleinfo.id);
        friend.Close();
        long other = OtherEnters("Other");
        // The notify is sent back unchanged, and that counts as agreement here, since couple info
        // then appears.
        mOther.Send(OfferEngagement(other));
        RunUntil(delegate { return UEGlobal.GetHostMerry().CoupleInfo != null; });
        // An index of -1 means no wedding has been chosen yet.
        Assert.Equal(-1, UEGlobal.GetHostMerry().CoupleInfo.wedding_index);

        // the grand wedding's 1000 diamonds are more than the host holds; the simple one's gold is taken
        Do("click DlgMain/HostPlayer/_prof");
        WaitFor("DlgHostInfo/MarryInfo/WedTypeLabel  label \"No wedding chosen\"");
        Do("click DlgHostInfo/MarryInfo/MarryStateBtn");
        // Tab 3 is the wedding page, where entry 1 costs 1000.
        Do("click DlgMarriageInfoEngagedMain/_gridViewTab/_uiGridBase/3");
        WaitFor("DlgMarriageInfoEngagedWeddingOpen/Weddings/1/CostLabel  label \"1000\"");
        Do("click DlgMarriageInfoEngagedWeddingOpen/Weddings/1");
        Do("click DlgMarriageInfoEngagedWeddingOpen/SureBtn");
        RunFrames(20);
        // The grand wedding is refused because the host can't pay, so the server's index stays -1.
        Assert.Equal(-1, ServerRole("tester").WeddingIndex);
        long money = ServerRole("tester").Money;
        Do("click DlgMarriageInfoEngagedWeddingOpen/Weddings/0");
        Do("click DlgMarriageInfoEngagedWeddingOpen/SureBtn");
        WaitFor("DlgHostInfo/MarryInfo/WedTypeLabel  label \"Simple wedding\"");
        // Choosing the simple wedding takes 5000 money, and the other role receives the couple
        // record with index 0.
        Assert.Equal(money - 5000, ServerRole("tester").Money);
        Assert.Equal(0, OtherReceivesCouple(0).couple.wedding_index);

        // the first invitations are free, again they cost the wedding's invitation_cost
        Do("click DlgMarriageInfoEngagedMain/_gridViewTab/_uiGridBase/2");
        Do("click DlgMarriageInfoEngagedSendInvite/FriendCheck");
        Do("click DlgMarriageInfoEngagedSendInvite/SendBtn");
        RunUntil(delegate { return ServerRole("friend").Mails.Count == 1; });
        Assert.Contains("Come and share our joy!\nOther and Hero wed at", ServerRole("friend").Mails[0].context.getString("UNICODE"));
        long bindCash = ServerRole("tester").BindCash;
        // The resend is made only after the couple info shows husband_first as 1, so the client
        // treats the next send as a repeat.
        RunUntil(delegate { return UEGlobal.GetHostMerry().CoupleInfo.husband_first == 1; });
        Do("click DlgMarriageInfoEngagedSendInvite/ReSendBtn");
        Do("click DlgMarriageInfoEngagedSendInvite/SendBtn");
        // The repeat asks for confirmation first, then takes 10 from BindCash, not from money.
        WaitFor("Send the invitations again for 10 diamonds?");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate { return ServerRole("friend").Mails.Count == 2; });
        Assert.Equal(bindCash - 10, ServerRole("tester").BindCash);

        // the marriage takes the Wedding Ring when the other agrees; the parade starts and ends
        Do("click DlgMarriageInfoEngagedMain/_gridViewTab/_uiGridBase/3");
        // Once the couple is set up, the wedding page's sure button leads to the marriage offer,
        // whose cost is the Wedding Ring.
        Do("click DlgMarriageInfoEngagedWeddingOpen/SureBtn");
        WaitFor("DlgMarryEngaged/CostLabel  label \"Wedding Ring x1\"");
        Do("click DlgMarryEngaged/SureBtn");
        // The other role answers the marriage by sending its notify back unchanged.
        mOther.Send(OtherReceives<GetMarriedNotify>());
        RunUntil(delegate { return UEGlobal.GetHostPlayer().IsInParade(); });
        Assert.Equal(UEPlayerDef.MARRIAGE_STATE.MARRIED, UEGlobal.GetHostPlayer().MarriageState);
        Assert.Equal(UEPlayerDef.MARRIAGE_STATE.MARRIED, UEGlobal.GetElsePlayer(other).MarriageState);
        // Item 40003, the ring, is gone once both roles are married.
        Assert.Equal(0, ServerRole("tester").CountItem(40003));
        RunUntil(delegate { return !UEGlobal.GetHostPlayer().IsInParade(); });

        // the host goes to its spouse, once in the cool-down
        ServerRole spouse = ServerRole("other");
        Do("click DlgHostInfo/MarryInfo/CoupleGoBtn");
        // The host lands 1 unit along x from the spouse's server position; the 0.1 tolerance
        // allows for float error.
        RunUntil(delegate { return UnityEngine.Vector3.Distance(UEGlobal.GetHostPlayer().GetPos(), new UnityEngine.Vector3(spouse.PosX + 1, spouse.PosY, spouse.PosZ)) < 0.1f; });
        // The details window is opened again before the second try, which falls inside the
        // cool-down and is refused.
        Do("click DlgMain/HostPlayer/_prof");
        Do("click DlgHostInfo/MarryInfo/CoupleGoBtn");
        WaitFor("You can't go to your spouse again yet.");
    }

    [Fact]
    public void TheMarriageInfoListsTheCoupleSkillsAndTheWeddingPickedShowsTicked()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/HostPlayer/_prof");
        Do("click DlgHostInfo/MarryInfo/MarryStateBtn");
        // Without a spouse, the single page still lists the couple skills by name and description.
        WaitFor("DlgMarriageInfoSingle/SkillLabel  label \"Go to spouse: Travel to your spouse's side");
        Assert.Contains("Carry: Carry your spouse or be carried", Screen());
        // Both windows are closed, so the later click on the profile opens them fresh after the
        // engagement.
        Do("click DlgMarriageInfoSingle/CloseButton");
        Do("click DlgHostMain/CloseButton");

        // engaged, the dress page names the dress; the wedding page ticks the kind picked only
        long other = OtherEnters("Other");
        mOther.Send(OfferEngagement(other));
        RunUntil(delegate { return UEGlobal.GetHostMerry().CoupleInfo != null; });
        Do("click DlgMain/HostPlayer/_prof");
        Do("click DlgHostInfo/MarryInfo/MarryStateBtn");
        Do("click DlgMarriageInfoEngagedMain/_gridViewTab/_uiGridBase/1");
        WaitFor("DlgMarriageInfoEngagedDress/Preview/SkinNameLabel  label \"Wedding Attire\"");
        Do("click DlgMarriageInfoEngagedMain/_gridViewTab/_uiGridBase/3");
        // The simple wedding, entry 0, is ticked before anything is picked.
        WaitFor("DlgMarriageInfoEngagedWeddingOpen/Weddings/0  checkbox [x]");
        // Picking one wedding unticks the other, in both directions.
        Do("click DlgMarriageInfoEngagedWeddingOpen/Weddings/1");
        string screen = Screen();
        Assert.Contains("Weddings/0  checkbox [ ]", screen);
        Assert.Contains("Weddings/1  checkbox [x]", screen);
        Do("click DlgMarriageInfoEngagedWeddingOpen/Weddings/0");
        screen = Screen();
        Assert.Contains("Weddings/0  checkbox [x]", screen);
        Assert.Contains("Weddings/1  checkbox [ ]", screen);
    }

    // the latest voice line in the chat
    VoiceItem LatestVoice()
    {
        // The search walks from the newest message back, so the most recent voice line wins; null
        // is returned if the log holds none.
        System.Collections.Generic.List<ChatMsg> msgs = UEGlobal.GetChatMan().GetAllMsgs();
        for (int i = msgs.Count - 1; i >= 0; i--)
        {
            if (msgs[i].voiceItem != null)
            {
                return msgs[i].voiceItem;
            }
        }
        return null;
    }

    [Fact]
    public void AVoiceLineHeldTwoSecondsIsKeptReachesTheWorldAndPlaysBackWhenTapped()
    {
        EnterWorld("tester", "Hero");
        OtherEnters("Other");
        // too short: not sent
        Do("press DlgMain/SendVoice/VoiceBtn");
        // Releasing at once is refused as too short, and nothing is sent.
        Do("release DlgMain/SendVoice/VoiceBtn");
        WaitFor("Hold the button longer to speak.");

        Do("press DlgMain/SendVoice/VoiceBtn");
        // Held for 70 frames, the clip is kept; the label below shows a duration of 2.
        RunFrames(70);
        Do("release DlgMain/SendVoice/VoiceBtn");
        WorldChat line = OtherReceives<WorldChat>();
        // The world line carries the clip as a link starting "[url=<5>".
        Assert.Contains("[url=<5>", line.msg.getString("UNICODE"));
        Do("click DlgMain/FriendBtn");
        Do("click DlgChatMain/ChannelTab/_uiGridBase/1");
        WaitFor("DlgChatMain/VoiceItem/DurationLabel  label \"2\"\"");
        // The host's own clip is already local, so it starts in NORMAL, not NEW_MSG.
        Assert.Equal(VoiceItem.VoiceState.NORMAL, LatestVoice().state);

        // the other passes the kept clip on: a tap fetches it and plays it for its two seconds
        PublicChat again = new PublicChat();
        again.channel = (byte)UENetDef.ChatChannel.WORLD;
        // The other repeats the very same text, so the host receives a clip link it did not record
        // in this message.
        again.msg = line.msg;
        mOther.Send(again);
        // An incoming clip starts as NEW_MSG until it is tapped.
        RunUntil(delegate { return LatestVoice().state == VoiceItem.VoiceState.NEW_MSG; });
        VoiceItem voice = LatestVoice();
        Do("click DlgChatMain/VoiceItem");
        // A tap fetches the clip to filePath and plays it at once.
        Assert.Equal(VoiceItem.VoiceState.PLAYING, voice.state);
        Assert.True(System.IO.File.Exists(voice.filePath));
        // Once playback ends the item returns to NORMAL, and a second tap plays it again.
        RunUntil(delegate { return voice.state == VoiceItem.VoiceState.NORMAL; });
        Do("click DlgChatMain/VoiceItem");
        Assert.Equal(VoiceItem.VoiceState.PLAYING, voice.state);
    }
    [Fact]
    public void TheMatchButtonShowsWhileQueuedAndItsWaitingListLeavesTheQueue()
    {
        // The server's level is set before entering, so the role is created with it.
        mServer.Settings.Level = 30;
        EnterWorld("tester", "Hero");
        // With no queue joined, the match button is absent.
        Assert.DoesNotContain("DlgMain/TeamMatchBtn", Screen());
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/ButtonPVP");
        WaitFor("label \"Battlefield\"");
        Do("click DlgArenaChoice/ActivityView/_uiGridBase/0");
        WaitFor("[DlgBattle]");
        Do("click DlgBattle/JoinBtn");
        // Joining puts the host in the queue of BATTLE_INSTANCEID on the server.
        RunUntil(delegate { return ServerRole("tester").PvpQueue == UEBattleMan.BATTLE_INSTANCEID; });
        // DlgBattle is closed directly so that DlgMain's match button is in view.
        UEGlobal.GetUIMan().CloseDialog<DlgBattle>();

        WaitFor("DlgMain/TeamMatchBtn  button");
        Do("click DlgMain/TeamMatchBtn");
        WaitFor("DlgTeamWaiting/Cell0/CancelBtn  button");
        // Cancelling from the waiting list empties the server's queue, and the match button goes.
        Do("click DlgTeamWaiting/Cell0/CancelBtn");
        RunUntil(delegate { return ServerRole("tester").PvpQueue == 0; });
        RunUntil(delegate { return !Screen().Contains("DlgMain/TeamMatchBtn"); });
    }

    [Fact]
    public void AFriendBlockedFromTheFriendWindowIsListedRefusedALineAndRemoved()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_friendInviteBtn");
        WaitFor("Other is now your friend.");
        Do("click DlgMain/FriendBtn");
        Do("click DlgChatFriend/FriendView/_uiGridBase/0");
        Do("click DlgChatFriend/AddBlackBtn");
        // Blocking from the friend window puts the friend first on the server's block list.
        WaitFor("Other is now on your blacklist.");
        Assert.Equal(other, ServerRole("tester").BlackList[0]);

        // a line to it is refused by the client's own check
        Do("type DlgChatFriend/Input hello");
        Do("click DlgChatFriend/SendBtn");
        WaitFor("This player is on your blacklist.");

        Do("click DlgChatFriend/BlackBtn");
        WaitFor("DlgChatBlack/ChatBlackView/_uiGridBase/0/NameLabel  label \"Other\"");
        // The row is chosen first; unlike the foe test, the delete then goes ahead and empties the
        // server's list.
        Do("click DlgChatBlack/ChatBlackView/_uiGridBase/0");
        Do("click DlgChatBlack/DeleteBtn");
        RunUntil(delegate { return !Screen().Contains("DlgChatBlack/ChatBlackView/_uiGridBase/0"); });
        Assert.Empty(ServerRole("tester").BlackList);
    }

    [Fact]
    public void TheBlackListTheServerKeepsComesAtLogin()
    {
        // The role is created but not entered, so the block list is edited on the server before
        // login.
        CreateRole("tester", "Hero");
        // The other role only needs to exist, so it is created and never selected.
        ServerRole("tester").BlackList.Add(OtherCreates("Other"));
        EnterCreated();
        Do("click DlgMain/FriendBtn");
        Do("click DlgChatFriend/BlackBtn");
        WaitFor("DlgChatBlack/ChatBlackView/_uiGridBase/0/NameLabel  label \"Other\"");
    }

    [Fact]
    public void LinesToAFriendAwayAreKeptAndReachItsChatWindowWhenItComesIn()
    {
        // The host stays outside the world while the other, listed as its friend, sends a private
        // line.
        CreateRole("tester", "Hero");
        long other = OtherCreates("Other");
        OtherSelects(other);
        ServerRole("tester").Friends.Add(other);
        PrivateChat line = new PrivateChat();
        line.dst_roleid = ServerRole("tester").Id;
        line.msg = Octets.wrap("are you there", "UNICODE");
        mOther.Send(line);
        // With the host absent, the server keeps the line as a saved message.
        RunUntil(delegate { return ServerRole("tester").SavedMessages.Count == 1; });

        // coming in, the host is told of them (unread) and fetches them when it opens the friend's conversation
        EnterCreated();
        // At login the host is told of one unread saved message before it fetches anything.
        RunUntil(delegate { return UEGlobal.GetChatMan().GetSavedFriendNewMsgNum() == 1; });
        Do("click DlgMain/FriendBtn");
        WaitFor("DlgChatFriend/FriendView/_uiGridBase/0/Label  label \"Other\"");
        Do("click DlgChatFriend/FriendView/_uiGridBase/0");
        WaitFor("DlgChatFriend/ContentLabel  label \"Other:are you there");
        // Opening the friend's conversation fetches the line, and the server's store is emptied.
        Assert.Empty(ServerRole("tester").SavedMessages);
    }

    [Fact]
    public void AnUnseenPlayersNameIsAskedByIdAndTheMessageWaitingForItShows()
    {
        EnterWorld("tester", "Hero");
        long other = OtherCreates("Other");
        // Instance 42 places the other role away from the host, so the client never has it as an
        // else-player.
        ServerRole("other").InstanceId = 42;
        OtherSelects(other);
        AddFriend add = new AddFriend();
        add.dst_roleid = UEGlobal.GetHostPlayerID();
        mOther.Send(add);
        WaitFor("Other added you as a friend.");
        // The notice still names "Other", so the name came from a query by id, not from a seen
        // player.
        Assert.Null(UEGlobal.GetElsePlayer(other));
    }

    [Fact]
    public void ATeamInviteRefusedIsToldThenAcceptedFormsTheTeamWhoseLeadIsHandedOverBeforeTheLeaderLeaves()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_teamInviteBtn");
        Assert.Equal(UEGlobal.GetHostPlayerID(), OtherReceives<TeamInvite>().roleid);
        TeamInvite_Re answer = new TeamInvite_Re();
        answer.roleid = UEGlobal.GetHostPlayerID();
        answer.target_roleid = other;
        // A retcode of 452 is shown to the host as a refusal.
        answer.retcode = 452;
        mOther.Send(answer);
        WaitFor("Other refused your team invite.");

        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_teamInviteBtn");
        OtherReceives<TeamInvite>();
        // The same answer object is reused with retcode 0, which the host takes as acceptance.
        answer.retcode = 0;
        mOther.Send(answer);
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/MemberInfoNode/NameLabel  label \"Other\"");
        // The team notify names the host as leader with 2 members.
        TeamNotify team = OtherReceives<TeamNotify>();
        Assert.Equal(UEGlobal.GetHostPlayerID(), team.leader_id);
        Assert.Equal(2, team.members.Count);

        // the lead goes to the other, whose cell bears the mark now
        Do("click DlgTeamMate/_gridView/_uiGridBase/0");
        Do("click DlgTeamMate/OperateHostCon/DeliverBtn");
        Assert.Equal(other, OtherReceives<TeamAbdicate>().target_roleid);
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/LeaderMark");

        // the host leaves: a team of one is none, and the window closes
        Do("click DlgTeamMate/QuitBtn");
        // After the leader leaves, the remaining team of one is sent with no members.
        Assert.Equal(0, OtherReceives<TeamNotify>().members.Count);
        RunUntil(delegate { return !Screen().Contains("[DlgTeamMate]"); });
        Assert.Null(UEGlobal.GetHostPlayer().Team);
    }

    [Fact]
    public void TeamInvitesAreRefusedByTheSettingToAMemberAndFromAMemberAndAKickedMemberLosesItsTeam()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        long host = UEGlobal.GetHostPlayerID();
        TeamInvite invite = new TeamInvite();
        invite.roleid = other;
        invite.target_roleid = host;

        // the game setting refuses team invites at once
        UEGlobal.GetConfig().GameSet.teamInvited = true;
        mOther.Send(invite);
        // The test runs 20 frames before reading, so the automatic refusal has time to go out.
        RunFrames(20);
        Assert.Equal(452, OtherReceives<TeamInvite_Re>().retcode);
        UEGlobal.GetConfig().GameSet.teamInvited = false;

        mOther.Send(invite);
        WaitFor("DlgInviteMessage/MessageLabel  label \"Other invites you to join their team.\"");
        Do("click DlgInviteMessage/AcceptBtn");
        // The other leads this team, so its cell 0 carries the leader mark.
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/LeaderMark");

        // the host is in a team and does not lead it
        mOther.Send(invite);
        // An invite to a member of another team is refused with 451.
        Assert.Equal(451, OtherReceives<TeamInvite_Re>().retcode);
        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_teamInviteBtn");
        // The host is a member, not the leader, so the client refuses its invite before sending.
        WaitFor("Only the team leader can invite.");

        TeamKickOut kick = new TeamKickOut();
        kick.roleid = other;
        // The leader kicks the host; the host loses the team both on the server and in the client.
        kick.target_roleid = host;
        mOther.Send(kick);
        RunUntil(delegate { return !Screen().Contains("[DlgTeamMate]"); });
        Assert.Equal(0L, ServerRole("tester").TeamId);
        Assert.Null(UEGlobal.GetHostPlayer().Team);
    }

    [Fact]
    public void ATeamLineReachesTheTeamAndTheLeadersRallyPointShowsOnItsCell()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        TeamInvite invite = new TeamInvite();
        invite.roleid = other;
        invite.target_roleid = UEGlobal.GetHostPlayerID();
        // The invite is sent and accepted through the dialog.
        mOther.Send(invite);
        Do("click DlgInviteMessage/AcceptBtn");
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/LeaderMark");

        // the leader's rally point (DlgTeamMate's CollectBtn sends it so) shows on its cell and in the team tab
        OtherSays(UENetDef.ChatChannel.TEAM, "Gather here: " + UELinkCoordBase.CreateLinkItem(UEEditItemType.TeamCoord, new UnityEngine.Vector3(12.5f, 0, -8), 4).GetText());
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/GatherNode/GatherLabel  label \"Gather here: [url=<3>");
        Do("click DlgMain/FriendBtn");
        // Tab 3 is the team channel.
        Do("click DlgChatMain/ChannelTab/_uiGridBase/3");
        WaitFor("[Team][-]Other:Gather here: ");
        Do("type DlgChatMain/Input on my way");
        Do("click DlgChatMain/SendBtn");
        WaitFor("[Team][-]Me:on my way");
        ChatMessage heard = OtherReceives<ChatMessage>();
        // The other link may first get its own team line back; if so, that one is skipped and the
        // next one must be the host's.
        if (heard.src_roleid == other)
        {
            heard = OtherReceives<ChatMessage>();
        }
        Assert.Equal("on my way", heard.msg.getString("UNICODE"));
    }

    [Fact]
    public void ACrossLineRunsAcrossTheMainScreenOnceAndItsButtonOpensTheCrossChannel()
    {
        EnterWorld("tester", "Hero");
        OtherEnters("Other");
        // The world line goes first, so the check on the cross tab can show it is not included.
        OtherSays(UENetDef.ChatChannel.WORLD, "hi world");
        WaitFor("Other:hi world");

        // the other role's cross line runs across DlgMain's marquee, then is gone
        OtherSays(UENetDef.ChatChannel.CROSS, "hi servers");
        // The marquee shows the line with the cross channel's colour and tag, then hides once it
        // has run.
        WaitFor("DlgMain/ChatCross/background/bgRichLabel/_label  label \"[cc99ff][Cross][-]Other");
        RunUntil(delegate { return !Screen().Contains("DlgMain/ChatCross/background"); });

        // the next one's button opens the chat window on the cross channel: its lines, not the world line before them
        OtherSays(UENetDef.ChatChannel.CROSS, "hi again");
        // A new cross line brings the marquee back with its button, and the button opens the chat
        // window on the cross tab.
        WaitFor("DlgMain/ChatCross/background/openCrossBtn");
        Do("click DlgMain/ChatCross/background/openCrossBtn");
        WaitFor("DlgChatMain/OutputLabel  label \"[cc99ff][Cross][-]Other");
    }

    [Fact]
    public void AStrangersPrivateLineListsItAsATemporaryFriendWithItsEmotionAsALabel()
    {
        EnterWorld("tester", "Hero");
        OtherEnters("Other");
        PrivateChat line = new PrivateChat();
        line.dst_roleid = UEGlobal.GetHostPlayerID();
        // The emotion is sent in its marked form; the host's window shows its label.
        line.msg = Octets.wrap("hi*#img=smile_01#*", "UNICODE");
        mOther.Send(line);
        Do("click DlgMain/FriendBtn");
        WaitFor("DlgChatFriend/FriendView/_uiGridBase/0/Label  label \"Other\"");
        Do("click DlgChatFriend/FriendView/_uiGridBase/0");
        WaitFor("DlgChatFriend/ContentLabel  label \"Other:hi[Smile]");
        // The server records the host as a temporary friend of the sender.
        Assert.Contains(UEGlobal.GetHostPlayerID(), ServerRole("other").TempFriends);
    }

    [Fact]
    public void ATeammateShowsOnTheMapWhereItStandsItsHpInTheTeamWindowAndItsTargetForTheAssistAndKeepsItsCellOnAnotherMap()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        OpenTargetMenu(other);
        Do("click DlgTargetMenu/_teamInviteBtn");
        OtherReceives<TeamInvite>();
        TeamInvite_Re answer = new TeamInvite_Re();
        answer.roleid = UEGlobal.GetHostPlayerID();
        answer.target_roleid = other;
        // The answer keeps the default retcode of 0, so the invite is accepted.
        mOther.Send(answer);
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/MemberInfoNode/NameLabel  label \"Other\"");

        // the map shows the teammate where it stands, then where it walked
        Do("click DlgMain/_mapBtn");
        // The map point shows the teammate's name.
        WaitFor("DlgMap/_Map/_mapPointRoot/_pointInstance(Clone)/_nameLabel  label \"Other\"");
        UEGSC2SPlayerMove move = new UEGSC2SPlayerMove();
        move.pos_x = 20f;
        move.pos_z = -2f;
        // The move to (20, -2) is sent with a use time of 500 and a speed of 5.
        move.use_time = 500;
        move.speed = 5f;
        OtherSends(move);
        RunUntil(delegate
        {
            // The point for the teammate is found by roleId among the map's children, and its
            // world position must come within 0.1 of the move's end.
            DlgMapPoint[] points = UEGlobal.GetUIMan().GetDialog<DlgMap>()._Map.GetComponentsInChildren<DlgMapPoint>();
            DlgMapPoint point = Array.Find(points, delegate(DlgMapPoint p) { return p.roleId == other; });
            return UnityEngine.Vector3.Distance(point.GetWorldPos(), new UnityEngine.Vector3(20f, 0f, -2f)) < 0.1f;
        });

        // struck by the Grey Wolf, its HP bar falls in the host's team window
        const long WOLF = (UENetDef.OBJ_KIND_NPC << UENetDef.OBJ_KIND_SHIFT) | 1;
        UEGSC2SCastSkill cast = new UEGSC2SCastSkill();
        cast.skill_id = 31001;
        cast.target = WOLF;
        OtherSends(cast);
        // The skill cast makes the wolf strike back, and the teammate's HP bar reads 0.93.
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/MemberInfoNode/HpBar  progress 0.93");

        // it selects the wolf: the host's assist takes the same target
        UEGSC2SSelectTarget select = new UEGSC2SSelectTarget();
        select.id = WOLF;
        OtherSends(select);
        // The host waits until its client sees the teammate's selection, so the assist button has
        // a target to copy.
        RunUntil(delegate { return UEGlobal.GetElsePlayer(other).GetSelTarget() == WOLF; });
        Do("click DlgTeamMate/_gridView/_uiGridBase/0");
        Do("click DlgTeamMate/OperateMemberCon/TargetBtn");
        WaitFor("DlgTargetMain/NormalTarget/_name  label \"Grey Wolf\"");

        // it enters the Bandit Cave: gone from the host's map, still named on its roster
        UEGSC2SCreateInstance cave = new UEGSC2SCreateInstance();
        // The other role enters instance 42001, which takes its point off the host's map.
        cave.instance_id = 42001;
        OtherSends(cave);
        RunUntil(delegate { return !Screen().Contains("_nameLabel  label \"Other\""); });
        WaitFor("DlgTeamMate/OperateMemberCon/MemberNameLabel  label \"Other\"");
        Do("click DlgTeamMate/_gridView/_uiGridBase/0");
        // The cell keeps the teammate's level and marks it as on another map.
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/MemberInfoNode/DistanceLabel  label \"On another map\"");
        WaitFor("DlgTeamMate/_gridView/_uiGridBase/0/MemberInfoNode/LevelLabel  label \"10\"");
    }
}
