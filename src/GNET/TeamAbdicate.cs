/*
 * Request from roleid to hand the lead to target_roleid, with the two longs written and read in
 * that order. Swapping them on one side would swap requester and target without any error. Clone
 * copies both, and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Hands the team lead to a member.
    /// </summary>
    public class TeamAbdicate : Protocol
    {
        public const int PROTOCOL_TYPE = 2042;
        public long roleid;
        /// <summary>
        /// Nothing here checks that it differs from roleid or names a team member.
        /// </summary>
        public long target_roleid;

        public TeamAbdicate()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            target_roleid = 0L;
        }

        public override object Clone()
        {
            TeamAbdicate r = new TeamAbdicate();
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
