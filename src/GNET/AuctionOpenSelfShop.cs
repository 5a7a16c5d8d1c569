/*
 * Asks for the requester's own auction shop, carrying only a role id, which is marshalled as an
 * 8-byte big-endian long.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the requester's own auction shop.
    /// </summary>
    public class AuctionOpenSelfShop : Protocol
    {
        public const int PROTOCOL_TYPE = 2003;
        public long roleid;

        public AuctionOpenSelfShop()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            AuctionOpenSelfShop r = new AuctionOpenSelfShop();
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
        /// The body is always 8 bytes, so it always passes this 64-byte check.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}
