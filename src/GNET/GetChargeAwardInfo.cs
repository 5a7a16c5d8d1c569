/*
 * Request carrying only the requester's role id, serialized as one long. Clone copies that id into
 * a fresh instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the requester's charge awards.
    /// </summary>
    public class GetChargeAwardInfo : Protocol
    {
        /// <summary>
        /// A fixed type number handed to the base constructor.
        /// </summary>
        public const int PROTOCOL_TYPE = 2014;
        public long roleid;

        public GetChargeAwardInfo()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            GetChargeAwardInfo r = new GetChargeAwardInfo();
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
