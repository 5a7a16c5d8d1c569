/*
 * Notice of one team member's line, carried as roleid then line_id. Both fields are values, so
 * Clone is a plain copy, and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// A member of the receiver's team came on line, went off line (line 0) or changed line.
    /// </summary>
    public class TeamMemberLineNotify : Protocol
    {
        public const int PROTOCOL_TYPE = 2732;
        public long roleid;
        public int line_id;

        public TeamMemberLineNotify()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            line_id = 0;
        }

        public override object Clone()
        {
            TeamMemberLineNotify r = new TeamMemberLineNotify();
            r.roleid = roleid;
            r.line_id = line_id;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(line_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref line_id);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // True up to and including 64, so 65 is refused.
            return size <= 64;
        }
    }
}
