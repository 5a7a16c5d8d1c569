/*
 * Request made of the requester's role id alone. marshal writes it, unmarshal reads it back, and
 * Clone copies it into a new instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the requester's enemy list.
    /// </summary>
    public class GetEnemyInfo : Protocol
    {
        /// <summary>
        /// A fixed type number passed to the base constructor.
        /// </summary>
        public const int PROTOCOL_TYPE = 2015;
        public long roleid;

        public GetEnemyInfo()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            GetEnemyInfo r = new GetEnemyInfo();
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

        /// <summary>
        /// Returns false for any size above 64.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
