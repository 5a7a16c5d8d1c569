/*
 * Request with the requester's role id and an int activity type. They are written as a long and
 * then an int, and read in that order. Clone copies both fields into a new instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the state of a league activity.
    /// </summary>
    public class GetLeagueActivity : Protocol
    {
        public const int PROTOCOL_TYPE = 2016;
        public long roleid;
        /// <summary>
        /// Stays 0 until set. Which numbers are valid activity types is not decided in this class.
        /// </summary>
        public int activity_type;

        public GetLeagueActivity()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            activity_type = 0;
        }

        public override object Clone()
        {
            GetLeagueActivity r = new GetLeagueActivity();
            r.roleid = roleid;
            r.activity_type = activity_type;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(activity_type);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref activity_type);
            return os;
        }

        /// <summary>
        /// Returns false for any size above 64.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
