/*
 * Packs a role id, a uclient_sid and a nested LeagueMemberInfo into one message that marshals and
 * unmarshals in that order. Clone copies the nested info through its own Clone call, and
 * SizePolicy caps the size at 512.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    public class LeagueAddMember : Protocol
    {
        public const int PROTOCOL_TYPE = 955;
        public long roleid;
        public uint uclient_sid;
        public LeagueMemberInfo member_info;

        public LeagueAddMember()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            member_info = new LeagueMemberInfo();
        }
	
        public override object Clone()
        {
            LeagueAddMember r = new LeagueAddMember();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.member_info = (LeagueMemberInfo)member_info.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            // The nested member info is written last, so unmarshal must also read it after roleid
            // and uclient_sid.
            os.marshal(member_info);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            // member_info is passed without ref, so this call fills the instance created in the
            // constructor rather than replacing it.
            os.unmarshal(member_info);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Any negative size returns true, as does 512; 513 returns false.
            return (size < 0 || !(size > 512));
        }
    }
}
