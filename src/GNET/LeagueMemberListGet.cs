/*
 * Requests page number page of the members of roleid's league with uclient_sid, under type code
 * 2020. The fields are written and read as roleid, uclient_sid, page. Any field added to one
 * method must be added at the same position in the other.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for a page of the league's members.
    /// </summary>
    public class LeagueMemberListGet : Protocol
    {
        public const int PROTOCOL_TYPE = 2020;
        public long roleid;
        public uint uclient_sid;
        /// <summary>
        /// page is unsigned and defaults to 0, so a negative page cannot be sent.
        /// </summary>
        public uint page;

        public LeagueMemberListGet()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            page = 0U;
        }

        public override object Clone()
        {
            LeagueMemberListGet r = new LeagueMemberListGet();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.page = page;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(page);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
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
