/*
 * Single-bit PK permission masks in the low four bits; PVPMASK_ALL 0x0f equals
 * white|red|team|league = 1+2+4+8, and NONE sets no bits.
 */
using System;

namespace GNET
{
public class PVP_MASK
{
        public static readonly SByte            PVPMASK_NONE = 0;
        public static readonly SByte            PVPMASK_WHITE = 1;      // 只能PK"白名"
        public static readonly SByte            PVPMASK_RED = 2;        // 只能PK"红名"
        public static readonly SByte            PVPMASK_TEAM = 4;       // 只能PK同组
        public static readonly SByte            PVPMASK_LEAGUE = 8;     // 只能PK同盟
        public static readonly SByte            PVPMASK_ALL = 0x0f;     // 能PK全部玩家
}
}
