using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// Log in, create a role (a refused name first), enter the world and go back to role select, as a
// person at the Player would, against the game server stand-in on this machine.
public class LoginFlowTests : ClientTest
{
    [Fact]
    public void LogsInCreatesARoleEntersTheWorldAndGoesBackToRoleSelectAndLogin()
    {
        Do("type DlgLogin/_account tester");
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");

        Do("type DlgCreateRole/_nameInput Admin7");
        Do("click DlgCreateRole/_createBtn");
        WaitFor("DlgMsgBox/_text  label \"This name contains words that are not allowed\"");
        Do("click DlgMsgBox/_btnOKCenter");

        Do("type DlgCreateRole/_nameInput Hero");
        Do("click DlgCreateRole/_createBtn");
        string screen = WaitFor("[DlgSelectRole]");
        Assert.Contains("DlgSelectRole/_gridView/_uiGridBase/0/_roleName  label \"Hero\"", screen);

        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        Assert.Equal(UEMainFrame.CLIENT_STATE.GAMEGAME, UEMainFrame.Get().ClientState);
        Assert.Equal("Hero", UEGlobal.GetHostPlayerName());
        GameServerSettings settings = mServer.Settings;
        Assert.Equal(new Vector3(settings.StartX, settings.StartY, settings.StartZ), UEGlobal.GetHostPlayer().GetPos());

        UEC2SDlv.ReLogin(true);
        screen = WaitFor("[DlgSelectRole]");
        Assert.DoesNotContain("[DlgMain]", screen);
        Assert.Equal(UEMainFrame.CLIENT_STATE.GAMELOGIN, UEMainFrame.Get().ClientState);

        Do("click DlgSelectRole/BackButton");
        WaitFor("[DlgLogin]");
    }

    [Fact]
    public void ALostLinkShowsTheFailedToLoginDialog()
    {
        Do("type DlgLogin/_account tester");
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");

        mServer.Stop();
        WaitFor("[DlgFailedToLogin]");
        Do("click DlgFailedToLogin/BackTologinBtn");
        string screen = WaitFor("[DlgLogin]");
        Assert.DoesNotContain("[DlgCreateRole]", screen);
    }

    // started as a channel's build the SDK signs in: LINE's on the first login, to the role list and
    // the world; the account page names the account, its links and contact us open their addresses,
    // a photo goes to the share; its logout goes back to the login, where the SDK signs in a guest
    [Fact]
    public void AChannelBuildSignsInWithLineThenAsAGuestAfterTheLogout()
    {
        StringWriter opened = new StringWriter();
        TextWriter err = Console.Error;
        Environment.SetEnvironmentVariable("CLIENT_GAME_ID", "101");
        try
        {
            StartClient();
            // the test server chosen before (the server select would read the list's port again)
            UEGlobal.GetServerListMan().SaveServerSelectRecord();
            // the first login's buttons show once the SDK has started; the start waits for a sign-in
            WaitFor("DlgLogin/ForSouthEastNode/LoginLineButton");
            Do("click DlgLogin/_loginButton");
            Do("click DlgLogin/ForSouthEastNode/LoginLineButton");
            Do("click DlgLogin/_loginButton");
            WaitFor("[DlgCreateRole]");
            Do("type DlgCreateRole/_nameInput Hero");
            Do("click DlgCreateRole/_createBtn");
            WaitFor("[DlgSelectRole]");
            EnterCreated();

            Do("click DlgMain/HostPlayer/_prof");
            Do("click DlgHostMain/TakePhoto");
            WaitFor("DlgSharePictures/ShareBtn");
            Do("click DlgHostMain/_tabView/_uiGridBase/2");
            Do("click DlgGameSettingMain/_tabView/_uiGridBase/2");
            WaitFor("DlgPushSetting/account  label \"line_" + Environment.UserName + "\"");
            Console.SetError(opened);
            Do("click DlgPushSetting/BtnForum");
            Do("click DlgPushSetting/BtnContactUs");
            Assert.Equal("OpenURL: https://example.com/forum\nOpenURL: https://example.com/contact\n", opened.ToString());

            Do("click DlgPushSetting/BtnLogout");
            WaitFor("[DlgLogin]");
            // the SDK signs in by itself a second after, or at the start's first click
            if (!SDKMan.GetInstance().IsLoginSucced())
            {
                Do("click DlgLogin/_loginButton");
            }
            Do("click DlgLogin/_loginButton");
            WaitFor("[DlgCreateRole]");
            Assert.Equal("guest_" + Environment.UserName, SDKMan.GetInstance().uid);
        }
        finally
        {
            Console.SetError(err);
            Environment.SetEnvironmentVariable("CLIENT_GAME_ID", null);
        }
    }
}
