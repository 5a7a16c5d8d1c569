/*
 * Carries a role id, uclient_sid, a caste byte and a caste_name byte block, serialized in that
 * order. The caste_name Octets is created in the constructor and filled in place by unmarshal, and
 * Clone copies it through its own Clone call.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueModifyCasteName : Protocol
    {
        public const int PROTOCOL_TYPE = 926;
        public long roleid;
        public uint uclient_sid;
        public byte caste;
        public Octets caste_name;

        public LeagueModifyCasteName()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            caste = 0;
            caste_name = new Octets();
        }
	
        public override object Clone()
        {
            LeagueModifyCasteName r = new LeagueModifyCasteName();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.caste = caste;
            r.caste_name = (Octets)caste_name.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(caste);
            os.marshal(caste_name);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref caste);
            // caste_name is passed without ref, so the stream works on the instance the field
            // already holds.
            os.unmarshal(caste_name);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes up to 256, twice the 128 of
            // LeagueModifyCasteName_Re; 257 gives false.
            return (size < 0 || !(size > 256));
        }
    }
}
