/*
 * Reply carrying a return code plus the requester's id and the removed role's id. marshal writes
 * retcode, roleid and dst_roleid, and unmarshal reads them in the same order. Adding a field to
 * only one of the two methods would shift every later value. Clone copies all three fields.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Reply to DelFromBlackList: the role taken off the requester's black list.
    /// </summary>
    public class DelFromBlackList_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2742;
        /// <summary>
        /// Written first, so a reader gets the result before either id.
        /// </summary>
        public int retcode;
        public long roleid;
        public long dst_roleid;

        public DelFromBlackList_Re()
            : base(PROTOCOL_TYPE)
        {
            retcode = 0;
            roleid = 0L;
            dst_roleid = 0L;
        }

        public override object Clone()
        {
            DelFromBlackList_Re r = new DelFromBlackList_Re();
            r.retcode = retcode;
            r.roleid = roleid;
            r.dst_roleid = dst_roleid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(dst_roleid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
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
