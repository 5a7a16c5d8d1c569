using System;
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
        WaitFor("DlgMount/BreakBtn  button");
        ServerMount.Mount steed = ServerMount.FindMount(role, STEED);
        Assert.Equal(1, steed.Level);

        role.Money = 100;
        int stones = role.CountItem(BREAK_STONE);
        Do("click DlgMount/BreakBtn");
        RunFrames(10);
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
        WaitFor("DlgMount/LimitActiveTitleLabel  label \"Ride it for 3 days\"");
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
        WaitFor("DlgMount/SwitchLabel  label \"Riding out\"");
        RunUntil(() => host.MountID == TORTOISE);
        Assert.Equal(6f, host.ExtProp.mountSpeed);
        Assert.Equal(TORTOISE, role.ActiveMount);

        // a mount not unlocked is refused
        UEC2SCmd.CmdMountRide(LION, 1);
        Do("click DlgMain/MountBtn");
        RunUntil(() => host.MountID == 0);
        Assert.Equal(0, role.RidingMount);
    }

    // the server's link of a role in the world
    ServerLink LinkOf(ServerRole role)
    {
        return mServer.FindInWorld(role.InstanceId, role.Id);
    }
}
