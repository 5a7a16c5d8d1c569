/*
 * Carries only a role id and its uclient_sid, serialized in that order; the field set matches
 * LeagueGet and LeagueResign, but this class has a different PROTOCOL_TYPE and a lower size limit.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueRefuseAllApply : Protocol
    {
        public const int PROTOCOL_TYPE = 976;
        public long roleid;
        public uint uclient_sid;

        public LeagueRefuseAllApply()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
        }
	
        public override object Clone()
        {
            LeagueRefuseAllApply r = new LeagueRefuseAllApply();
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
            // Reads follow marshal: roleid, then uclient_sid.
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes of at most 64; 65 gives false.
            return (size < 0 || !(size > 64));
        }
    }
}
