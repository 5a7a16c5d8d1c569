using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Cancels a pending role deletion.
    /// </summary>
    public class UndoDeleteRole : Protocol
    {
        public const int PROTOCOL_TYPE = 2006;
        public long roleid;

        public UndoDeleteRole()
            : base(2006)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            UndoDeleteRole r = new UndoDeleteRole();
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
