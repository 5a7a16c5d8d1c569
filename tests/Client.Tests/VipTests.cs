using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The first game command round trip: BuyVipGift (82) answered by VIPINFO (223), as the VIP dialog
// sends it, against the game server stand-in on this machine.
public class VipTests : IDisposable
{
    GameServer mServer;
    StringWriter mScreen = new StringWriter();
    Player mPlayer;

    public VipTests()
    {
        GameServerSettings settings = GameServerSettings.Load(GameServerSettings.DefaultPath());
        settings.Port = 0;
        mServer = new GameServer(settings);
        mServer.Start();

        PlayerLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ClientTests" + Guid.NewGuid().ToString("N"));
        Player.Start();
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
        UEServerInfo server = UEGlobal.GetServerListMan().GetSelectServer();
        server.Ports.Clear();
        server.Ports.Add((ushort)mServer.Port);
        mPlayer = new Player(mScreen);
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        mServer.Stop();
    }

    // runs frames until the screen shows the text, at most 10 seconds
    void WaitFor(string text)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        mScreen.GetStringBuilder().Clear();
        mPlayer.Execute("screen");
        while (!mScreen.ToString().Contains(text) && DateTime.Now < end)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
            mScreen.GetStringBuilder().Clear();
            mPlayer.Execute("screen");
        }
        Assert.Contains(text, mScreen.ToString());
    }

    // the role as the server keeps it: no billing exists, so the test sets its VIP level there
    ServerRole ServerRole(string account)
    {
        FieldInfo field = typeof(GameServer).GetField("mAccounts", BindingFlags.NonPublic | BindingFlags.Instance);
        Dictionary<string, ServerAccount> accounts = (Dictionary<string, ServerAccount>)field.GetValue(mServer);
        return accounts[account].Roles[0];
    }

    [Fact]
    public void BuyVipGiftTakesTheGiftOfALevelReachedAndRefusesAHigherOne()
    {
        mPlayer.Execute("type DlgLogin/_account tester");
        mPlayer.Execute("type DlgLogin/_password secret");
        mPlayer.Execute("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");
        mPlayer.Execute("type DlgCreateRole/_nameInput Hero");
        mPlayer.Execute("click DlgCreateRole/_createBtn");
        WaitFor("[DlgSelectRole]");
        mPlayer.Execute("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");

        UEHostVip vip = UEGlobal.GetVipInfo();
        Assert.Equal(0, vip.VipLevel);
        Assert.Equal(0u, vip.VipGiftReceived);

        ServerRole("tester").VipLevel = 3;
        // above the role's level: refused; the answers come in order, so once the second gift
        // shows, the first answer has been handled too
        UEC2SCmd.BuyVipGift(5);
        UEC2SCmd.BuyVipGift(2);
        DateTime end = DateTime.Now.AddSeconds(10);
        while (vip.VipGiftReceived == 0 && DateTime.Now < end)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
        }

        Assert.Equal(3, vip.VipLevel);
        Assert.Equal(1u << 2, vip.VipGiftReceived);
    }
}
