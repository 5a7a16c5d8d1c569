/*
 * Cancels a platform registration for roleid, identified by tid and platform_type, under type code
 * 2044. marshal and unmarshal both follow the order roleid, tid, platform_type. All three fields
 * are value types, so Clone copies them by assignment.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Cancels a team platform registration.
    /// </summary>
    public class PlatformCancel : Protocol
    {
        public const int PROTOCOL_TYPE = 2044;
        public long roleid;
        public uint tid;
        public int platform_type;

        public PlatformCancel()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            tid = 0U;
            platform_type = 0;
        }

        public override object Clone()
        {
            PlatformCancel r = new PlatformCancel();
            r.roleid = roleid;
            r.tid = tid;
            r.platform_type = platform_type;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(tid);
            os.marshal(platform_type);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref tid);
            os.unmarshal(ref platform_type);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes above 64 return false. The message has no variable-length field.
            return size <= 64;
        }
    }
}
