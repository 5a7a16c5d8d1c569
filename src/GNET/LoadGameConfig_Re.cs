/*
 * Returns the stored config bytes for roleid, under a type code taken from the engine's PtlTypes
 * enum. marshal writes roleid then config. unmarshal reads config into the Octets made by the
 * constructor, because it is passed without ref.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Server to client: the game settings stored for the role (LoadGameConfig), empty when none
    /// were stored yet.
    /// </summary>
    public class LoadGameConfig_Re : Protocol
    {
        public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTLOADGAMECONFIG_RE;
        public long roleid;
        public Octets config;

        public LoadGameConfig_Re()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            config = new Octets();
        }

        public override object Clone()
        {
            LoadGameConfig_Re r = new LoadGameConfig_Re();
            r.roleid = roleid;
            // config is taken from its own Clone() result, not the original reference.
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
            // Returns false for any size above 8192, which bounds how large config can be in a
            // message that passes.
            return size <= 8192;
        }
    }
}
