using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The random shops: the goods the server rolled for each shop (UEGSS2CRandomStoreData) and the
/// day's refresh times, one every random_store_refresh_interval seconds from the start of the
/// day. A timed refresh lights the random-shop badge.
/// </summary>
public class UEExchangeRandomMan
{
    Dictionary<uint, uint[]> mStores = new Dictionary<uint, uint[]>();
    int mLastSlot = -1;

    public bool Init()
    {
        mStores.Clear();
        mLastSlot = -1;
        return true;
    }

    public uint[] GetStoreItems(uint storeID)
    {
        uint[] items;
        return mStores.TryGetValue(storeID, out items) ? items : null;
    }

    public void On_GSCmd_RANDOM_STORE_DATA(UEGSS2CRandomStoreData cmd)
    {
        for (int i = 0; cmd.stores != null && i < cmd.stores.Length; i++)
        {
            mStores[cmd.stores[i].store_id] = cmd.stores[i].store_items;
        }
        if (cmd.isTimeUpRefresh != 0 && UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.RandomShop, true);
        }
        DlgExchangeRandom dlg = UEGlobal.GetUIMan().GetDialog<DlgExchangeRandom>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.Refresh(true);
        }
    }

    // Seconds between two refreshes; 0 without the table.
    public int GetRefreshInternal()
    {
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        return config != null ? config.random_store_refresh_interval : 0;
    }

    // Seconds until the index-th refresh of today (index 0 is at midnight); negative once it has
    // passed.
    public int GetLeftSecond(int index)
    {
        return index * GetRefreshInternal() - UETimeUtil.GetTodayPassSeconds();
    }

    // A refresh time passed: an open shop redraws its refresh states.
    public void Tick(float delTime)
    {
        int interval = GetRefreshInternal();
        if (interval <= 0)
        {
            return;
        }
        int slot = UETimeUtil.GetTodayPassSeconds() / interval;
        if (mLastSlot >= 0 && slot != mLastSlot)
        {
            DlgExchangeRandom dlg = UEGlobal.GetUIMan().GetDialog<DlgExchangeRandom>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.Refresh(false);
            }
        }
        mLastSlot = slot;
    }
}
