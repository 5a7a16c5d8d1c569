/*
 * Repeats the role, uclient_sid, target and caste fields of LeagueCommission behind a leading
 * retcode, and serializes them in that order. The constructor zeroes all five, Clone copies them
 * as plain values, and marshal and unmarshal walk the same sequence.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueCommission_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 923;
        public uint retcode;
        public long roleid;
        public uint uclient_sid;
        public long target_player_id;
        public byte caste;

        public LeagueCommission_Re()
            : base(PROTOCOL_TYPE)
        {
            retcode = 0U;
            roleid = 0L;
            uclient_sid = 0U;
            target_player_id = 0L;
            caste = 0;
        }
	
        public override object Clone()
        {
            LeagueCommission_Re r = new LeagueCommission_Re();
            r.retcode = retcode;
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.target_player_id = target_player_id;
            r.caste = caste;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            // Writing retcode first puts it ahead of the fields shared with LeagueCommission;
            // unmarshal reads it first for the same reason.
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(target_player_id);
            os.marshal(caste);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref target_player_id);
            os.unmarshal(ref caste);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Negative sizes and sizes up to 128 return true; 129 returns false.
            return (size < 0 || !(size > 128));
        }
    }
}
