/*
 * Request carrying only the requester's role id. marshal writes that long, unmarshal reads it
 * back, and Clone copies it into a fresh instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the requester's mail and friend lists.
    /// </summary>
    public class GetMailAndFriendData : Protocol
    {
        /// <summary>
        /// A fixed type number handed to the base constructor.
        /// </summary>
        public const int PROTOCOL_TYPE = 2024;
        public long roleid;

        public GetMailAndFriendData()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            GetMailAndFriendData r = new GetMailAndFriendData();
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
