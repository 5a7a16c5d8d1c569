/*
 * Carries a role id with its uclient_sid, a target player id and a caste byte, written and read in
 * that fixed order. All fields are value types, so Clone copies them directly and the constructor
 * only zeroes them.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueCommission : Protocol
    {
        public const int PROTOCOL_TYPE = 922;
        public long roleid;
        public uint uclient_sid;
        public long target_player_id;
        public byte caste;

        public LeagueCommission()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            target_player_id = 0L;
            caste = 0;
        }
	
        public override object Clone()
        {
            LeagueCommission r = new LeagueCommission();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.target_player_id = target_player_id;
            r.caste = caste;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(target_player_id);
            // caste is a byte, so its values run from 0 to 255; it is written last and read last.
            os.marshal(caste);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref target_player_id);
            os.unmarshal(ref caste);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Returns true for negative sizes and for any size up to 128: 128 returns true, 129
            // does not.
            return (size < 0 || !(size > 128));
        }
    }
}
