/*
 * Brings one page of ranking items back to the client: which table and page it is, page_count, and
 * the TopItem list, under a type code taken from the engine's PtlTypes enum. marshal writes
 * table_id, page, page_count and items, and unmarshal reads that same sequence. A reader of the
 * stream depends on this exact order.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// Server to client: a page of a ranking table (GetTopTable), with the number of pages the
    /// table has.
    /// </summary>
    public class GetTopTable_Re : Protocol
    {
        public const int PROTOCOL_TYPE = (int)UEngine.PtlTypes.PTGETTOPTABLE_RE;
        public int table_id;
        public int page;
        public int page_count;
        public RpcDataVector<TopItem> items;

        public GetTopTable_Re()
            : base(PROTOCOL_TYPE)
        {
            table_id = 0;
            page = 0;
            page_count = 0;
            // items is filled in place during unmarshal, because it is passed without ref, so it
            // must be created here.
            items = new RpcDataVector<TopItem>();
        }

        public override object Clone()
        {
            GetTopTable_Re r = new GetTopTable_Re();
            r.table_id = table_id;
            r.page = page;
            r.page_count = page_count;
            // items is taken from its own Clone() result, while the three int fields are copied by
            // value.
            r.items = (RpcDataVector<TopItem>)items.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(table_id);
            os.marshal(page);
            os.marshal(page_count);
            os.marshal(items);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(ref table_id);
            os.unmarshal(ref page);
            os.unmarshal(ref page_count);
            os.unmarshal(items);
            return os;
        }

        internal override bool SizePolicy(int size)
        {
            // Sizes up to 8192 pass; anything larger fails.
            return size <= 8192;
        }
    }
}
