/*
 * Wraps a single league_name byte block as a message; Clone copies it through its own Clone call,
 * and unmarshal fills the instance made in the constructor.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueRename : Protocol
    {
        public const int PROTOCOL_TYPE = 970;
        public Octets league_name;

        public LeagueRename()
            : base(PROTOCOL_TYPE)
        {
            league_name = new Octets();
        }
	
        public override object Clone()
        {
            LeagueRename r = new LeagueRename();
            r.league_name = (Octets)league_name.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(league_name);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // league_name is passed without ref, so the stream works on the existing Octets
            // instance.
            os.unmarshal(league_name);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // True for negative sizes or sizes up to 256; 257 gives false.
            return (size < 0 || !(size > 256));
        }
    }
}
