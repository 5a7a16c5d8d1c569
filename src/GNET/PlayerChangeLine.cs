/*
 * Asks that a role move to a given line, sending roleid and then line_id.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Moves the role to another line.
    /// </summary>
    public class PlayerChangeLine : Protocol
    {
        /// <summary>
        /// A fixed literal id that must stay unique among protocol classes, since ProtocolList logs
        /// an error when two classes share one.
        /// </summary>
        public const int PROTOCOL_TYPE = 2034;
        public long roleid;
        public int line_id;

        public PlayerChangeLine()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            line_id = 0;
        }

        public override object Clone()
        {
            PlayerChangeLine r = new PlayerChangeLine();
            r.roleid = roleid;
            r.line_id = line_id;
            return r;
        }

        /// <summary>
        /// roleid is written before line_id, and unmarshal reads in that same order.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(line_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref line_id);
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
