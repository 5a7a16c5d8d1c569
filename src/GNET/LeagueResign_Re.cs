/*
 * Holds a uint retcode, a role id and a uclient_sid, serialized in that order; its layout matches
 * LeagueModifyCasteName_Re. The constructor zeroes the fields and Clone copies them.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueResign_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 919;
        public uint retcode;
        public long roleid;
        public uint uclient_sid;

        public LeagueResign_Re()
            : base(PROTOCOL_TYPE)
        {
            retcode = 0U;
            roleid = 0L;
            uclient_sid = 0U;
        }
	
        public override object Clone()
        {
            LeagueResign_Re r = new LeagueResign_Re();
            r.retcode = retcode;
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            // retcode leads, ahead of the two fields shared with LeagueResign; unmarshal reads it
            // first as well.
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(uclient_sid);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Negative sizes or sizes up to 128 give true; 129 gives false.
            return (size < 0 || !(size > 128));
        }
    }
}
