/*
 * Full snapshot of a team, written and read as roleid, team_id, leader_id, team_type and then the
 * member list. unmarshal fills the members vector the constructor created. Clone clones that
 * vector, so the copy's list is separate from the source's. The size limit is 4096 because the
 * list makes the length vary.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// A team as it stands now (its leader, kind and members), sent to each member whenever it
    /// changes; a role no longer among the members has left it.
    /// </summary>
    public class TeamNotify : Protocol
    {
        public const int PROTOCOL_TYPE = 2731;
        public long roleid;
        public long team_id;
        /// <summary>
        /// A separate field; nothing here ties it to an entry in members.
        /// </summary>
        public long leader_id;
        public int team_type;
        /// <summary>
        /// Each element is laid out as TeamMember marshals it, so a change to TeamMember changes
        /// this message too.
        /// </summary>
        public RpcDataVector<TeamMember> members;

        public TeamNotify()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            team_id = 0L;
            leader_id = 0L;
            team_type = 0;
            members = new RpcDataVector<TeamMember>();
        }

        public override object Clone()
        {
            TeamNotify r = new TeamNotify();
            r.roleid = roleid;
            r.team_id = team_id;
            r.leader_id = leader_id;
            r.team_type = team_type;
            r.members = (RpcDataVector<TeamMember>)members.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(team_id);
            os.marshal(leader_id);
            os.marshal(team_type);
            os.marshal(members);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref team_id);
            os.unmarshal(ref leader_id);
            os.unmarshal(ref team_type);
            os.unmarshal(members);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 4096;
        }
    }
}
