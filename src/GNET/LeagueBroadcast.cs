/*
 * Wraps a single LeagueMessageInfo as a message; marshal and unmarshal hand the whole object to
 * the stream, and Clone copies it through its own Clone call.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    public class LeagueBroadcast : Protocol
    {
        public const int PROTOCOL_TYPE = 932;
        public LeagueMessageInfo msginfo;

        public LeagueBroadcast()
            : base(PROTOCOL_TYPE)
        {
            msginfo = new LeagueMessageInfo();
        }
	
        public override object Clone()
        {
            LeagueBroadcast r = new LeagueBroadcast();
            r.msginfo = (LeagueMessageInfo)msginfo.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(msginfo);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            // msginfo is passed without ref, so the stream fills the instance made in the
            // constructor.
            os.unmarshal(msginfo);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // The limit of 10240 is far above the 128 of the small command messages here; 10240
            // returns true and 10241 returns false.
            return (size < 0 || !(size > 10240));
        }
    }
}
