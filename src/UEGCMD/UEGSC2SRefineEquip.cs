/*
 * Serializes an equipment refine request: the constructor fixes the command id, and Marshal
 * appends four fields to the stream from the base Marshal.
 */
using UnityEngine;
using UEGCMD;
using GNET.Common;
 
namespace UEGCMD
{
    public class UEGSC2SRefineEquip : UEGSCmd
    {
        public sbyte packType;
        public ushort index;   // 背包位置
        public byte refineIndex; //要强化的位置
        public byte flag;

        public UEGSC2SRefineEquip()
            : base(UEGCmdDef.C2SRefineEquip)
        {
        }
 
        public override OctetsStreamLE Marshal()
        {
            OctetsStreamLE os = base.Marshal();
 
            // Order and widths (sbyte, ushort, byte, byte) define the wire layout; reordering or
            // retyping fields changes the bytes sent.
            os.marshal(packType);
            os.marshal(index);
			os.marshal(refineIndex);
			os.marshal(flag);

            return os;
        }
    }
}
