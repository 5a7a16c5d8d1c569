/*
 * Serializes the pay-activity-award request: the constructor fixes the command id, and Marshal
 * appends tid then cond to the base stream.
 */
using UnityEngine;
using UEGCMD;
using GNET.Common;
 
namespace UEGCMD
{
    public class UEGSC2SPayActivityAward : UEGSCmd
    {
        public uint tid;
        public int cond;
 
        public UEGSC2SPayActivityAward()
            : base(UEGCmdDef.C2SPayActivityAward)
        {
        }
 
        public override OctetsStreamLE Marshal()
        {
            OctetsStreamLE os = base.Marshal();
 
            // Write order sets the wire layout, so swapping these lines changes the bytes sent.
            os.marshal(tid);
            os.marshal(cond);
 
            return os;
        }
    }
}
