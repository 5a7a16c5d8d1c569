/*
 * Names a role with its uclient_sid and a target player id, and serializes the three fields in
 * declaration order. Clone is a plain copy because every field is a value type.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueDemise : Protocol
    {
        public const int PROTOCOL_TYPE = 920;
        public long roleid;
        public uint uclient_sid;
        public long target_player_id;

        public LeagueDemise()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            target_player_id = 0L;
        }
	
        public override object Clone()
        {
            LeagueDemise r = new LeagueDemise();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.target_player_id = target_player_id;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(target_player_id);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // The read order matches marshal: roleid, then uclient_sid, then target_player_id.
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref target_player_id);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes of at most 128; for example 64 returns true and 130
            // returns false.
            return (size < 0 || !(size > 128));
        }
    }
}
