using System;
using GNET;
using GNET.Common;
using Xunit;

// Mounts: unlocked, raised, lent and ridden at DlgMount, which the companion hub's mount tab
// opens, against the stand-in's stored mounts, the bag and the shipped MOUNT_* records.
public class MountTests : ClientTest
{
    const int STEED = 32001;        // unlocks with 2 Steed Tokens
    const int TORTOISE = 32002;     // unlocks once one mount can be ridden
    const int LION = 32003;         // needs a Lion Ember, or is lent for 3 days
    const int TOKEN = 32101;
    const int UPGRADE_STONE = 32111;
    const int BREAK_STONE = 32112;
    const int SEAL = 32701;         // blue, stage 1
    const int PURPLE_SEAL = 32711;  // purple, stage 2
    const int ORANGE_SEAL = 32721;
    const int JADE = 32121;         // a slot's cultivation material

    // enters the world and opens the mount page through the main menu and the companion hub
    ServerRole OpenMount(string account)
    {
        EnterWorld(account, "Rider");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/1");
        WaitFor("DlgMount/ScrollView/_uiGridBase/0/LockItem  label \"Cloud Steed\"");
        return ServerRole(account);
    }

    // the Cloud Steed, unlocked with the new role's tokens
    ServerRole UnlockSteed(string account)
    {
        ServerRole role = OpenMount(account);
        Do("click DlgMount/ScrollView/_uiGridBase/0");
        Do("click DlgMount/UnlockBtn");
        WaitFor("DlgMount/ScrollView/_uiGridBase/0/UnlockItem  label \"Cloud Steed\"");
        return role;
    }

    [Fact]
    public void UnlockTakesTheTokensAndTheNextMountNeedsARideableOne()
    {
        ServerRole role = OpenMount("m1");
        int tokens = role.CountItem(TOKEN);

        // the tortoise needs a mount that can be ridden, the lion an item the role lacks: refused
        UEC2SCmd.CmdMountUnlock(TORTOISE);
        UEC2SCmd.CmdMountUnlock(LION);
        Do("click DlgMount/ScrollView/_uiGridBase/0");
        WaitFor("DlgMount/unlockGirdView/_uiGridBase/0/MountUnlockNum  label \"2/2\"");
        Do("click DlgMount/UnlockBtn");
        WaitFor("DlgMount/ScrollView/_uiGridBase/0/UnlockItem  label \"Cloud Steed\"");
        Assert.Single(role.Mounts);
        Assert.Equal(tokens - 2, role.CountItem(TOKEN));
        Assert.Equal((uint)STEED, UEGlobal.GetHostMount().ActiveMount);

        Do("click DlgMount/ScrollView/_uiGridBase/1");
        WaitFor("DlgMount/unlockGirdView/_uiGridBase/0/MountUnlockNum  label \"1/1\"");
        Do("click DlgMount/UnlockBtn");
        WaitFor("DlgMount/ScrollView/_uiGridBase/1/UnlockItem  label \"Stone Tortoise\"");
        Assert.Equal(2, role.Mounts.Count);
        Assert.Null(ServerMount.FindMount(role, LION));
    }

    [Fact]
    public void UpgradeTakesMoneyAndStonesAndAutoUpgradeRunsUntilTheStonesRunOut()
    {
        ServerRole role = UnlockSteed("m2");
        long money = role.Money;
        Do("click DlgMount/UpgradeBtn");
        WaitFor("DlgMount/StarGridView/_uiGridBase/0/AttrNum  label \"60\"");
        Assert.Equal(money - 100, role.Money);

        // too little money: refused, nothing taken
        role.Money = 50;
        int stones = role.CountItem(UPGRADE_STONE);
        Do("click DlgMount/UpgradeBtn");
        WaitFor("The star did not rise.");
        Assert.Equal(stones, role.CountItem(UPGRADE_STONE));

        // three stones left: auto-upgrade raises the lowest stars three times (sure below star 4)
        role.Money = 10000;
        role.TakeItem(UPGRADE_STONE, stones - 3);
        ServerItem.SendChanged(mServer, LinkOf(role));
        RunFrames(10);
        Do("click DlgMount/AutoUpgradeCheckBox");
        WaitFor("DlgMount/MountUpgradeStone  label \"0/1\"");
        ServerMount.Mount steed = ServerMount.FindMount(role, STEED);
        Assert.Equal(2, steed.Stars[0]);
        Assert.Equal(2, steed.Stars[2]);
        Assert.Equal(10000 - 3 * 100, role.Money);

        // out of stones: they can be bought
        Do("click DlgMount/BuyUpgradeStone");
        WaitFor("[DlgGeneralItemBuy]");
    }

    [Fact]
    public void BreakNeedsFullStarsAndMoneyAndStartsTheNextStage()
    {
        ServerRole role = UnlockSteed("m3");
        role.AddItem(UPGRADE_STONE, 200);
        ServerItem.SendChanged(mServer, LinkOf(role));
        UEHostMount hostMount = UEGlobal.GetHostMount();
        // not yet full: refused
        UEC2SCmd.CmdMountBreak(STEED);
        for (int i = 0; i < 200 && !hostMount.IsMountStarFull(hostMount.GetUnlockMountInfo(STEED)); i++)
        {
            UEC2SCmd.CmdMountUpgrade(STEED);
            RunFrames(2);
        }
        // the break page shows its own group only
        Assert.DoesNotContain("DlgMount/UpgradeItemBtn", WaitFor("DlgMount/BreakBtn  button"));
        ServerMount.Mount steed = ServerMount.FindMount(role, STEED);
        Assert.Equal(1, steed.Level);

        role.Money = 100;
        int stones = role.CountItem(BREAK_STONE);
        Do("click DlgMount/BreakBtn");
        WaitFor("The breakthrough failed; the blessing grows.");
        Assert.Equal(1, steed.Level);
        Assert.Equal(stones, role.CountItem(BREAK_STONE));

        // a full blessing breaks through at once
        role.Money = 10000;
        steed.Bless = 20;
        WaitFor("DlgMount/BreakBtn  button\n");
        Do("click DlgMount/BreakBtn");
        WaitFor("Breakthrough! The mount reached a new stage.");
        Assert.Equal(2, steed.Level);
        Assert.Equal(0, steed.Bless);
        Assert.Equal(stones - 1, role.CountItem(BREAK_STONE));
        RunUntil(() => hostMount.GetUnlockMountInfo(STEED).MountLevel == 2);
    }

    [Fact]
    public void ALentMountRunsForItsDaysAndCanBeRidden()
    {
        ServerRole role = OpenMount("m4");
        Do("click DlgMount/ScrollView/_uiGridBase/2");
        WaitFor("DlgMount/LimitTimeObj/LimitActiveTitleLabel  label \"Ride it for 3 days\"");
        Do("click DlgMount/LimitTimeActiveBtn");
        WaitFor("DlgMain/MountBtn  button");
        long end = role.MountTimeLimits[LION];
        Assert.InRange(end - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 3 * 86400 - 60, 3 * 86400);
        Assert.True(UEGlobal.GetHostMount().BeInTimeLimitActiveState(LION));

        // lent already: the end stays
        UEC2SCmd.CmdMountTimeLimitActive((uint)LION);
        RunFrames(10);
        Assert.Equal(end, role.MountTimeLimits[LION]);
    }

    [Fact]
    public void RideGetsOnTheMountRiddenOutAtItsStageSpeedAndSwitchesIt()
    {
        ServerRole role = UnlockSteed("m5");
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        Do("click DlgMain/MountBtn");
        RunUntil(() => host.MountID == STEED);
        Assert.Equal(7f, host.ExtProp.mountSpeed);
        Assert.Equal(STEED, role.RidingMount);

        // the tortoise, ridden out while riding: the host rides it
        Do("click DlgMount/ScrollView/_uiGridBase/1");
        Do("click DlgMount/UnlockBtn");
        WaitFor("DlgMount/ScrollView/_uiGridBase/1/UnlockItem  label \"Stone Tortoise\"");
        Do("click DlgMount/ScrollView/_uiGridBase/1");
        Do("click DlgMount/SwitchShapeBtn");
        WaitFor("DlgMount/SwitchShapeBtn/SwitchLabel  label \"Riding out\"");
        RunUntil(() => host.MountID == TORTOISE);
        Assert.Equal(6f, host.ExtProp.mountSpeed);
        Assert.Equal(TORTOISE, role.ActiveMount);

        // a mount not unlocked is refused
        UEC2SCmd.CmdMountRide(LION, 1);
        Do("click DlgMain/MountBtn");
        RunUntil(() => host.MountID == 0);
        Assert.Equal(0, role.RidingMount);
    }

    [Fact]
    public void ASealGoesInASlotOfItsQualityAndComesBackToTheBag()
    {
        ServerRole role = UnlockSteed("m6");
        long money = role.Money;
        // slot 1 is blue: the blue seal fits for its money
        Do("click DlgMount/MountEquipSlotGridView/_uiGridBase/1");
        WaitFor("DlgMount/mountEquipSelectTip/dlgScrollView/_uiGridBase/0/Item/_nameLabel  label \"Blue Seal I\"");
        Do("click DlgMount/mountEquipSelectTip/dlgScrollView/_uiGridBase/0");
        RunUntil(() => UEGlobal.GetHostMount().GetMountEquipIdBySlotPos(STEED, 1) == SEAL);
        Assert.Equal(1, role.CountItem(SEAL));
        Assert.Equal(money - 100, role.Money);
        Do("click DlgMount/mountEquipSelectTip/BeBackBtn");
        Do("click DlgMount/ScrollView/_uiGridBase/1");
        Do("click DlgMount/ScrollView/_uiGridBase/0");
        WaitFor("DlgMount/MountEquipSlotGridView/_uiGridBase/1/_icon  sprite blue_seal");

        // slot 0 is white, below the seal (the client offers none there); the purple seal needs
        // stage 2: both refused
        UEC2SCmd.MountLoadEquip(STEED, 0, IndexInBag(SEAL), 0);
        UEC2SCmd.MountLoadEquip(STEED, 0, IndexInBag(PURPLE_SEAL), 2);
        RunFrames(10);
        Assert.Equal(new int[] { 0, SEAL, 0 }, ServerMount.FindMount(role, STEED).Equips);

        Do("click DlgMount/MountEquipSlotGridView/_uiGridBase/1/RemoveBtn");
        RunUntil(() => UEGlobal.GetHostMount().GetMountEquipIdBySlotPos(STEED, 1) == 0);
        Assert.Equal(2, role.CountItem(SEAL));
        Assert.Equal(money - 150, role.Money);
    }

    // the normal bag's slot of an item
    static int IndexInBag(int tid)
    {
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        for (int i = 0; i < pack.GetSize(); i++)
        {
            if (pack.GetItem(i, false) != null && pack.GetItem(i, false).Tid == tid)
            {
                return i;
            }
        }
        return -1;
    }

    [Fact]
    public void EmpoweringUsesUpBagSealsAndItsPowerUpgradesAWornSeal()
    {
        ServerRole role = UnlockSteed("m7");
        UEC2SCmd.MountLoadEquip(STEED, 0, IndexInBag(SEAL), 1);
        RunUntil(() => UEGlobal.GetHostMount().GetMountEquipIdBySlotPos(STEED, 1) == SEAL);

        // the other blue seal and an orange one: 150 + 150 power, the orange one asked about first
        Do("click DlgMountSecondPage/_tabView/_uiGridBase/1");
        Do("click DlgMountSeal/EmPowerBtn");
        WaitFor("DlgMountSealCompose/dlgScrollView/_uiGridBase/2/Item/_nameLabel  label \"Orange Seal\"");
        Do("click DlgMountSealCompose/dlgScrollView/_uiGridBase/0");
        Do("click DlgMountSealCompose/dlgScrollView/_uiGridBase/2");
        WaitFor("DlgMountSealCompose/powerLabel  label \"300\"");
        Do("click DlgMountSealCompose/EmpowerBtn");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(() => UEGlobal.GetHostMount().MountequipPower == 300);
        Assert.Equal(0, role.CountItem(SEAL));
        Assert.Equal(1, role.CountItem(ORANGE_SEAL));

        // level 1 to 2 takes 100, 2 to 3 takes 200; the third is at its top
        Do("click DlgMountSeal/LeftScrollView/_uiGridBase/0");
        Do("click DlgMountSeal/MountEquipSlotGridView/_uiGridBase/1");
        Do("click DlgMountSeal/UpgradeBtn");
        RunUntil(() => UEGlobal.GetHostMount().GetMountEquipIdBySlotPos(STEED, 1) == SEAL + 1);
        Assert.Equal(200u, role.MountEquipPower);
        UEC2SCmd.MountEquipUpgrade(STEED, 1);
        UEC2SCmd.MountEquipUpgrade(STEED, 1);
        RunUntil(() => UEGlobal.GetHostMount().GetMountEquipIdBySlotPos(STEED, 1) == SEAL + 2);
        RunFrames(10);
        Assert.Equal(SEAL + 2, ServerMount.FindMount(role, STEED).Equips[1]);
        Assert.Equal(0u, role.MountEquipPower);
    }

    [Fact]
    public void CultivatingASlotTakesEachStepsMaterialsAndRaisesItsQuality()
    {
        ServerRole role = UnlockSteed("m8");
        Do("click DlgMountSecondPage/_tabView/_uiGridBase/2");
        WaitFor("DlgMountSealUpgrade/MountSealUpgradeItemNum_Label  label \"6/1\"");
        Do("click DlgMountSealUpgrade/MountSealUpgrade_Btn");
        WaitFor("The slot grows.");
        // the slot's bonus shown now is the first step's 5%
        WaitFor("DlgMountSealUpgrade/MountSealAddOn2_Label  label \"Seal power +5%\"");
        ServerMount.Mount steed = ServerMount.FindMount(role, STEED);
        Assert.Equal(1, steed.Cultivates[0]);
        Assert.Equal(2, steed.Qualities[0]);
        Assert.Equal(5, role.CountItem(JADE));

        // the second step raises the slot to blue; with the jade gone the third is refused
        UEC2SCmd.MountEquipSlotUpgrade(STEED, 0);
        WaitFor("The slot's quality rises!");
        Assert.Equal(3, steed.Qualities[0]);
        role.TakeItem(JADE, role.CountItem(JADE));
        UEC2SCmd.MountEquipSlotUpgrade(STEED, 0);
        RunFrames(10);
        Assert.Equal(2, steed.Cultivates[0]);
        Assert.Equal(2, UEGlobal.GetHostMount().GetUnlockMountInfo(STEED).cultivate_num[0]);
    }

    [Fact]
    public void ASharedRideIsAskedForOrOfferedAnsweredAtTheMessageCentreAndLeft()
    {
        // the host at level 28 on the two-seat steed, beside another level-28 role on foot
        ServerRole hostRole = EnterAtLevel28("s1");
        UEHostPlayer host = RideSteed();

        GameServerTests.TestLink other = new GameServerTests.TestLink();
        long id = OtherEnters(other, "s2", 28);
        ServerRole otherRole = ServerRole("s2");

        // it asks to share the host's ride; the host agrees in the pop-up and it takes the second seat
        SendCommand(other, new UEGSC2SBindRideApply { who = host.CID });
        WaitFor("DlgInviteMessage/MessageLabel  label \"Member asks to share your ride.\"");
        Do("click DlgInviteMessage/AcceptBtn");
        OctetsStreamLE reply = ReceiveCommand(other, ServerMount.S2C_MOUNT_RIDE_APPLY_REPLY);
        Assert.Equal(host.CID, reply.unmarshal_long());
        Assert.Equal(0, reply.unmarshal_int());
        RunUntil(() => UEGlobal.GetElsePlayer(id).MultiMountLeader == host.CID);
        Assert.Equal(1, otherRole.BindRideSeat);
        // seated already: asking again is refused
        SendCommand(other, new UEGSC2SBindRideApply { who = host.CID });
        RunFrames(10);
        Assert.Empty(hostRole.BindRideAsks);

        // the host gets off: the shared ride ends, and the other role sees it get off
        Do("click DlgMain/MountBtn");
        RunUntil(() => otherRole.BindRideLeader == 0 && host.MountID == 0);
        reply = ReceiveCommand(other, ServerMount.S2C_MOUNT_RIDE);
        Assert.Equal(host.CID, reply.unmarshal_long());
        Assert.Equal(STEED, reply.unmarshal_int());

        // now it rides and invites the host: refused once, then taken
        otherRole.Mounts.Add(new ServerMount.Mount { Id = STEED });
        SendCommand(other, new UEGSC2SMountRide { tid = STEED, ride = 1 });
        SendCommand(other, new UEGSC2SBindRideInvite { who = host.CID });
        WaitFor("DlgInviteMessage/MessageLabel  label \"Member invites you to share their ride.\"");
        Do("click DlgInviteMessage/RefuseBtn");
        reply = ReceiveCommand(other, ServerMount.S2C_MOUNT_RIDE_INVITE_REPLY);
        Assert.Equal(host.CID, reply.unmarshal_long());
        Assert.Equal(1, reply.unmarshal_int());
        SendCommand(other, new UEGSC2SBindRideInvite { who = host.CID });
        WaitFor("[DlgInviteMessage]");
        Do("click DlgInviteMessage/AcceptBtn");
        RunUntil(() => host.MultiMountLeader == id);
        Assert.Equal(id, hostRole.BindRideLeader);

        // its rider gets off
        SendCommand(other, new UEGSC2SBindRideCancle());
        RunUntil(() => hostRole.BindRideLeader == 0);
        other.Close();
    }

    // the target menu of a player on foot offers the riding host the invite, which the client
    // itself refuses below level 28
    [Fact]
    public void TheTargetMenusInviteToShareARideIsRefusedBelowLevel28()
    {
        EnterWorld("s3", "Leader");
        UEHostPlayer host = RideSteed();

        GameServerTests.TestLink other = new GameServerTests.TestLink();
        long id = OtherEnters(other, "s4", 28);
        ClickTargetMenu(host, id, "_MountInviteBtn");
        Assert.Contains("Shared rides open at level 28.", WaitFor("[DlgTipMan]"));
        RunFrames(10);
        Assert.Empty(ServerRole("s4").BindRideAsks);
        other.Close();
    }

    // the riding host invites a role on foot from the target menu (its mount loaded on the blank
    // model once the host wears its class's default skin): refused once, then the role takes the
    // second seat, the two ride together, and it gets off
    [Fact]
    public void TheTargetMenusInviteToShareARideIsAnsweredAndTheRiderGetsOff()
    {
        EnterAtLevel28("s5");
        UEHostPlayer host = RideSteed();
        RunUntil(() => host.MountEntity != null && host.MountEntity.IsLoaded());

        GameServerTests.TestLink other = new GameServerTests.TestLink();
        long id = OtherEnters(other, "s6", 28);
        ServerRole otherRole = ServerRole("s6");
        for (int answer = 1; answer >= 0; answer--)
        {
            ClickTargetMenu(host, id, "_MountInviteBtn");
            Assert.Equal(host.CID, ReceiveCommand(other, ServerMount.S2C_MOUNT_RIDE_INVITE).unmarshal_long());
            SendCommand(other, new UEGSC2SBindRideInviteReply { who = host.CID, param = answer });
            WaitFor(answer == 1 ? "Member refused to share your ride." : "Member shares your ride.");
        }
        RunUntil(() => host.MultiMountTakers.ContainsValue(id) && UEGlobal.GetElsePlayer(id).MountID == STEED);
        Assert.Equal(host.CID, otherRole.BindRideLeader);
        Assert.True(host.isMultiMountLeader());

        SendCommand(other, new UEGSC2SBindRideCancle());
        RunUntil(() => host.MultiMountTakers.Count == 0 && UEGlobal.GetElsePlayer(id).MountID == 0);
        Assert.Equal(0, otherRole.BindRideLeader);
        Assert.Equal(STEED, (int)host.MountID);
        other.Close();
    }

    // on foot, the host asks a role riding the two-seat steed (loaded at the host's end once the
    // role's skin is) from the target menu to share its ride: taken, and left with the mount button
    [Fact]
    public void TheTargetMenusAskToShareARideIsTakenAndLeftWithTheMountButton()
    {
        ServerRole hostRole = EnterAtLevel28("s7");
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        GameServerTests.TestLink other = new GameServerTests.TestLink();
        long id = OtherEnters(other, "s8", 28);
        ServerRole("s8").Mounts.Add(new ServerMount.Mount { Id = STEED });
        SendCommand(other, new UEGSC2SMountRide { tid = STEED, ride = 1 });
        UEPlayer rider = UEGlobal.GetElsePlayer(id);
        RunUntil(() => rider.MountEntity != null && rider.MountEntity.IsLoaded());
        ClickTargetMenu(host, id, "_MountRequestBtn");
        Assert.Equal(host.CID, ReceiveCommand(other, ServerMount.S2C_MOUNT_RIDE_APPLY).unmarshal_long());
        SendCommand(other, new UEGSC2SBindRideApplyReply { who = host.CID, param = 0 });
        WaitFor("Member lets you share the ride.");
        RunUntil(() => host.MultiMountLeader == id && host.MountID == STEED);
        Assert.Equal(id, hostRole.BindRideLeader);

        Do("click DlgMain/MountBtn");
        RunUntil(() => hostRole.BindRideLeader == 0 && host.MountID == 0);
        Assert.Empty(rider.MultiMountTakers);
        other.Close();
    }

    // a role "Leader" of the account enters the world at level 28, where shared rides open
    ServerRole EnterAtLevel28(string account)
    {
        CreateRole(account, "Leader");
        ServerRole role = ServerRole(account);
        role.Level = 28;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        return role;
    }

    // the host selects the player "Member" and clicks that button of its target menu
    void ClickTargetMenu(UEHostPlayer host, long id, string button)
    {
        host.UCSelectTarget(id);
        WaitFor("DlgTargetMain/NormalTarget/_name  label \"Member\"");
        Do("click DlgTargetMain/NormalTarget/_operateBtn");
        WaitFor("DlgTargetMenu/" + button + "  button");
        Do("click DlgTargetMenu/" + button);
    }

    // the host in the world unlocks the Cloud Steed and rides it from the main screen
    UEHostPlayer RideSteed()
    {
        UEC2SCmd.CmdMountUnlock(STEED);
        WaitFor("DlgMain/MountBtn  button");
        Do("click DlgMain/MountBtn");
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        RunUntil(() => host.MountID == STEED);
        return host;
    }

    // a role "Member" of the account (profession 1, which wears a skin) at that level enters the
    // world beside the host on the test link; its id
    long OtherEnters(GameServerTests.TestLink other, string account, int level)
    {
        other.SignIn(mServer, account, "pw");
        long id = other.CreateRole("Member", 1, 1).roleinfo.id;
        ServerRole(account).Level = level;
        SelectRole select = new SelectRole();
        select.roleid = id;
        other.Send(select);
        Assert.Equal(0, other.Receive<SelectRole_Re>().retcode);
        RunUntil(() => UEGlobal.GetElsePlayer(id) != null);
        return id;
    }

    static void SendCommand(GameServerTests.TestLink link, UEGSCmd cmd)
    {
        LineData data = new LineData();
        data.command_data = cmd.Marshal();
        link.Send(data);
    }

    // the fields of the next game command of that id the link receives
    static OctetsStreamLE ReceiveCommand(GameServerTests.TestLink link, ushort id)
    {
        while (true)
        {
            LineData data = link.Receive<LineData>();
            data.command_data.position(0);
            if (data.command_data.unmarshal_ushort() == id)
            {
                return data.command_data;
            }
        }
    }
}
