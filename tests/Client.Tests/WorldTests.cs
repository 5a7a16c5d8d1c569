using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// In the world: the joystick held and dragged moves the host over the flat ground where the
// server put it, the game camera follows, and letting go stops the host.
public class WorldTests : ClientTest
{
    static Vector3 CameraPos()
    {
        return BelraVex.BelraVexRoot.UECamera.CameraMain.transform.position;
    }

    // enters the world and waits until the host has its run speed and the camera is behind it
    UEHostPlayer EnterWorldAtRest()
    {
        EnterWorld("tester", "Hero");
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
        UEHostPlayer host = EnterWorldAtRest();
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
        UEHostPlayer host = EnterWorldAtRest();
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
