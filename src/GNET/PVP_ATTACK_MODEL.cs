/*
 * Attack models as complements of PVP_MASK bits: justice is ~(1|4|8) = -14 and consortia ~(4|8) =
 * -13 as sbyte.
 */
using System;

namespace GNET
{
public class PVP_ATTACK_MODEL
{
        public static readonly SByte            PVPMODEL_JUSTICE = (SByte)~(PVP_MASK.PVPMASK_WHITE | PVP_MASK.PVPMASK_TEAM | PVP_MASK.PVPMASK_LEAGUE);
        public static readonly SByte            PVPMODEL_CONSORTIA = (SByte)~(PVP_MASK.PVPMASK_TEAM | PVP_MASK.PVPMASK_LEAGUE);
}
}
