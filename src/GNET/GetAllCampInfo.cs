/*
 * Request carrying only the requester's role id. marshal writes that single long, unmarshal reads
 * it back, and Clone copies it into a new instance.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the state of every camp.
    /// </summary>
    public class GetAllCampInfo : Protocol
    {
        /// <summary>
        /// A fixed number handed to the base constructor as this protocol's type.
        /// </summary>
        public const int PROTOCOL_TYPE = 2011;
        public long roleid;

        public GetAllCampInfo()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            GetAllCampInfo r = new GetAllCampInfo();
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
