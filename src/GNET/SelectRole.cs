using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Enters the game with a role on a line.
    /// </summary>
    public class SelectRole : Protocol
    {
        public const int PROTOCOL_TYPE = 2007;
        public long roleid;
        public int line_id;
        public byte flag;

        public SelectRole()
            : base(2007)
        {
            roleid = 0L;
            line_id = 0;
            flag = 0;
        }

        public override object Clone()
        {
            SelectRole r = new SelectRole();
            r.roleid = roleid;
            r.line_id = line_id;
            r.flag = flag;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(line_id);
            os.marshal(flag);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref line_id);
            os.unmarshal(ref flag);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
