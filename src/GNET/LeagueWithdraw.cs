/*
 * Leaves roleid's league under type code 2010. The message sends only roleid and uclient_sid and
 * names no league. marshal and unmarshal keep that two-field order.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Leaves the requester's league.
    /// </summary>
    public class LeagueWithdraw : Protocol
    {
        public const int PROTOCOL_TYPE = 2010;
        public long roleid;
        public uint uclient_sid;

        public LeagueWithdraw()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
        }

        public override object Clone()
        {
            // Both fields are value types, so assignment produces a full copy.
            LeagueWithdraw r = new LeagueWithdraw();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes over 64 return false.
            return size <= 64;
        }
    }
}
