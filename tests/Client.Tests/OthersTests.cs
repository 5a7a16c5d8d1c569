using System;
using System.IO;
using System.Threading;
using GNET;
using GNET.Common;
using UnityEngine;
using Xunit;

// Another role in the same instance: a second link enters the world beside the Player's host,
// shows in the client's player manager where the server puts it, is selected by a tap, and is no
// longer the host's target, nor in sight, when its link logs out. The one's walking is seen by the
// other.
public class OthersTests : ClientTest
{
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    [Fact]
    public void AnotherRoleAppearsIsSelectedAndItsLogoutDropsTheSelection()
    {
        EnterWorld("tester", "Hero");
        WaitFor("[DlgJoystick]");
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        long id = OtherEnters();
        GameServerSettings settings = mServer.Settings;
        Assert.Equal(new Vector3(settings.StartX, settings.StartY, settings.StartZ), UEGlobal.GetElsePlayer(id).GetPos());

        // Tab picks only attackable players; a tap on the player selects it
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id).IsPlayerEntitySet; });
        TapAt(UEGlobal.GetElsePlayer(id).GetPos() + Vector3.up);
        RunUntil(delegate { return host.GetSelTarget() == id; });

        PlayerLogout logout = new PlayerLogout();
        logout.type = LogoutType.FULL;
        mOther.Send(logout);
        // the server's object-invalid drops the selection (the client unselects, the server confirms)
        RunUntil(delegate { return host.GetSelTarget() == 0; });
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) == null; });
    }

    long OtherEnters()
    {
        mOther.SignIn(mServer, "other", "pw");
        long id = mOther.CreateRole("Other", 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = id;
        mOther.Send(select);
        Assert.Equal(0, mOther.Receive<SelectRole_Re>().retcode);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });
        return id;
    }

    // the other client's move stamp
    void OtherMoves(Vector3 pos, ushort useTime, byte flags)
    {
        UEGSC2SPlayerMove move = new UEGSC2SPlayerMove();
        move.pos_x = pos.x;
        move.pos_y = pos.y;
        move.pos_z = pos.z;
        move.use_time = useTime;
        move.speed = 5f;
        move.move_flags = flags;
        LineData data = new LineData();
        data.command_data = move.Marshal();
        mOther.Send(data);
    }

    [Fact]
    public void TheHostsWalkIsKeptByTheServerAndSeenByTheOther()
    {
        EnterWorld("tester", "Hero");
        WaitFor("[DlgJoystick]");
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        OtherEnters();

        Do("press DlgJoystick");
        Do("drag DlgJoystick 0 80");
        RunFrames(10);
        Do("release DlgJoystick");
        RunUntil(delegate { return host.FSM.GetCurStateAs_Stand() != null; });
        Vector3 stopped = host.GetPos();
        ServerRole role = ServerRole("tester");
        RunUntil(delegate { return role.PosX == stopped.x && role.PosZ == stopped.z; });

        // the other client is told each stamp, the last one a stop where the host stands
        OctetsStreamLE move;
        do
        {
            move = mOther.Receive<LineData>().command_data;
            move.position(0);
        }
        while (move.unmarshal_ushort() != ServerWorld.S2C_OBJECT_MOVE || move.unmarshal_long() != host.CID || move.unmarshal_float() != stopped.x);
        move.position(move.position() + 4 + 4 + 1 + 2 + 4);
        Assert.Equal(32u, move.unmarshal_uint());
    }

    [Fact]
    public void AnotherRolesWalkIsSeenAndItStopsWhereItStopped()
    {
        EnterWorld("tester", "Hero");
        WaitFor("[DlgJoystick]");
        long id = OtherEnters();
        UEElsePlayer other = UEGlobal.GetElsePlayer(id);
        Vector3 start = other.GetPos();

        OtherMoves(start + new Vector3(3, 0, 0), 600, 0);
        RunUntil(delegate { return other.FSM.GetCurStateAs_Move() != null; });
        RunUntil(delegate { return other.GetPos().x > start.x + 1; });
        OtherMoves(start + new Vector3(4, 0, 0), 200, 32);
        RunUntil(delegate { return other.FSM.GetCurStateAs_Stand() != null; });
        // it stops on the stamp, or within the 0.1 m that the client leaves uncorrected
        RunUntil(delegate { return Mathf.Abs(other.GetPos().x - (start.x + 4)) <= 0.1f; });
        Assert.Equal(start.x + 4, ServerRole("other").PosX);
    }
}
