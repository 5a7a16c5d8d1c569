using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The requester's mails, each with its text and attachment, that GetMailAndFriendData asked
    /// for; the mail man holds them.
    /// </summary>
    public class GetMailAndFriendData_Re : Protocol
    {
        public const int PROTOCOL_TYPE = 2051;
        public long roleid;
        public RpcDataVector<Mail> mails;

        public GetMailAndFriendData_Re()
            : base(2051)
        {
            roleid = 0L;
            mails = new RpcDataVector<Mail>();
        }

        public override object Clone()
        {
            GetMailAndFriendData_Re r = new GetMailAndFriendData_Re();
            r.roleid = roleid;
            r.mails = (RpcDataVector<Mail>)mails.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(mails);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(mails);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 65536;
        }
    }
}
