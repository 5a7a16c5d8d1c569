/*
 * Carries a role id, its uclient_sid and a vector of LeagueRightsInfo entries, written and read in
 * that order. Clone copies the vector through its own Clone call rather than sharing the
 * reference, and unmarshal fills the vector created in the constructor.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    public class LeagueModifyRights : Protocol
    {
        public const int PROTOCOL_TYPE = 924;
        public long roleid;
        public uint uclient_sid;
        public RpcDataVector<LeagueRightsInfo> rights;

        public LeagueModifyRights()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            rights = new RpcDataVector<LeagueRightsInfo>();
        }
	
        public override object Clone()
        {
            LeagueModifyRights r = new LeagueModifyRights();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.rights = (RpcDataVector<LeagueRightsInfo>)rights.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            // The rights vector is written after the two value fields and read back at the same
            // position.
            os.marshal(rights);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(rights);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes up to 128, the same bound as the messages here that
            // carry only single values; 129 gives false.
            return (size < 0 || !(size > 128));
        }
    }
}
