/*
 * Request naming a role, an activity type, a line and an instance. The fields are sent in
 * declaration order as a long followed by three ints. All fields are values, so Clone is a plain
 * copy, and SizePolicy accepts sizes up to 64.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Chooses the line and instance of a league activity.
    /// </summary>
    public class SetLeagueActivity : Protocol
    {
        public const int PROTOCOL_TYPE = 2037;
        public long roleid;
        /// <summary>
        /// activity_type, line_id and inst_id are sent exactly as set, and no range is checked
        /// here.
        /// </summary>
        public int activity_type;
        public int line_id;
        public int inst_id;

        public SetLeagueActivity()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            activity_type = 0;
            line_id = 0;
            inst_id = 0;
        }

        public override object Clone()
        {
            SetLeagueActivity r = new SetLeagueActivity();
            r.roleid = roleid;
            r.activity_type = activity_type;
            r.line_id = line_id;
            r.inst_id = inst_id;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // marshal and unmarshal must keep this same four-field order; swapping line_id and
            // inst_id on one side alone would exchange them silently, since both are ints.
            os.marshal(roleid);
            os.marshal(activity_type);
            os.marshal(line_id);
            os.marshal(inst_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref activity_type);
            os.unmarshal(ref line_id);
            os.unmarshal(ref inst_id);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
