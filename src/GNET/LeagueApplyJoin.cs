/*
 * Sends a request for roleid to join league league_id, together with uclient_sid, under the fixed
 * type code 2001. Every field is a value type, so Clone copies by plain assignment. marshal and
 * unmarshal handle roleid, uclient_sid and league_id in one fixed order that both sides must
 * match.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks to join a league.
    /// </summary>
    public class LeagueApplyJoin : Protocol
    {
        public const int PROTOCOL_TYPE = 2001;
        public long roleid;
        public uint uclient_sid;
        public long league_id;

        public LeagueApplyJoin()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            league_id = 0L;
        }

        public override object Clone()
        {
            LeagueApplyJoin r = new LeagueApplyJoin();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.league_id = league_id;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(league_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref league_id);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Only sizes of 64 or less pass. There is no variable-length field, so the message
            // never grows past its fixed layout.
            return size <= 64;
        }
    }
}
