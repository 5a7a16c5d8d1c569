/*
 * Requests one page of ranking table table_id for roleid, under the fixed type code 2036. All
 * three fields are plain ints and longs, written by marshal and read by unmarshal in the order
 * roleid, table_id, page.
 */
using GNET.Common;

namespace GNET
{
    /// <summary>
    /// Asks for a page of a ranking table.
    /// </summary>
    public class GetTopTable : Protocol
    {
        public const int PROTOCOL_TYPE = 2036;
        public long roleid;
        public int table_id;
        public int page;

        public GetTopTable()
            : base(PROTOCOL_TYPE)
        {
            roleid = 0L;
            table_id = 0;
            page = 0;
        }

        public override object Clone()
        {
            // Every field is a value type, so plain assignment produces an independent copy.
            GetTopTable r = new GetTopTable();
            r.roleid = roleid;
            r.table_id = table_id;
            r.page = page;
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(table_id);
            os.marshal(page);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref roleid);
            os.unmarshal(ref table_id);
            os.unmarshal(ref page);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Only sizes of 64 or less pass. The message has no variable-length field, so its size
            // does not depend on its contents.
            return size <= 64;
        }
    }
}
