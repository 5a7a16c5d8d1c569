using System;
using System.Linq;
using UnityEngine;
using GameFramework;
using NetEngine;
using DataPool;
using MilkNet;

// move CD. 
public class HostMoveCD
{
    public Vector3 Center = new Vector3();     // center of visable AABB
    public Vector3 Extents = new Vector3();   // extents of visable AABB
    public Vector3 VelDirH = new Vector3();   // horizontal projection of dir with current velocity.
    public Vector3 ClipVel = new Vector3();   // the clipped velocity from previous frame.
    public Vector3 ActualVel = new Vector3(); // actual movement of the object(based on TimeSec). now ClipVel == ActualVel always.
    public float MoveDist = 0.0f;  // the actual moving dist. set by the PlayerAI caller.
    public Vector3 TPNormal = new Vector3();  // traced normal base on current condition and rules.
    public float Speed = 0.0f;     // current running speed. 
    public float TimeSec = 0.0f;   // duration pass of current move sim.
    public float Gravity = 9.81f;  // gravity for from_j movement
    /// <summary>
    /// 0.707 is about cos 45°, so a surface steeper than about 45 degrees is not walkable.
    /// </summary>
    public float SlopeThresh = 0.707f;  // either walkable slope or dead standing
    public float StepHeight = 0.5f;     // climb up step height

    /// <summary>
    /// These three results are cleared by ResetCDInfo before each trace; the input fields above are
    /// kept.
    /// </summary>
    public bool Blocked = false; // if the move is blocked by some terrain
    public bool OnSurface = false; // if we're standing on terrain(normal y(attacking normal direction) is greater than slope)
    public bool CanStay = false; // if we can stay on this position(not good considering normal z)

    public void ResetCDInfo()
    {
        TPNormal = Vector3.zero;
        Blocked = false;
        OnSurface = false;
        CanStay = false;
    }
};

// move CD. 
public class ObjectMoveCD
{
    public Vector3 Pos = new Vector3();     // Moving object Position
    public Vector3 Dir = new Vector3();     // Moving Direction
    public float Velocity = 0.0f;           // Moving Speed
    public float TimeSec = 0.0f;            // Moving Time
    public bool TraceGnd = false;           // Trace Ground or not
    public Vector3 Normal = new Vector3();  // the normal of attached surface
};

public class EnvTraceInfo
{
    public Vector3 Start = new Vector3();
    public Vector3 Extent = new Vector3();
    public Vector3 Delta = new Vector3();
    public Vector3 TerStart = new Vector3();
    public UInt32 CheckFlag = 0;

    // results of the Trace Func
    public float Fraction = 0.0f;
    public Vector3 HitNormal = new Vector3();
    public bool StartSolid = false;
    public UInt32 ClsFlag = 0;       // make the val see TRACE_PURPOSE
    public UInt32 HitEnv = 0;
};

// Move trace info.
public class MoveTraceInfo
{
    public Vector3 Start = new Vector3();
    public Vector3 Extent = new Vector3();
    public Vector3 Velocity = new Vector3();
    public float TimeSec = 0.0f;
    public float Slope = 0.0f;

    // results of the Trace Func
    public Vector3 TPNormal = new Vector3();
    public Vector3 WishDir = new Vector3();
    public float WishSpd = 0.0f;
    public Vector3 AbsVelocity = new Vector3();
    public float MaxFallSpd = 0.0f;
    public float Accel = 0.0f;
    public Vector3 End = new Vector3();
    public float Gravity = 0.0f;
    public float StepHeight = 0.0f;
};

// Ground Trace Info
public class GroundTraceInfo
{
    public Vector3 Start = new Vector3();
    public Vector3 Extent = new Vector3();
    public float DeltaY = 0.0f;
    // results 
    public Vector3 End = new Vector3();
    public Vector3 HitNormal = new Vector3();  // hit surface normal
    public bool Support = false;   // if we're on terrain or other surface.
}
