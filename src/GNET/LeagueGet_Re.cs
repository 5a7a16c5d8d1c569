/*
 * Holds a retcode, role id and uclient_sid together with a whole LeagueInfo, serialized in that
 * order. Clone copies the nested LeagueInfo through its own Clone call, while the other fields are
 * plain values.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    public class LeagueGet_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 949;
        public uint retcode;
        public long roleid;
        public uint uclient_sid;
        public LeagueInfo league_info;

        public LeagueGet_Re()
            : base(PROTOCOL_TYPE)
        {
            retcode = 0U;
            roleid = 0L;
            uclient_sid = 0U;
            league_info = new LeagueInfo();
        }
	
        public override object Clone()
        {
            LeagueGet_Re r = new LeagueGet_Re();
            r.retcode = retcode;
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.league_info = (LeagueInfo)league_info.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(uclient_sid);
            // league_info is written last, after the value fields, and unmarshal reads it at the
            // same place, filling the instance created in the constructor.
            os.marshal(league_info);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref retcode);
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(league_info);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // The largest limit in these files; 1310720 equals 1280 × 1024, so 1310720 returns
            // true and 1310721 returns false.
            return (size < 0 || !(size > 1310720));
        }
    }
}
