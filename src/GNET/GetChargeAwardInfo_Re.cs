using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The answer to GetChargeAwardInfo: the state of the welfare activities the delivery server
    /// keeps (level, fight value, VIP, one charge), one ChargeAwardInfo each.
    /// </summary>
    public class GetChargeAwardInfo_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2050;
        public long roleid;
        public RpcDataVector<ChargeAwardInfo> infos;

        public GetChargeAwardInfo_Re()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            infos = new RpcDataVector<ChargeAwardInfo>();
        }

        public override object Clone()
        {
            GetChargeAwardInfo_Re r = new GetChargeAwardInfo_Re();
            r.roleid = roleid;
            r.infos = (RpcDataVector<ChargeAwardInfo>)infos.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(infos);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(infos);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 16384;
        }
    }
}
