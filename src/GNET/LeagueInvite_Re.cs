/*
 * Puts a retcode in front of the role, uclient_sid and target player id of LeagueInvite and
 * serializes all four in that order. The constructor zeroes them and Clone copies each as a value.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueInvite_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 911;
        public uint retcode;
        public long roleid;
        public uint uclient_sid;
        public long target_player_id;

        public LeagueInvite_Re()
            : base(PROTOCOL_TYPE)
        {
            retcode = 0U;
            roleid = 0L;
            uclient_sid = 0U;
            target_player_id = 0L;
        }
	
        public override object Clone()
        {
            LeagueInvite_Re r = new LeagueInvite_Re();
            r.retcode = retcode;
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.target_player_id = target_player_id;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            // retcode must stay first in both marshal and unmarshal; the other three fields follow
            // in the same order as in LeagueInvite.
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(target_player_id);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref target_player_id);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // A negative size or one of at most 128 returns true; 200 returns false.
            return (size < 0 || !(size > 128));
        }
    }
}
