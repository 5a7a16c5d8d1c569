using UnityEngine;
using BelraVex;

/// <summary>
/// Moves the host player over the scene's collision (UECollision.HostGroundMove through the
/// host's HostMoveCD): steps along the ground, climbs steps, falls and slides, and is blocked by
/// walls. Keeps the position the host had before this frame's step and the last move stamp: the
/// position and direction the server was last told, with the time the host has moved since.
/// </summary>
public class UEHostMove
{
    // A stamp is taken after this long of moving (ms), or on a stop
    private const uint STAMP_PERIOD = 200;

    private UEHostPlayer mHost;
    private uint mMoveTime;
    private uint mStampTime;

    public UEHostMove(UEHostPlayer host)
    {
        mHost = host;
        LastPos = Vector3.zero;
        LastSevPos = Vector3.zero;
        LastSevDir = Vector3.forward;
    }

    // The host's position before this frame's step
    public Vector3 LastPos { get; private set; }
    // Position and direction of the last move stamp
    public Vector3 LastSevPos { get; set; }
    public Vector3 LastSevDir { get; private set; }
    public bool LastSevStop { get; private set; }
    public SPECIAL_MOVE LastSevSpecial { get; private set; }
    // The last ground move was stopped by a wall or an object
    public bool MoveBlocked { get; private set; }

    // The host was put to pos by the server
    public void OnHostTransport(Vector3 pos, Vector3 dir)
    {
        LastPos = pos;
        LastSevPos = pos;
        LastSevDir = dir;
        LastSevStop = true;
        MoveBlocked = false;
        mMoveTime = 0;
        mStampTime = 0;
    }

    public void Tick(uint deltime)
    {
        LastPos = mHost.GetPos();
    }

    // Moves the host's box from its position along dir at speed (m/s) for deltime ms, with
    // vertSpeed (m/s, 0 to keep falling as before) upwards; returns the new foot position
    public Vector3 GroundMove(Vector3 dir, float speed, uint deltime, float vertSpeed)
    {
        HostMoveCD cd = mHost.MoveCD;
        Vector3 extents = mHost.PlayerAABB.Extents;
        Vector3 dirH = dir;
        dirH.y = 0;
        if (dirH.sqrMagnitude > 1e-8f)
        {
            dirH.Normalize();
        }
        cd.Center = mHost.GetPos() + extents.y * Vector3.up;
        cd.Extents = extents;
        cd.VelDirH = dirH;
        cd.Speed = speed;
        cd.TimeSec = deltime * 0.001f;
        if (vertSpeed != 0)
        {
            cd.ClipVel.y = vertSpeed;
        }
        UECollision.HostGroundMove(cd);
        MoveBlocked = cd.Blocked;
        return cd.Center - extents.y * Vector3.up;
    }

    // Whether moving along dir meets a slope too steep to stand on; angle is its steepness in
    // degrees
    public bool MeetSlope(Vector3 dir, ref float angle)
    {
        HostMoveCD cd = mHost.MoveCD;
        Vector3 normal = cd.TPNormal.sqrMagnitude > 1e-8f ? cd.TPNormal.normalized : Vector3.up;
        angle = (float)System.Math.Acos(Mathf.Clamp(normal.y, -1f, 1f)) * Mathf.Rad2Deg;
        if (!cd.OnSurface || normal.y >= cd.SlopeThresh)
        {
            return false;
        }
        // only a slope that rises in the move direction stops the host
        Vector3 downhill = new Vector3(normal.x, 0, normal.z);
        return dir.sqrMagnitude < 1e-8f || Vector3.Dot(dir, downhill) < 0;
    }

    public void AddMoveTime(uint deltime)
    {
        mMoveTime += deltime;
    }

    // Takes a move stamp when the host stops, changes its special move, or has moved for a
    // stamp period
    public void UpdateMoveStamp(Vector3 pos, Vector3 dir, bool joystick, bool stop, bool pathMove, SPECIAL_MOVE special)
    {
        mStampTime += UEGlobal.GetTickTime();
        bool changed = stop != LastSevStop || special != LastSevSpecial;
        if (!stop && !changed && mStampTime < STAMP_PERIOD)
        {
            return;
        }
        if (stop && LastSevStop && pos == LastSevPos)
        {
            return;
        }
        LastSevPos = pos;
        if (dir.sqrMagnitude > 1e-8f)
        {
            LastSevDir = dir;
        }
        LastSevStop = stop;
        LastSevSpecial = special;
        SendMoveStamp();
        mStampTime = 0;
        if (stop)
        {
            mMoveTime = 0;
        }
    }

    // Tells the server the stamp just taken
    private void SendMoveStamp()
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        UEGSC2SPlayerMove cmd = new UEGSC2SPlayerMove();
        cmd.pos_x = LastSevPos.x;
        cmd.pos_y = LastSevPos.y;
        cmd.pos_z = LastSevPos.z;
        cmd.dir = UEMathUtil.CompressDirH(LastSevDir);
        cmd.use_time = (ushort)System.Math.Min(mStampTime, ushort.MaxValue);
        cmd.speed = mHost.GetMoveSpeed();
        cmd.move_flags = (byte)((LastSevStop ? 32 : 0) | (int)LastSevSpecial);
        session.SendGameData(cmd);
    }
}
