/*
 * Request from roleid to invite target_roleid, with the two longs written and read in that order.
 * Swapping them on one side would swap inviter and invitee without any error. Clone copies both,
 * and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Invites a role into the requester's team.
    /// </summary>
    public class TeamInvite : Protocol
    {
        public const int PROTOCOL_TYPE = 2038;
        public long roleid;
        /// <summary>
        /// Nothing here checks that it differs from roleid or that the role exists.
        /// </summary>
        public long target_roleid;

        public TeamInvite()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            target_roleid = 0L;
        }

        public override object Clone()
        {
            TeamInvite r = new TeamInvite();
            r.roleid = roleid;
            r.target_roleid = target_roleid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(target_roleid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref target_roleid);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
