/*
 * Requests brief info for every role in playerlist on behalf of roleid, under the fixed type code
 * 2027. Its layout matches the base-info request: roleid first, then the list. marshal and
 * unmarshal keep that order.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the brief info (name, level) of some roles.
    /// </summary>
    public class GetPlayerBriefInfo : Protocol
    {
        public const int PROTOCOL_TYPE = 2027;
        public long roleid;
        public LongVector playerlist;

        public GetPlayerBriefInfo()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            // playerlist has to exist before unmarshal, which fills it in place without ref.
            playerlist = new LongVector();
        }

        public override object Clone()
        {
            GetPlayerBriefInfo r = new GetPlayerBriefInfo();
            r.roleid = roleid;
            r.playerlist = (LongVector)playerlist.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(playerlist);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(playerlist);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Returns true only for sizes up to 8192.
            return size <= 8192;
        }
    }
}
