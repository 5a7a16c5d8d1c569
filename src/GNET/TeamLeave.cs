/*
 * Request carrying only the leaving role's id, one long that marshal writes and unmarshal reads.
 * Clone copies it, and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Leaves the requester's team.
    /// </summary>
    public class TeamLeave : Protocol
    {
        public const int PROTOCOL_TYPE = 2039;
        public long roleid;

        public TeamLeave()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            TeamLeave r = new TeamLeave();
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
