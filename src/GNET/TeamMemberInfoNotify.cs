/*
 * Notice carrying the receiver's role id and a list of TeamMemberInfo records, written and read as
 * roleid then the list. RpcDataVector encodes the list, with each element laid out as
 * TeamMemberInfo marshals it. Clone clones the list rather than sharing it. Its limit of 4096 is
 * above the 64 of the fixed-size requests, since the list lets the length vary.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The current state (level, hp, position ...) of the members of the receiver's team.
    /// </summary>
    public class TeamMemberInfoNotify : Protocol
    {
        public const int PROTOCOL_TYPE = 2048;
        public long roleid;
        public RpcDataVector<TeamMemberInfo> infos;

        public TeamMemberInfoNotify()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            infos = new RpcDataVector<TeamMemberInfo>();
        }

        public override object Clone()
        {
            TeamMemberInfoNotify r = new TeamMemberInfoNotify();
            r.roleid = roleid;
            r.infos = (RpcDataVector<TeamMemberInfo>)infos.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(infos);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            // Fills the vector the constructor created rather than replacing it.
            os.unmarshal(infos);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 4096;
        }
    }
}
