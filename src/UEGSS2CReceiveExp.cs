/*
 * Decodes a server experience-gain message, adding a ground-level position when the reason is a
 * monster kill.
 */
using UnityEngine;
using GNET.Common;

public class UEGSS2CReceiveExp : UEGSCmd
{
    public class ReasonType
    {
        public const int KILL_MONSTER = 2;
        public const int TASK = 4;
        public const int COMPENSATE_EXP = 24;
    }
    public enum ExpType
    {
        NORMAL_EXP = 0,
        STORE_EXP = 1,
        TRANSFROM_STORE_EXP = 2,
    }
    public int exp;
    public byte expType;
    public int reason;
    public int param;
    public Vector3 pos;
    public UEGSS2CReceiveExp() : base(31)
    {
    }
    public override void UnMarshal(OctetsStreamLE os)
    {
        // Base header comes first, and the field order below must match the sender.
        base.UnMarshal(os);
        exp = os.unmarshal_int();
        expType = os.unmarshal_byte();
        // Reason arrives as one byte.
        reason = os.unmarshal_byte();
        param = os.unmarshal_int();
        // Only then do x and z follow, in that order.
        if (reason == ReasonType.KILL_MONSTER)
        {
            pos.x = os.unmarshal_float();
            pos.z = os.unmarshal_float();
            // Height isn't sent; it comes from the current world's ground at this x and z, plus
            // 2.0.
            pos.y = UEGlobal.GetCurWorld().GetGroundHeight(pos) + 2.0f;
        }
    }
}
