using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's skins and fashions: which are unlocked and until when (UEGSS2CPlayerSkinData,
/// UEGSS2CPlayerUnlockSkin), and whether a locked one can be unlocked with what the host holds.
/// A fashion (unlock_type 1) unlocks with all its equipment; a skin with its unlock item.
/// </summary>
public class UEHostUserSkin
{
    public enum SKINTYPE
    {
        SKIN,
        FASHION,
        ALL,
    }

    // skin id -> end time (server seconds); 0 is for ever
    Dictionary<uint, int> mSkins = new Dictionary<uint, int>();
    float mExpireCheck = 0;

    public void SetSkinData(UEGSS2CPlayerSkinData cmd)
    {
        mSkins.Clear();
        for (int i = 0; cmd.skins != null && i < cmd.skins.Length; i++)
        {
            mSkins[cmd.skins[i].skin_id] = cmd.skins[i].end_time;
        }
    }

    public void OnMsgUnlockSkin(uint skinID, int endTime)
    {
        mSkins[skinID] = endTime;
    }

    // Drops timed skins once a second when they have run out.
    public void Tick(float delTime)
    {
        mExpireCheck += delTime / 1000.0f;     // UEHostUser.Tick's milliseconds
        if (mExpireCheck < 1.0f)
        {
            return;
        }
        mExpireCheck = 0;
        int now = UETimeUtil.GetTime();
        List<uint> expired = null;
        foreach (KeyValuePair<uint, int> kv in mSkins)
        {
            if (kv.Value != 0 && kv.Value <= now)
            {
                if (expired == null)
                {
                    expired = new List<uint>();
                }
                expired.Add(kv.Key);
            }
        }
        for (int i = 0; expired != null && i < expired.Count; i++)
        {
            mSkins.Remove(expired[i]);
        }
    }

    public bool IsSkinUnlock(ushort skinID)
    {
        return mSkins.ContainsKey(skinID);
    }

    public bool IsSkinUnlockFover(ushort skinID)
    {
        int endTime;
        return mSkins.TryGetValue(skinID, out endTime) && endTime == 0;
    }

    public SKIN_CONFIG GetConfig(int skinID)
    {
        DATA_TYPE dt;
        return UEGlobal.GetDataMan().GetData((uint)skinID, ID_SPACE.ID_SPACE_CONFIG, out dt) as SKIN_CONFIG;
    }

    // The skin rows the host's profession and gender may wear.
    public List<UIDataSkin> GetHostSkins()
    {
        List<UIDataSkin> lst = new List<UIDataSkin>();
        List<UIDataSkin> all = UIDataUtil.GetLstSkin();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        for (int i = 0; all != null && i < all.Count; i++)
        {
            SKIN_CONFIG conf = GetConfig(all[i].tid);
            if (conf == null)
            {
                continue;
            }
            if (host != null && conf.prof_mask != 0 && (conf.prof_mask & (1u << host.Profession)) == 0)
            {
                continue;
            }
            lst.Add(all[i]);
        }
        return lst;
    }

    static bool IsOfType(SKIN_CONFIG conf, SKINTYPE type)
    {
        if (type == SKINTYPE.ALL)
        {
            return true;
        }
        return (conf.unlock_type == 1u) == (type == SKINTYPE.FASHION);
    }

    // The host holds what the skin needs: all the fashion's equipment, or the skin's item.
    public bool DoHaveAllItems(int skinID, SKINTYPE type)
    {
        SKIN_CONFIG conf = GetConfig(skinID);
        if (conf == null || !IsOfType(conf, type))
        {
            return false;
        }
        if (conf.unlock_type == 1u)
        {
            for (int i = 0; i < conf.unlock_equip_ids.Length; i++)
            {
                if (conf.unlock_equip_ids[i] != 0 && GetItemNum(conf.unlock_equip_ids[i]) <= 0)
                {
                    return false;
                }
            }
            return true;
        }
        uint need = conf.unlock_item_num_seven > 0 ? conf.unlock_item_num_seven : (conf.unlock_item_num_thirty > 0 ? conf.unlock_item_num_thirty : conf.unlock_item_num_forever);
        return conf.unlock_item_id != 0 && GetItemNum(conf.unlock_item_id) >= need;
    }

    static int GetItemNum(uint tid)
    {
        int num = 0;
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pack != null)
        {
            num += pack.GetItemTotalNum(tid);
        }
        UEInventory equip = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        if (equip != null)
        {
            num += equip.GetItemTotalNum(tid);
        }
        return num;
    }

    // Some locked skin of the type can be unlocked now (red point).
    public bool CanUnlockSkin(SKINTYPE type)
    {
        List<UIDataSkin> lst = GetHostSkins();
        for (int i = 0; i < lst.Count; i++)
        {
            if (!IsSkinUnlock((ushort)lst[i].tid) && DoHaveAllItems(lst[i].tid, type))
            {
                return true;
            }
        }
        return false;
    }
}
