/*
 * Asks to dismiss the league of roleid, sending only roleid and uclient_sid under type code 2008.
 * No league id travels in the message. marshal and unmarshal keep the order roleid then
 * uclient_sid.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks to dismiss the requester's league.
    /// </summary>
    public class LeagueDismiss : Protocol
    {
        public const int PROTOCOL_TYPE = 2008;
        public long roleid;
        public uint uclient_sid;

        public LeagueDismiss()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
        }

        public override object Clone()
        {
            // Both fields are value types, so plain assignment makes a full copy.
            LeagueDismiss r = new LeagueDismiss();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes above 64 return false.
            return size <= 64;
        }
    }
}
