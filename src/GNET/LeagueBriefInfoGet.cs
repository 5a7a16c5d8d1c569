/*
 * Requests the brief info of league league_id for roleid under type code 2019. The two longs are
 * marshalled and unmarshalled in the order roleid then league_id. It carries no uclient_sid,
 * unlike the requests that act on the requester's own league.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for a league's brief info.
    /// </summary>
    public class LeagueBriefInfoGet : Protocol
    {
        public const int PROTOCOL_TYPE = 2019;
        public long roleid;
        public long league_id;

        public LeagueBriefInfoGet()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            league_id = 0L;
        }

        public override object Clone()
        {
            // Both fields are longs, so the copy is made entirely by value.
            LeagueBriefInfoGet r = new LeagueBriefInfoGet();
            r.roleid = roleid;
            r.league_id = league_id;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(league_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref league_id);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes over 64 return false.
            return size <= 64;
        }
    }
}
