/*
 * Carries a league id, a signed category byte and a reputation byte block, serialized in that
 * order. The reputation Octets is created in the constructor, filled in place by unmarshal and
 * copied by its own Clone call.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueReputationNotify : Protocol
    {
        public const int PROTOCOL_TYPE = 966;
        public long leagueid;
        /// <summary>
        /// Declared as sbyte, so category ranges from -128 to 127.
        /// </summary>
        public sbyte category;
        public Octets reputation;

        public LeagueReputationNotify()
            : base(PROTOCOL_TYPE)
        {
            leagueid = 0L;
            category = 0;
            reputation = new Octets();
        }
	
        public override object Clone()
        {
            LeagueReputationNotify r = new LeagueReputationNotify();
            r.leagueid = leagueid;
            r.category = category;
            r.reputation = (Octets)reputation.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(leagueid);
            os.marshal(category);
            os.marshal(reputation);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref leagueid);
            os.unmarshal(ref category);
            os.unmarshal(reputation);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes up to 8192; 8193 gives false.
            return (size < 0 || !(size > 8192));
        }
    }
}
