/*
 * Requests the stored game settings for roleid under type code 2030. roleid is the only field that
 * marshal and unmarshal handle.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for the game settings stored on the server.
    /// </summary>
    public class LoadGameConfig : Protocol
    {
        public const int PROTOCOL_TYPE = 2030;
        public long roleid;

        public LoadGameConfig()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
        }

        public override object Clone()
        {
            // The copy needs only roleid, which is a long copied by value.
            LoadGameConfig r = new LoadGameConfig();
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

        internal override bool SizePolicy(int size)
        {
            // Sizes above 64 return false.
            return size <= 64;
        }
    }
}
