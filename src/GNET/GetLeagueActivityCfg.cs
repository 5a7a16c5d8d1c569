/*
 * Request with the requester's role id and an unsigned config type. marshal writes them in that
 * order, unmarshal reads them back the same way, and Clone copies both.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for a league activity configuration.
    /// </summary>
    public class GetLeagueActivityCfg : Protocol
    {
        public const int PROTOCOL_TYPE = 2017;
        public long roleid;
        /// <summary>
        /// Declared as uint, so the calls resolve to the OctetsStream overloads taking uint rather
        /// than int.
        /// </summary>
        public uint cfg_type;

        public GetLeagueActivityCfg()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            cfg_type = 0U;
        }

        public override object Clone()
        {
            GetLeagueActivityCfg r = new GetLeagueActivityCfg();
            r.roleid = roleid;
            r.cfg_type = cfg_type;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(cfg_type);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref cfg_type);
            return os;
        }

        /// <summary>
        /// Returns false for any size above 64.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
