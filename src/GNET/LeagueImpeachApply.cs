/*
 * Carries a role id and an int option, written and read in that order; unlike most messages here
 * it has no uclient_sid.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueImpeachApply : Protocol
    {
        public const int PROTOCOL_TYPE = 1151;
        public long roleid;
        public int option;

        public LeagueImpeachApply()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            option = 0;
        }
	
        public override object Clone()
        {
            LeagueImpeachApply r = new LeagueImpeachApply();
            r.roleid = roleid;
            r.option = option;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(option);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            // option is read second, after roleid, matching marshal.
            os.unmarshal(ref option);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes of at most 64, a tighter bound than the 128 of most
            // request messages here; 65 gives false.
            return (size < 0 || !(size > 64));
        }
    }
}
