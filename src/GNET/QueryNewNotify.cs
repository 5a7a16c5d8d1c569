/*
 * Asks the server for a role's new-message flags, sending only roleid.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks which new-message flags are set.
    /// </summary>
    public class QueryNewNotify : Protocol
    {
        /// <summary>
        /// A fixed literal id that must stay unique across protocol classes, since ProtocolList
        /// logs a clash.
        /// </summary>
        public const int PROTOCOL_TYPE = 2032;
        public long roleid;

        public QueryNewNotify()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            QueryNewNotify r = new QueryNewNotify();
            r.roleid = roleid;
            return r;
        }

        /// <summary>
        /// The body is roleid alone, so unmarshal reads just that one value.
        /// </summary>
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
        /// A size of 64 passes and 65 is refused.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
