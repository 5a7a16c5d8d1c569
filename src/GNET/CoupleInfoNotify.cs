using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// The role's couple record (CoupleMember: the wedding chosen, both partners and their
    /// invitations), sent when the role enters the world and whenever the couple changes; the
    /// host's marriage keeps it. The stand-in's own id.
    /// </summary>
    public class CoupleInfoNotify : Protocol
    {
        public const int PROTOCOL_TYPE = 2720;
        public long roleid;
        public CoupleMember couple;

        public CoupleInfoNotify()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            couple = new CoupleMember();
        }

        public override object Clone()
        {
            CoupleInfoNotify r = new CoupleInfoNotify();
            r.roleid = roleid;
            r.couple = (CoupleMember)couple.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(couple);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(couple);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 1024;
        }
    }
}
