/*
 * Requests the normal houses of world world_id for roleid under type code 2002. The two fields are
 * written and read in the order roleid then world_id.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the normal houses of a home world.
    /// </summary>
    public class NormalHouseListGet : Protocol
    {
        public const int PROTOCOL_TYPE = 2002;
        public long roleid;
        public int world_id;

        public NormalHouseListGet()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            world_id = 0;
        }

        public override object Clone()
        {
            // Both fields are value types, so assignment copies them fully.
            NormalHouseListGet r = new NormalHouseListGet();
            r.roleid = roleid;
            r.world_id = world_id;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(world_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref world_id);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Only sizes of 64 or less pass. There is no variable-length field, so the message
            // never grows past its fixed layout.
            return size <= 64;
        }
    }
}
