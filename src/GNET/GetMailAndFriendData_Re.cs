/*
 * Reply with the requester's role id, then a vector of Mail, then a vector of FriendInfo. marshal
 * and unmarshal keep this order, so swapping the two vectors in only one method would decode mails
 * as friends. Both vectors are built in the constructor because unmarshal fills them in place.
 * Clone clones each vector rather than sharing it.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The requester's mails, each with its text and attachment, and its friends, that
    /// GetMailAndFriendData asked for; the mail man and the friend man hold them.
    /// </summary>
    public class GetMailAndFriendData_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2051;
        /// <summary>
        /// Written first, ahead of both lists.
        /// </summary>
        public long roleid;
        public RpcDataVector<Mail> mails;
        public RpcDataVector<FriendInfo> friends;

        public GetMailAndFriendData_Re()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            mails = new RpcDataVector<Mail>();
            friends = new RpcDataVector<FriendInfo>();
        }

        public override object Clone()
        {
            GetMailAndFriendData_Re r = new GetMailAndFriendData_Re();
            r.roleid = roleid;
            r.mails = (RpcDataVector<Mail>)mails.Clone();
            r.friends = (RpcDataVector<FriendInfo>)friends.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(mails);
            os.marshal(friends);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(mails);
            os.unmarshal(friends);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Accepts up to 65536 because two variable-length lists share one packet; any larger
            // size makes this return false.
            return size <= 65536;
        }
    }
}
