/*
 * Carries an account id, role id, flag, platform type, source cluster id and a random byte block
 * as one message, written to and read from an OctetsStream in a fixed field order. The constructor
 * gives every field a starting value, Clone builds a separate copy, and SizePolicy bounds the size
 * at 256.
 */
using GNET.Common;

namespace GNET
{
    public class KeyReestablish : Protocol
    {
        /// <summary>
        /// Passed to the base constructor; every message class in these files uses a different
        /// value.
        /// </summary>
        public const int PROTOCOL_TYPE = 756;
        public Octets accountid;
        public long roleid;
        public byte flag;
        public int platform_type;
        public int src_cluster_id;
        public Octets random;

        public KeyReestablish()
            : base(PROTOCOL_TYPE)
        {
            // Both Octets fields are created here, so unmarshal gets an existing instance to fill.
            accountid = new Octets();
            roleid = 0L;
            flag = 0;
            platform_type = 0;
            src_cluster_id = 0;
            random = new Octets();
        }
	
        public override object Clone()
        {
            KeyReestablish r = new KeyReestablish();
            // The Octets fields go through their own Clone calls rather than sharing the reference
            // with this object.
            r.accountid = (Octets)accountid.Clone();
            r.roleid = roleid;
            r.flag = flag;
            r.platform_type = platform_type;
            r.src_cluster_id = src_cluster_id;
            r.random = (Octets)random.Clone();
            return r;
        }
	
        public override OctetsStream marshal(OctetsStream os)
        {
            // marshal and unmarshal must list the fields in the same sequence; swapping two lines
            // in only one of them would misread every field after them.
            os.marshal(accountid);
            os.marshal(roleid);
            os.marshal(flag);
            os.marshal(platform_type);
            os.marshal(src_cluster_id);
            os.marshal(random);
            return os;
        }
	
        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(accountid);
            os.unmarshal(ref roleid);
            os.unmarshal(ref flag);
            os.unmarshal(ref platform_type);
            os.unmarshal(ref src_cluster_id);
            os.unmarshal(random);
            return os;
        }
	
        internal override bool SizePolicy(int size)
        {
            // Returns true for any negative size and for sizes up to and including 256: 256 gives
            // true, 257 gives false.
            return (size < 0 || !(size > 256));
        }
    }
}
