/*
 * Carries the same role, uclient_sid, applicant id and bAgree fields as LeagueAuditApply, with a
 * retcode in front, and serializes all five in that order. The constructor zeroes them and Clone
 * copies each as a plain value.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueAuditApply_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 915;
        public uint retcode;
        public long roleid;
        public uint uclient_sid;
        public long apply_player_id;
        public byte bAgree;

        public LeagueAuditApply_Re()
            : base(PROTOCOL_TYPE)
        {
            retcode = 0U;
            roleid = 0L;
            uclient_sid = 0U;
            apply_player_id = 0L;
            bAgree = 0;
        }
	
        public override object Clone()
        {
            LeagueAuditApply_Re r = new LeagueAuditApply_Re();
            r.retcode = retcode;
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.apply_player_id = apply_player_id;
            r.bAgree = bAgree;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            // retcode leads the layout, so it is read before any other field; moving it would
            // shift every later field.
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(apply_player_id);
            os.marshal(bAgree);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Reads mirror the writes in marshal one for one; a new field has to be added at the
            // same position in both methods.
            os.unmarshal(ref retcode);
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref apply_player_id);
            os.unmarshal(ref bAgree);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Same bound as the request: true below zero or at most 128, so 100 returns true and
            // 200 returns false.
            return (size < 0 || !(size > 128));
        }
    }
}
