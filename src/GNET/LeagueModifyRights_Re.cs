/*
 * Holds a retcode, role id, uclient_sid and a vector of LeagueRightsInfo entries, serialized in
 * that order. Apart from the leading retcode its layout matches LeagueModifyRights, and Clone
 * likewise copies the vector through its own Clone call.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    public class LeagueModifyRights_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 925;
        public uint retcode;
        public long roleid;
        public uint uclient_sid;
        public RpcDataVector<LeagueRightsInfo> rights;

        public LeagueModifyRights_Re()
            : base(PROTOCOL_TYPE)
        {
            retcode = 0U;
            roleid = 0L;
            uclient_sid = 0U;
            rights = new RpcDataVector<LeagueRightsInfo>();
        }
	
        public override object Clone()
        {
            LeagueModifyRights_Re r = new LeagueModifyRights_Re();
            r.retcode = retcode;
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            // The vector goes through its own Clone call instead of the reference being assigned.
            r.rights = (RpcDataVector<LeagueRightsInfo>)rights.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(rights);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            // rights is passed without ref, so unmarshal fills the vector the constructor created.
            os.unmarshal(rights);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Negative sizes and sizes up to 128 give true; 129 gives false.
            return (size < 0 || !(size > 128));
        }
    }
}
