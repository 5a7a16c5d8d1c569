/*
 * Request holding two role ids: the requester and the role to remove. They are written as two
 * longs and read back in the same order. Clone copies both fields into a new instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Removes a role from the requester's black list.
    /// </summary>
    public class DelFromBlackList : Protocol
    {
        /// <summary>
        /// A fixed number passed to the base constructor, unlike the replies here that take theirs
        /// from UEngine.PtlTypes.
        /// </summary>
        public const int PROTOCOL_TYPE = 2004;
        public long roleid;
        public long dst_roleid;

        public DelFromBlackList()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            dst_roleid = 0L;
        }

        public override object Clone()
        {
            DelFromBlackList r = new DelFromBlackList();
            r.roleid = roleid;
            r.dst_roleid = dst_roleid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(dst_roleid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref dst_roleid);
            return os;
        }

        /// <summary>
        /// Returns false for any size above 64.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
