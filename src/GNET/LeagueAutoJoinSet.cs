/*
 * Sends the role's automatic-join setting, a level byte and an auto_join byte, along with roleid
 * and uclient_sid, under type code 2028. Both marshal and unmarshal use the stream order roleid,
 * uclient_sid, level, auto_join. All fields are value types, so Clone copies them by assignment.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Sets the level and switch of automatic league joining.
    /// </summary>
    public class LeagueAutoJoinSet : Protocol
    {
        public const int PROTOCOL_TYPE = 2028;
        public long roleid;
        public uint uclient_sid;
        /// <summary>
        /// level and auto_join are bytes, so each holds 0 to 255. An int converted at run time with
        /// an explicit unchecked cast keeps only its low 8 bits, so 300 becomes 44.
        /// </summary>
        public byte level;
        public byte auto_join;

        public LeagueAutoJoinSet()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            level = 0;
            auto_join = 0;
        }

        public override object Clone()
        {
            LeagueAutoJoinSet r = new LeagueAutoJoinSet();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            r.level = level;
            r.auto_join = auto_join;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(level);
            os.marshal(auto_join);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(ref level);
            os.unmarshal(ref auto_join);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Only sizes up to 64 pass.
            return size <= 64;
        }
    }
}
