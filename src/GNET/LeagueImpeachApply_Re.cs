/*
 * Holds a role id, three int fields (can_impeach, impeached, start_time), a retcode and a
 * uclient_sid, serialized in declaration order. Unlike every other reply type in these files,
 * retcode is not the first field but the fifth, so code that reads this layout cannot assume that
 * retcode comes first.
 */
using GNET.Common;

namespace GNET
{
    public class LeagueImpeachApply_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 1152;
        public long roleid;
        public int can_impeach;
        public int impeached;
        public int start_time;
        public uint retcode;
        public uint uclient_sid;

        public LeagueImpeachApply_Re()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            can_impeach = 0;
            impeached = 0;
            start_time = 0;
            retcode = 0U;
            uclient_sid = 0U;
        }
	
        public override object Clone()
        {
            LeagueImpeachApply_Re r = new LeagueImpeachApply_Re();
            r.roleid = roleid;
            r.can_impeach = can_impeach;
            r.impeached = impeached;
            r.start_time = start_time;
            r.retcode = retcode;
            r.uclient_sid = uclient_sid;
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(can_impeach);
            os.marshal(impeached);
            os.marshal(start_time);
            // retcode is written after start_time, and unmarshal reads it at the same position;
            // moving it in only one method would shift the last two fields.
            os.marshal(retcode);
            os.marshal(uclient_sid);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref can_impeach);
            os.unmarshal(ref impeached);
            os.unmarshal(ref start_time);
            os.unmarshal(ref retcode);
            os.unmarshal(ref uclient_sid);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Negative sizes and sizes up to 64 return true; 65 returns false.
            return (size < 0 || !(size > 64));
        }
    }
}
