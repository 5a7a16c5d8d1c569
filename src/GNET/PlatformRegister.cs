/*
 * Carries a role's request to join platform matching as four fields, written to and read from an
 * OctetsStream in one fixed order, with a size cap checked through SizePolicy.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Registers on the team platform for an instance.
    /// </summary>
    public class PlatformRegister : Protocol
    {
        /// <summary>
        /// A fixed literal id rather than a PtlTypes member; ProtocolList logs an error if another
        /// protocol class claims the same number.
        /// </summary>
        public const int PROTOCOL_TYPE = 2043;
        public long roleid;
        public uint tid;
        public int platform_type;
        public int random_register;

        public PlatformRegister()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            tid = 0U;
            platform_type = 0;
            random_register = 0;
        }

        public override object Clone()
        {
            PlatformRegister r = new PlatformRegister();
            r.roleid = roleid;
            r.tid = tid;
            r.platform_type = platform_type;
            r.random_register = random_register;
            return r;
        }

        /// <summary>
        /// Writes roleid, tid, platform_type and then random_register, and unmarshal reads the same
        /// order, so reordering or retyping a field on one side alone misaligns every later field.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(tid);
            os.marshal(platform_type);
            os.marshal(random_register);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref tid);
            os.unmarshal(ref platform_type);
            os.unmarshal(ref random_register);
            return os;
        }

        /// <summary>
        /// A size of 64 passes and a size of 65 is refused.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
