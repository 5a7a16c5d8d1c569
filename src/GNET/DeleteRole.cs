using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Marks a role of the account for deletion.
    /// </summary>
    public class DeleteRole : Protocol
    {
        public const int PROTOCOL_TYPE = 2005;
        public long roleid;

        public DeleteRole()
            : base(2005)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            DeleteRole r = new DeleteRole();
            r.roleid = roleid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
