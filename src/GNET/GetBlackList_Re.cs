/*
 * Reply holding the requester's role id and a vector of BlackInfo entries. marshal writes the id
 * first and then the list. unmarshal reads them the same way into the list built by the
 * constructor. Clone clones the list rather than sharing it.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The requester's black list that GetBlackList asked for.
    /// </summary>
    public class GetBlackList_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2741;
        public long roleid;
        public RpcDataVector<BlackInfo> blacklist;

        public GetBlackList_Re()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            // Must exist before unmarshal runs, because unmarshal fills this object in place
            // instead of replacing it.
            blacklist = new RpcDataVector<BlackInfo>();
        }

        public override object Clone()
        {
            GetBlackList_Re r = new GetBlackList_Re();
            r.roleid = roleid;
            r.blacklist = (RpcDataVector<BlackInfo>)blacklist.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(blacklist);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(blacklist);
            return os;
        }

        /// <summary>
        /// Allows up to 16384, far above the 64 of the request, leaving room for a list of any
        /// length up to that limit.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 16384;
        }
    }
}
