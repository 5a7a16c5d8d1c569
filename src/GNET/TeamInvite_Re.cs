using GNET.Common;

namespace GNET
{
    /// <summary>
    /// The answer to a team invite: the invited role's to the server (retcode 0 agrees,
    /// ERROR_TEAM_REFUSED refuses), or the server's to the inviter when the invite fails (TEAMERRO).
    /// </summary>
    public class TeamInvite_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2730;
        public long roleid;
        public long target_roleid;
        public int retcode;

        public TeamInvite_Re()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            target_roleid = 0L;
            retcode = 0;
        }

        public override object Clone()
        {
            TeamInvite_Re r = new TeamInvite_Re();
            r.roleid = roleid;
            r.target_roleid = target_roleid;
            r.retcode = retcode;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(target_roleid);
            os.marshal(retcode);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref target_roleid);
            os.unmarshal(ref retcode);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
