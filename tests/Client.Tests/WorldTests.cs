using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// In the world: the joystick held and dragged moves the host over the flat ground where the
// server put it, the game camera follows, and letting go stops the host.
public class WorldTests : IDisposable
{
    GameServer mServer;
    StringWriter mScreen = new StringWriter();
    Player mPlayer;

    public WorldTests()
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

    void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Thread.Sleep(30);
            PlayerLoop.RunFrame();
        }
    }

    static Vector3 CameraPos()
    {
        return BelraVex.BelraVexRoot.UECamera.CameraMain.transform.position;
    }

    // enters the world and waits until the host has its run speed and the camera is behind it
    UEHostPlayer EnterWorld()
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
        DateTime end = DateTime.Now.AddSeconds(10);
        while (host.GetMoveSpeed() == 0 && DateTime.Now < end)
        {
            RunFrames(1);
        }
        RunFrames(10);
        GameServerSettings settings = mServer.Settings;
        Assert.Equal(new Vector3(settings.StartX, settings.StartY, settings.StartZ), host.GetPos());
        return host;
    }

    [Fact]
    public void TheHeldJoystickMovesTheHostOnTheGroundAndTheCameraFollows()
    {
        UEHostPlayer host = EnterWorld();
        Vector3 start = host.GetPos();
        Vector3 camStart = CameraPos();
        // the stick pushed up walks the host the way the camera looks, on the ground
        Vector3 ahead = BelraVex.BelraVexRoot.UECamera.CameraMain.transform.forward;
        ahead.y = 0;
        ahead.Normalize();

        Assert.True(mPlayer.Execute("press DlgJoystick"));
        Assert.True(mPlayer.Execute("drag DlgJoystick 0 80"));
        RunFrames(15);

        Vector3 moved = host.GetPos() - start;
        Assert.True(moved.magnitude > 1f, "moved " + moved);
        Assert.True(Vector3.Dot(moved.normalized, ahead) > 0.99f, "moved " + moved + ", ahead " + ahead);
        Assert.Equal(start.y, host.GetPos().y, 3);
        Assert.NotNull(host.FSM.GetCurStateAs_Move());
        // the camera keeps its place behind the host
        Vector3 camMoved = CameraPos() - camStart;
        Assert.True((camMoved - moved).magnitude < 0.5f, "camera moved " + camMoved + ", host " + moved);
    }

    [Fact]
    public void LettingTheJoystickGoStopsTheHost()
    {
        UEHostPlayer host = EnterWorld();
        Assert.True(mPlayer.Execute("press DlgJoystick"));
        Assert.True(mPlayer.Execute("drag DlgJoystick 80 0"));
        RunFrames(5);
        Assert.True(mPlayer.Execute("release DlgJoystick"));
        RunFrames(2);
        Vector3 stopped = host.GetPos();

        RunFrames(10);

        Assert.Equal(stopped, host.GetPos());
        Assert.NotNull(host.FSM.GetCurStateAs_Stand());
    }
}
