using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The base info (name, profession, spouse, league ...) of the roles GetPlayerBaseInfo asked
    /// for; the client learns other players' names from it.
    /// </summary>
    public class GetPlayerBaseInfo_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2049;
        public long roleid;
        public RpcDataVector<ElsePlayerBaseInfo> playerlist;

        public GetPlayerBaseInfo_Re()
            : this(2049)
        {
        }

        // GetPlayerBriefInfo_Re is laid out the same under its own id
        protected GetPlayerBaseInfo_Re(int type)
            : base(type)
        {
            roleid = 0L;
            playerlist = new RpcDataVector<ElsePlayerBaseInfo>();
        }

        public override object Clone()
        {
            GetPlayerBaseInfo_Re r = new GetPlayerBaseInfo_Re();
            r.roleid = roleid;
            r.playerlist = (RpcDataVector<ElsePlayerBaseInfo>)playerlist.Clone();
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
            return size <= 16384;
        }
    }
}
