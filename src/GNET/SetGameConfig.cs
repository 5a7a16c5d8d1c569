/*
 * Request that carries a role id and an opaque settings buffer, written and read as roleid then
 * config. Clone calls Clone on config, so the copy does not share the source's buffer. Its size
 * limit, 8192, is the largest of these messages, since nothing here bounds the length of config.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Stores the game settings on the server.
    /// </summary>
    public class SetGameConfig : Protocol
    {
        public const int PROTOCOL_TYPE = 2031;
        public long roleid;
        /// <summary>
        /// Opaque to this class: it is carried and copied but never parsed.
        /// </summary>
        public Octets config;

        public SetGameConfig()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            config = new Octets();
        }

        public override object Clone()
        {
            SetGameConfig r = new SetGameConfig();
            r.roleid = roleid;
            r.config = (Octets)config.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(config);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(config);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            return size <= 8192;
        }
    }
}
