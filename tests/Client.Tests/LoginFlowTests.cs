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
}
