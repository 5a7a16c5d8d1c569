/*
 * Reads an exchange store record: three uints, four ints, 256 id/weight item slots and a trailing
 * daily-limit item tid, 520 four-byte values in all.
 */
using System.IO;

public class EXCHANGE_STORE_CONFIG : DATA_CONFIG
{
    public struct StroeItem
    {
        public int item_id;
        public int item_weight;
    }
    public uint icon_path;
    public uint token_type;
    public uint store_name_id;
    public int active_task_id;
    public int is_random_store;
    public int random_item_count;
    public int mannual_reset_privce;
    public EXCHANGE_STORE_CONFIG.StroeItem[] store_items = new EXCHANGE_STORE_CONFIG.StroeItem[256];
    public int daily_limit_item_tid;
    public override void load_data(BinaryReader br)
    {
        icon_path = br.ReadUInt32();
        token_type = br.ReadUInt32();
        store_name_id = br.ReadUInt32();
        active_task_id = br.ReadInt32();
        is_random_store = br.ReadInt32();
        random_item_count = br.ReadInt32();
        mannual_reset_privce = br.ReadInt32();
        for (int i = 0; i < store_items.Length; ++i)
        {
            // Assigning a new StroeItem zeroes the slot before both fields are overwritten from
            // the stream.
            store_items[i] = new StroeItem();
            store_items[i].item_id = br.ReadInt32();
            store_items[i].item_weight = br.ReadInt32();
        }
        // This value comes after all 256 item slots, so resizing store_items moves where it is
        // read from.
        daily_limit_item_tid = br.ReadInt32();
    }
};
