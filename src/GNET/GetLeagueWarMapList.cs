/*
 * Request carrying only the requester's role id as a single long. Clone copies it into a fresh
 * instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the maps of the league war.
    /// </summary>
    public class GetLeagueWarMapList : Protocol
    {
        /// <summary>
        /// A fixed type number handed to the base constructor.
        /// </summary>
        public const int PROTOCOL_TYPE = 2021;
        public long roleid;

        public GetLeagueWarMapList()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            GetLeagueWarMapList r = new GetLeagueWarMapList();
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

        /// <summary>
        /// Returns false for any size above 64.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
