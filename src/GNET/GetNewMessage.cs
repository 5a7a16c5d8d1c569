/*
 * Request with the requester's role id followed by the other role's id, both as longs. marshal and
 * unmarshal use this order, so swapping them in only one method would make the receiver read the
 * ids reversed. Clone copies both fields.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the unread private messages from one role.
    /// </summary>
    public class GetNewMessage : Protocol
    {
        public const int PROTOCOL_TYPE = 2025;
        public long roleid;
        /// <summary>
        /// Names the sender whose unread messages are wanted.
        /// </summary>
        public long opposite_roleid;

        public GetNewMessage()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            opposite_roleid = 0L;
        }

        public override object Clone()
        {
            GetNewMessage r = new GetNewMessage();
            r.roleid = roleid;
            r.opposite_roleid = opposite_roleid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(opposite_roleid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref opposite_roleid);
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
