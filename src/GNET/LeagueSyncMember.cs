/*
 * Carries a role id, uclient_sid and a nested LeagueMemberChangeInfo, serialized in that order.
 * Clone copies the nested object through its own Clone call, and because unmarshal gets that
 * object without ref, it fills the instance created in the constructor.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    public class LeagueSyncMember : Protocol
    {
        public const int PROTOCOL_TYPE = 956;
        public long roleid;
        public uint uclient_sid;
        public LeagueMemberChangeInfo member_change_info;

        public LeagueSyncMember()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            member_change_info = new LeagueMemberChangeInfo();
        }
	
        public override object Clone()
        {
            LeagueSyncMember r = new LeagueSyncMember();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.member_change_info = (LeagueMemberChangeInfo)member_change_info.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            // The nested change info is written last and must be read last too, after the two
            // value fields.
            os.marshal(member_change_info);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(member_change_info);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes up to 256, half the 512 of LeagueAddMember; 257
            // gives false.
            return (size < 0 || !(size > 256));
        }
    }
}
