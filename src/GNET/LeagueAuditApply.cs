/*
 * Holds a request naming a role, its uclient_sid, the id of an applying player and a bAgree byte,
 * serialized field by field in declaration order. Every field is a value type, so Clone is a plain
 * field copy, and marshal and unmarshal mirror each other line for line.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueAuditApply : Protocol
    {
        public const int PROTOCOL_TYPE = 914;
        public long roleid;
        public uint uclient_sid;
        public long apply_player_id;
        public byte bAgree;

        public LeagueAuditApply()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            apply_player_id = 0L;
            bAgree = 0;
        }
	
        public override object Clone()
        {
            LeagueAuditApply r = new LeagueAuditApply();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.apply_player_id = apply_player_id;
            r.bAgree = bAgree;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(apply_player_id);
            os.marshal(bAgree);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Each value field is passed by ref so the stream can write the decoded value straight
            // back into it; the read order must match marshal.
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref apply_player_id);
            os.unmarshal(ref bAgree);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Negative sizes and sizes up to 128 give true; 129 gives false.
            return (size < 0 || !(size > 128));
        }
    }
}
