/*
 * Returns one page of LeagueBasicInfo entries for roleid, together with page and page_total, under
 * the fixed type code 2190. marshal writes roleid, page, page_total and leagues in that order, and
 * unmarshal reads the same order. leagues is read into the vector the constructor made.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// Reply to LeagueListGet: one page of the league list, the page and how many pages there are
    /// (what DlgLeagueJoin.Init shows).
    /// </summary>
    public class LeagueListGet_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2190;
        public long roleid;
        public uint page;
        /// <summary>
        /// page and page_total are unsigned, so neither can be negative. A freshly built reply has
        /// page_total 0.
        /// </summary>
        public uint page_total;
        public RpcDataVector<LeagueBasicInfo> leagues;

        public LeagueListGet_Re()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            page = 0U;
            page_total = 0U;
            // unmarshal passes leagues without ref, so it can only fill this instance and never
            // replace it.
            leagues = new RpcDataVector<LeagueBasicInfo>();
        }

        public override object Clone()
        {
            LeagueListGet_Re r = new LeagueListGet_Re();
            r.roleid = roleid;
            r.page = page;
            r.page_total = page_total;
            // leagues comes from its own Clone() result, while the three scalar fields are copied
            // by value.
            r.leagues = (RpcDataVector<LeagueBasicInfo>)leagues.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(page);
            os.marshal(page_total);
            os.marshal(leagues);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref page);
            os.unmarshal(ref page_total);
            os.unmarshal(leagues);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // The limit of 65536 leaves room for a variable-length league list; 65537 fails.
            return size <= 65536;
        }
    }
}
