/*
 * Holds bit masks for spread awards, one for the leader level award and one per VIP level from 1
 * to 20.
 */
using UnityEngine;

public class UESpreadDef
{
    //位标记
    public enum SPREAD_AWARD_MASK
    {
        /// <summary>
        /// The level-award bit is 0x10; each VIP bit doubles the previous one, from 0x20 for VIP1
        /// up to 0x1000000 for VIP20.
        /// </summary>
        MASK_SPREAD_LEADER_LEVEL_AWARD = 0x10,
       
        MASK_SPREAD_LEADER_VIP1 = 0x20,
        MASK_SPREAD_LEADER_VIP2 = 0x40,
        MASK_SPREAD_LEADER_VIP3 = 0x80,
        MASK_SPREAD_LEADER_VIP4 = 0x100,
        MASK_SPREAD_LEADER_VIP5 = 0x200,
        MASK_SPREAD_LEADER_VIP6 = 0x400,
        MASK_SPREAD_LEADER_VIP7 = 0x800,
        MASK_SPREAD_LEADER_VIP8 = 0x1000,
        MASK_SPREAD_LEADER_VIP9 = 0x2000,
        MASK_SPREAD_LEADER_VIP10 = 0x4000,
        MASK_SPREAD_LEADER_VIP11 = 0x8000,
        MASK_SPREAD_LEADER_VIP12 = 0x10000,
        MASK_SPREAD_LEADER_VIP13 = 0x20000,
        MASK_SPREAD_LEADER_VIP14 = 0x40000,
        MASK_SPREAD_LEADER_VIP15 = 0x80000,
        MASK_SPREAD_LEADER_VIP16 = 0x100000,
        MASK_SPREAD_LEADER_VIP17 = 0x200000,
        MASK_SPREAD_LEADER_VIP18 = 0x400000,
        MASK_SPREAD_LEADER_VIP19 = 0x800000,
		MASK_SPREAD_LEADER_VIP20 = 0x1000000,
    };
    /// <summary>
    /// Lists the VIP masks in order without the level-award bit, so index i holds VIP level i+1;
    /// for example, index 0 is 0x20 and index 19 is 0x1000000.
    /// </summary>
    public static int[] SPREAD_AWARD_MASK_ARRAY = new int[]
    {
        0x20, 0x40, 0x80,0x100,
        0x200, 0x400, 0x800,0x1000,
        0x2000, 0x4000, 0x8000,0x10000,
        0x20000, 0x40000, 0x80000,0x100000,
        0x200000, 0x400000, 0x800000,0x1000000
    };
}
