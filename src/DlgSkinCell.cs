/*
 * Draws one skin entry: its name labels, one of three visibility sets (locked, unlocked or worn),
 * and a yellow red point when CanUnlock holds. DlgSkin calls Init for each cell and reads
 * SkinUIData, BaseConf and the unlock flags back when the cell is selected.
 */
using UnityEngine;
using ProtoBuf;


public class DlgSkinCell : DlgScrollCell
{
    #region Inspector members
    public UILabel[] Names;
    public GameObject[] LockedActiveObjs;
    public GameObject[] LockedInactiveObjs;
    public GameObject[] UnlockActiveObjs;
    public GameObject[] UnlockInactiveObjs;
    public GameObject[] UsingActiveObjs;
    public GameObject[] UsingInactiveObjs;
 
    [HideInInspector]
    public UIDataSkin SkinUIData;
    [HideInInspector]
    public bool IsUnlock;
    public bool IsUnlockfover;
    public SKIN_CONFIG BaseConf;

    #endregion

    public void Init(UIDataSkin data)
    {
        if (data == null || UEGlobal.GetUserSkin() == null)
        {
            return;
        }
        SkinUIData = data;
        BaseConf = UEGlobal.GetUserSkin().GetConfig(SkinUIData.tid);
        // SkinUIData is already set here, so without a config the cell keeps the data but leaves
        // labels and visibility sets untouched.
        if (BaseConf == null)
        {
            return;
        }

        if (Names != null)
        {
            for (int i = 0; i < Names.Length; ++i)
            {
                if (Names[i] != null)
                {
                    Names[i].text = BaseConf.name;
                }
            }
        }

        IsUnlock = UEGlobal.GetUserSkin().IsSkinUnlock((ushort)data.tid);
        IsUnlockfover = UEGlobal.GetUserSkin().IsSkinUnlockFover((ushort)data.tid);
        // Worn means unlocked and equal to the host player's SkinID; a worn skin gets only the
        // using set, not the unlocked set.
        if (IsUnlock)
        {
            if (UEGlobal.GetHostPlayer() != null && data.tid == UEGlobal.GetHostPlayer().SkinID)
            {
                SetState(UsingActiveObjs, UsingInactiveObjs);
            }
            else
            {
                SetState(UnlockActiveObjs, UnlockInactiveObjs);
            }
        }
        else
        {
            SetState(LockedActiveObjs, LockedInactiveObjs);
        }

        ShowRedPoint(CanUnlock(), DlgButton.RedPointType.Yellow);
    }

    /// <summary>
    /// Active objects are switched on before inactive ones are switched off, so an object in both
    /// arrays ends up hidden; null arrays and entries are skipped.
    /// </summary>
    void SetState(GameObject[] activeObjs, GameObject[] inactiveObjs)
    {
        if (activeObjs != null)
        {
            for (int i = 0; i < activeObjs.Length; ++i)
            {
                if (activeObjs[i] != null)
                {
                    activeObjs[i].SetActive(true);
                }
            }
        }

        if (inactiveObjs != null)
        {
            for (int i = 0; i < inactiveObjs.Length; ++i)
            {
                if (inactiveObjs[i] != null)
                {
                    inactiveObjs[i].SetActive(false);
                }
            }
        }
    }

    public bool CanUnlock()
    {
        if (UEGlobal.GetUserSkin() == null || SkinUIData == null || BaseConf == null)
        {
            return false;
        }

        // Type 1 skins count as unlockable while still locked if every required item is held.
        if (BaseConf.unlock_type == 1u)
        {
            return !IsUnlock && UEGlobal.GetUserSkin().DoHaveAllItems(SkinUIData.tid, UEHostUserSkin.SKINTYPE.ALL);
        }

        if (IsUnlockfover)
        {
            return false;
        }

        // Other types compare the normal-pack count of unlock_item_id against the forever, thirty
        // and seven thresholds, the last two only when above zero. With thresholds 10, 3 and 1 and
        // 2 items held, the seven tier makes this true.
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pack != null)
        {
            int itemNum = pack.GetItemTotalNum(BaseConf.unlock_item_id);
            if (itemNum >= BaseConf.unlock_item_num_forever)
            {
                return true;
            }
            if (itemNum >= BaseConf.unlock_item_num_thirty && BaseConf.unlock_item_num_thirty > 0)
            {
                return true;
            }
            if (itemNum >= BaseConf.unlock_item_num_seven && BaseConf.unlock_item_num_seven > 0)
            {
                return true;
            }
        }
        return false;
    }
}
