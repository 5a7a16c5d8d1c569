/*
 * Cancels a pending dismissal of roleid's league under type code 2009. The message carries only
 * roleid and uclient_sid, in that order in both marshal and unmarshal.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Cancels a pending league dismissal.
    /// </summary>
    public class LeagueRecover : Protocol
    {
        public const int PROTOCOL_TYPE = 2009;
        public long roleid;
        public uint uclient_sid;

        public LeagueRecover()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
        }

        public override object Clone()
        {
            // Both fields are value types, so plain assignment copies them completely.
            LeagueRecover r = new LeagueRecover();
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
            // Only sizes of 64 or less pass.
            return size <= 64;
        }
    }
}
