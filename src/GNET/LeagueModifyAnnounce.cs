/*
 * Sends new announcement content for the requester's league as Octets, alongside roleid and
 * uclient_sid, under type code 2035. marshal writes announce last. unmarshal reads it into the
 * Octets object created by the constructor, because it is passed without ref.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Changes the league announcement.
    /// </summary>
    public class LeagueModifyAnnounce : Protocol
    {
        public const int PROTOCOL_TYPE = 2035;
        public long roleid;
        public uint uclient_sid;
        /// <summary>
        /// announce is the only variable-length field, so it alone decides how close the message
        /// comes to the 8192 limit.
        /// </summary>
        public Octets announce;

        public LeagueModifyAnnounce()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            uclient_sid = 0U;
            announce = new Octets();
        }

        public override object Clone()
        {
            LeagueModifyAnnounce r = new LeagueModifyAnnounce();
            r.roleid = roleid;
            r.uclient_sid = uclient_sid;
            // announce is taken from its own Clone() result rather than sharing the reference.
            r.announce = (Octets)announce.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(uclient_sid);
            os.marshal(announce);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref uclient_sid);
            os.unmarshal(announce);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes up to 8192 pass, and 8193 fails.
            return size <= 8192;
        }
    }
}
