using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Logs the role out; result is a LogoutType (FULL or HALF).
    /// </summary>
    public class PlayerLogout : Protocol
    {
        public const int PROTOCOL_TYPE = 2033;
        public long roleid;
        public int result;

        public PlayerLogout()
            : base(2033)
        {
            roleid = 0L;
            result = 0;
        }

        public override object Clone()
        {
            PlayerLogout r = new PlayerLogout();
            r.roleid = roleid;
            r.result = result;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(result);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref result);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
