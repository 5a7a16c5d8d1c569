/*
 * Sends a role's answer to a platform match: the agree byte together with tid, team_id,
 * platform_type and pool_id, and roleid, under type code 2045. Both marshal and unmarshal follow
 * the order roleid, agree, tid, team_id, platform_type, pool_id. Fields are decoded purely by
 * position, so reordering them in one method breaks every field that follows.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Answers a team platform match.
    /// </summary>
    public class PlatformEnter : Protocol
    {
        public const int PROTOCOL_TYPE = 2045;
        public long roleid;
        /// <summary>
        /// agree is a byte, so it holds 0 to 255; it defaults to 0.
        /// </summary>
        public byte agree;
        public uint tid;
        public long team_id;
        public int platform_type;
        public int pool_id;

        public PlatformEnter()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            agree = 0;
            tid = 0U;
            team_id = 0L;
            platform_type = 0;
            pool_id = 0;
        }

        public override object Clone()
        {
            // All six fields are value types, so assignment copies each one completely.
            PlatformEnter r = new PlatformEnter();
            r.roleid = roleid;
            r.agree = agree;
            r.tid = tid;
            r.team_id = team_id;
            r.platform_type = platform_type;
            r.pool_id = pool_id;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(agree);
            os.marshal(tid);
            os.marshal(team_id);
            os.marshal(platform_type);
            os.marshal(pool_id);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref agree);
            os.unmarshal(ref tid);
            os.unmarshal(ref team_id);
            os.unmarshal(ref platform_type);
            os.unmarshal(ref pool_id);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes above 64 return false. With only fixed-size fields, the message size never
            // varies with its contents.
            return size <= 64;
        }
    }
}
