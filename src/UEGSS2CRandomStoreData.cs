/*
 * Decodes a list of random stores, each an id plus an array of item ids; the nested RandomStore
 * reads its own part of the shared stream.
 */
using UnityEngine;
using GNET.Common;
using GNET.Role;

public class UEGSS2CRandomStoreData : UEGSCmd
{
    public byte isTimeUpRefresh;    //本次刷新是不是限时刷新带来的(引导用）     
    public RandomStore[] stores;

    public UEGSS2CRandomStoreData() : base(188) { }

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        isTimeUpRefresh = os.unmarshal_byte();
        uint ss = os.unmarshal_uint();
        // With a zero count, stores is left null rather than set to an empty array, so callers see
        // null when no stores arrive.
        if (ss > 0)  
        {
            stores = new RandomStore[ss];
            for (int i = 0; i < stores.Length; ++i)
            {
                stores[i] = new RandomStore();
                stores[i].UnMarshal(os);
            }
        }
    }

    public class RandomStore
    {
        public uint store_id;           // 商店ID
        public uint[] store_items;      // 当前商店物品数组

        public RandomStore() {}

        public void UnMarshal(OctetsStreamLE os)
        {
            store_id = os.unmarshal_uint();
            uint si = os.unmarshal_uint();
            // Same rule as the outer list: zero items leaves store_items null.
            if (si > 0) 
            {
                store_items = new uint[si];
                for (int i = 0; i < store_items.Length; ++i)
                {
                    store_items[i] = os.unmarshal_uint();
                }
            }
            
        }
    } 
}
