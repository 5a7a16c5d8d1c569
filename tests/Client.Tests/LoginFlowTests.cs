using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// Log in, create a role (a refused name first), enter the world and go back to role select, as a
// person at the Player would, against the game server stand-in on this machine.
public class LoginFlowTests : IDisposable
{
    GameServer mServer;
    StringWriter mScreen = new StringWriter();
    Player mPlayer;

    public LoginFlowTests()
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

    string Screen()
    {
        mScreen.GetStringBuilder().Clear();
        mPlayer.Execute("screen");
        return mScreen.ToString();
    }

    // runs frames until the screen shows the text, at most 10 seconds
    string WaitFor(string text)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        string screen = Screen();
        while (!screen.Contains(text) && DateTime.Now < end)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
            screen = Screen();
        }
        Assert.Contains(text, screen);
        return screen;
    }

    void Type(string line)
    {
        Assert.True(mPlayer.Execute(line));
    }

    [Fact]
    public void LogsInCreatesARoleEntersTheWorldAndGoesBackToRoleSelect()
    {
        Type("type DlgLogin/_account tester");
        Type("type DlgLogin/_password secret");
        Type("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");

        Type("type DlgCreateRole/_nameInput Admin7");
        Type("click DlgCreateRole/_createBtn");
        WaitFor("DlgMsgBox/_text  label \"This name contains words that are not allowed\"");
        Type("click DlgMsgBox/_btnOKCenter");

        Type("type DlgCreateRole/_nameInput Hero");
        Type("click DlgCreateRole/_createBtn");
        string screen = WaitFor("[DlgSelectRole]");
        Assert.Contains("DlgSelectRole/_gridView/_uiGridBase/0/_roleName  label \"Hero\"", screen);

        Type("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        Assert.Equal(UEMainFrame.CLIENT_STATE.GAMEGAME, UEMainFrame.Get().ClientState);
        Assert.Equal("Hero", UEGlobal.GetHostPlayerName());
        GameServerSettings settings = mServer.Settings;
        Assert.Equal(new Vector3(settings.StartX, settings.StartY, settings.StartZ), UEGlobal.GetHostPlayer().GetPos());

        UEC2SDlv.ReLogin(true);
        screen = WaitFor("[DlgSelectRole]");
        Assert.DoesNotContain("[DlgMain]", screen);
        Assert.Equal(UEMainFrame.CLIENT_STATE.GAMELOGIN, UEMainFrame.Get().ClientState);
    }
}
