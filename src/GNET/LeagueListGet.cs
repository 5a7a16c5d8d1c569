/*
 * Requests one page of the league list for roleid under type code 2022. Only roleid and page
 * travel, with no uclient_sid, in that order in both marshal and unmarshal.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for a page of the league list.
    /// </summary>
    public class LeagueListGet : Protocol
    {
        public const int PROTOCOL_TYPE = 2022;
        public long roleid;
        /// <summary>
        /// page is a uint, so negative pages cannot be expressed; it defaults to 0.
        /// </summary>
        public uint page;

        public LeagueListGet()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            page = 0U;
        }

        public override object Clone()
        {
            LeagueListGet r = new LeagueListGet();
            r.roleid = roleid;
            r.page = page;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(page);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref page);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes above 64 return false.
            return size <= 64;
        }
    }
}
