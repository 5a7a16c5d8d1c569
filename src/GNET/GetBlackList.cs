/*
 * Request holding only the requester's role id. marshal and unmarshal each move that one long, and
 * Clone copies it into a fresh instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the requester's black list.
    /// </summary>
    public class GetBlackList : Protocol
    {
        /// <summary>
        /// A fixed type number passed to the base constructor.
        /// </summary>
        public const int PROTOCOL_TYPE = 2013;
        public long roleid;

        public GetBlackList()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            GetBlackList r = new GetBlackList();
            r.roleid = roleid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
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
