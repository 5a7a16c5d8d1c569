/*
 * Integer codes used by trace calls: the purpose of a trace, the kind of surface that was hit, and
 * flags choosing which object kinds to check.
 */
using System;

public class TRACE_PURPOSE
{
    public const UInt32 PURPOSE_PICK    = 0;
    public const UInt32 PURPOSE_MOVE    = 1;
    public const UInt32 ONLY_TERRAIN = 2;
    public const UInt32 HOME_FURNITURE = 3;
};

public class HIT_ENVTYPE
{
    public const UInt32 HIT_NULL    = 0;
    public const UInt32 HIT_HMAP    = 1;
    public const UInt32 HIT_BRUSH   = 2;
};

public class CKTRACE
{
    public const UInt32 CKTRACE_TERRAIN    = 1;
    public const UInt32 CKTRACE_SCENEOBJ   = 2;
    /// <summary>
    /// 3 equals CKTRACE_TERRAIN | CKTRACE_SCENEOBJ (1 | 2), so these flags combine as bits.
    /// </summary>
    public const UInt32 CKTRACE_SCENE      = 3;
    public const UInt32 CKTRACE_NPC        = 4;
    public const UInt32 CKTRACE_PLAYER     = 8;
    public const UInt32 CKTRACE_CHARACTEROBJECT = 0x0010;
};
