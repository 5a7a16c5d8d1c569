using System;
using System.IO;
using System.Threading;
using GNET;
using UnityEngine;
using Xunit;

// Another role in the same instance: a second link enters the world beside the Player's host,
// shows in the client's player manager where the server puts it, is selected, and is no longer
// the host's target when its link logs out.
public class OthersTests : IDisposable
{
    GameServer mServer;
    StringWriter mScreen = new StringWriter();
    Player mPlayer;
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    public OthersTests()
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

    // runs frames until the condition holds, at most 10 seconds
    static void RunUntil(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            Thread.Sleep(20);
            PlayerLoop.RunFrame();
        }
        Assert.True(done());
    }

    [Fact]
    public void AnotherRoleAppearsIsSelectedAndItsLogoutDropsTheSelection()
    {
        Assert.True(mPlayer.Execute("type DlgLogin/_account tester"));
        Assert.True(mPlayer.Execute("type DlgLogin/_password secret"));
        Assert.True(mPlayer.Execute("click DlgLogin/_loginButton"));
        WaitFor("[DlgCreateRole]");
        Assert.True(mPlayer.Execute("type DlgCreateRole/_nameInput Hero"));
        Assert.True(mPlayer.Execute("click DlgCreateRole/_createBtn"));
        WaitFor("[DlgSelectRole]");
        Assert.True(mPlayer.Execute("click DlgSelectRole/_enterGame"));
        WaitFor("[DlgJoystick]");
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        mOther.SignIn(mServer, "other", "pw");
        long id = mOther.CreateRole("Other", 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = id;
        mOther.Send(select);
        Assert.Equal(0, mOther.Receive<SelectRole_Re>().retcode);

        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });
        GameServerSettings settings = mServer.Settings;
        Assert.Equal(new Vector3(settings.StartX, settings.StartY, settings.StartZ), UEGlobal.GetElsePlayer(id).GetPos());

        // Tab picks only attackable players; a tap on the player selects it the same way
        Assert.True(host.UCSelectTarget(id));
        RunUntil(delegate { return host.GetSelTarget() == id; });

        PlayerLogout logout = new PlayerLogout();
        logout.type = LogoutType.FULL;
        mOther.Send(logout);
        // the server's object-invalid drops the selection (the client unselects, the server confirms)
        RunUntil(delegate { return host.GetSelTarget() == 0; });
    }
}
