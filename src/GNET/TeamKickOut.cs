/*
 * Request from roleid to remove target_roleid, with the two longs written and read in that order.
 * Swapping them on one side would swap requester and removed member without any error. Clone
 * copies both, and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Removes a member from the requester's team.
    /// </summary>
    public class TeamKickOut : Protocol
    {
        public const int PROTOCOL_TYPE = 2041;
        public long roleid;
        /// <summary>
        /// Nothing here checks that it differs from roleid or is in the team.
        /// </summary>
        public long target_roleid;

        public TeamKickOut()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            target_roleid = 0L;
        }

        public override object Clone()
        {
            TeamKickOut r = new TeamKickOut();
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
