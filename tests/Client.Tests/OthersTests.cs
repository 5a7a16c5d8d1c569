using System;
using System.IO;
using System.Threading;
using GNET;
using UnityEngine;
using Xunit;

// Another role in the same instance: a second link enters the world beside the Player's host,
// shows in the client's player manager where the server puts it, is selected, and is no longer
// the host's target when its link logs out.
public class OthersTests : ClientTest
{
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    [Fact]
    public void AnotherRoleAppearsIsSelectedAndItsLogoutDropsTheSelection()
    {
        EnterWorld("tester", "Hero");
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
