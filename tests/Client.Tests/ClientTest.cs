using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// What each test at the Player starts from: the game server stand-in in-process on a free port, the
// started client pointed at it, and the Player's typed commands and screen.
public class ClientTest : IDisposable
{
    protected GameServer mServer;
    protected StringWriter mScreen = new StringWriter();
    protected Player mPlayer;

    public ClientTest()
    {
        GameServerSettings settings = GameServerSettings.Load(GameServerSettings.DefaultPath());
        settings.Port = 0;
        mServer = new GameServer(settings);
        mServer.Start();
        StartClient();
        mPlayer = new Player(mScreen);
    }

    // the client started anew (as the Player starts it: a CLIENT_GAME_ID set makes it a channel's
    // build), pointed at the server
    protected void StartClient()
    {
        PlayerLoop.Reset();
        // a new client in this process: the last one's tip, which a repeat within a second would
        // not show again, goes with it
        typeof(UETipMan).GetField("msInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // and the SDK's sign-in
        typeof(SDKMan).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ClientTests" + Guid.NewGuid().ToString("N"));
        Player.Start();
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
        UEServerInfo server = UEGlobal.GetServerListMan().GetSelectServer();
        server.Ports.Clear();
        server.Ports.Add(mServer.Port);
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        mServer.Stop();
    }

    // a typed command that the Player must take; one on what is not drawn yet waits for it, at
    // most 30 seconds (a loaded machine is slow)
    protected void Do(string command)
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        int from = mScreen.GetStringBuilder().Length;
        Assert.True(mPlayer.Execute(command), command);
        while (mScreen.GetStringBuilder().ToString(from, mScreen.GetStringBuilder().Length - from).Contains("no such object: ") && DateTime.Now < end)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
            from = mScreen.GetStringBuilder().Length;
            Assert.True(mPlayer.Execute(command), command);
        }
    }

    // a tap on the screen where the camera sees the point of the world
    protected void TapAt(Vector3 pos)
    {
        Vector3 at = BelraVex.BelraVexRoot.UECamera.Camera.WorldToScreenPoint(pos);
        Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.y));
    }

    // what `screen` shows now
    protected string Screen()
    {
        mScreen.GetStringBuilder().Clear();
        mPlayer.Execute("screen");
        return mScreen.ToString();
    }

    // runs frames until the screen shows the text, at most 30 seconds (a loaded machine is slow)
    protected string WaitFor(string text)
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        string screen = Screen();
        while (!screen.Contains(text) && DateTime.Now < end)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
            screen = Screen();
        }
        Assert.True(screen.Contains(text), "not shown: " + text + "\n" + screen);
        return screen;
    }

    // runs frames until the condition holds, at most 30 seconds (a loaded machine is slow)
    protected static void RunUntil(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        while (!done() && DateTime.Now < end)
        {
            Thread.Sleep(20);
            PlayerLoop.RunFrame();
        }
        Assert.True(done());
    }

    protected static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Thread.Sleep(30);
            PlayerLoop.RunFrame();
        }
    }

    // logs in as the account and creates a role of that name; a test may set the role's stored
    // state before it enters
    protected void CreateRole(string account, string name)
    {
        Do("type DlgLogin/_account " + account);
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");
        Do("type DlgCreateRole/_nameInput " + name);
        Do("click DlgCreateRole/_createBtn");
        WaitFor("[DlgSelectRole]");
    }

    // logs in as the account, creates a role of that name and enters the world with it
    protected void EnterWorld(string account, string name)
    {
        CreateRole(account, name);
        EnterCreated();
    }

    // the role created enters the world
    protected void EnterCreated()
    {
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        // the main HUD opens behind the loading screen, before the host is set up; the rest of what
        // the stand-in sends on entering (the bag, the parts' state) is taken in the frames after
        RunUntil(delegate { return UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().mFirstInited; });
        // the loading screen's close enters the world, whose opening banner hides the main HUD a while
        RunUntil(delegate { string screen = Screen(); return !screen.Contains("[DlgLoading]") && !screen.Contains("[DlgSceneOpen]"); });
        RunFrames(10);
    }

    // the account's first role as the server keeps it
    protected ServerRole ServerRole(string account)
    {
        FieldInfo field = typeof(GameServer).GetField("mAccounts", BindingFlags.NonPublic | BindingFlags.Instance);
        Dictionary<string, ServerAccount> accounts = (Dictionary<string, ServerAccount>)field.GetValue(mServer);
        return accounts[account].Roles[0];
    }

    // the link of a role in the world, as the server keeps it
    protected ServerLink LinkOf(ServerRole role)
    {
        return mServer.FindInWorld(role.InstanceId, role.Id);
    }
}
