using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The base info (name, profession, league ...) of the roles GetPlayerBriefInfo asked for,
    /// laid out as GetPlayerBaseInfo_Re, whose handler takes it too.
    /// </summary>
    public class GetPlayerBriefInfo_Re : GetPlayerBaseInfo_Re
    {
        public new const int PROTOCOL_TYPE = 2740;

        public GetPlayerBriefInfo_Re()
            : base(PROTOCOL_TYPE)
        {
        }

        public override object Clone()
        {
            GetPlayerBriefInfo_Re r = new GetPlayerBriefInfo_Re();
            r.roleid = roleid;
            r.playerlist = (RpcDataVector<ElsePlayerBaseInfo>)playerlist.Clone();
            return r;
        }
    }
}
