/*
 * Request carrying only the requester's role id, one long that marshal writes and unmarshal reads.
 * Clone copies it, and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Dismisses the requester's team.
    /// </summary>
    public class TeamDismiss : Protocol
    {
        public const int PROTOCOL_TYPE = 2040;
        public long roleid;

        public TeamDismiss()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            TeamDismiss r = new TeamDismiss();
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

        internal override bool SizePolicy(int size)
        {
            // True up to and including 64, so 65 is refused.
            return size <= 64;
        }
    }
}
