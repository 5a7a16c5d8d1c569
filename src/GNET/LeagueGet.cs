/*
 * Carries only a role id and its uclient_sid, written and read in that order, with a plain value
 * copy in Clone.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueGet : Protocol
    {
        public const int PROTOCOL_TYPE = 948;
        public long roleid;
        public uint uclient_sid;

        public LeagueGet()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
        }
	
        public override object Clone()
        {
            LeagueGet r = new LeagueGet();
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
            // roleid is read before uclient_sid to match marshal.
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes of at most 128; 129 gives false.
            return (size < 0 || !(size > 128));
        }
    }
}
