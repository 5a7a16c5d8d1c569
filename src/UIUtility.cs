using System;
using UnityEngine;
using GNET;

// Helpers shared by the dialogs: time and level text, icons from path ids, item hovers, debug text
public class UIUtility
{
    public const string DUNGEON_TEXTURE_PATH = "Interface&Atlas&Textures&{0}";
    const string VIP_COLOR = "[FFD700]";

    #region time text
    // 0:05 style under an hour (mm:ss), 1:02:03 style (hh:mm:ss) from an hour; below 0 is 0.
    public static string TimeToString(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long h = seconds / 3600;
        long m = seconds % 3600 / 60;
        long s = seconds % 60;
        if (h > 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
        }
        return string.Format("{0:D2}:{1:D2}", m, s);
    }

    // With days: dd:hh:mm(:ss), else hh:mm(:ss); showSecond adds the seconds.
    public static string TimeToString2(long seconds, bool showSecond)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long d = seconds / 86400;
        long h = seconds % 86400 / 3600;
        long m = seconds % 3600 / 60;
        long s = seconds % 60;
        string text = d > 0 ? string.Format("{0:D2}:{1:D2}:{2:D2}", d, h, m) : string.Format("{0:D2}:{1:D2}", h, m);
        if (showSecond)
        {
            text += string.Format(":{0:D2}", s);
        }
        return text;
    }

    // Always hh:mm:ss.
    public static string TimeLengthToString(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    // A count down: days, hours, minutes and seconds.
    public static string FormatCounterTime(long seconds)
    {
        return TimeToString2(seconds, true);
    }
    #endregion

    #region text
    public static string GetLevelText(long level)
    {
        return UEGlobal.GetString("LEVEL") + level;
    }

    public static string GetProgressText(long cur, long max)
    {
        return cur + "/" + max;
    }

    // The text in the VIP colour.
    public static string FormatVipText(string text)
    {
        return VIP_COLOR + text + "[-]";
    }

    // Text from the data tables: "\n" written in it becomes a line break.
    public static string ParseText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        return text.Replace("\\n", "\n");
    }

    public static void SetLabelRed(UILabel label, bool isRed)
    {
        if (label != null)
        {
            label.color = isRed ? Color.red : Color.white;
        }
    }

    // In debug builds the label also shows the id.
    public static void AppendDebugID(UILabel label, long id)
    {
        if (label != null && UEPlatform.Platform.UseDebugSet)
        {
            label.text += "(" + id + ")";
        }
    }

    // In debug builds the label also shows the HP.
    public static void AppendDebugMaxHP(UILabel label, long curHP, long maxHP)
    {
        if (label != null && UEPlatform.Platform.UseDebugSet)
        {
            label.text += " " + curHP + "/" + maxHP;
        }
    }
    #endregion

    #region icons
    // The sprite name of an icon path id: the file name of the path.
    public static string GetIconName(uint pathId)
    {
        if (UEGlobal.GetDataMan() == null)
        {
            return string.Empty;
        }
        string path = UEGlobal.GetDataMan().GetPathByID(pathId);
        return CommonUtility.GetFileName(path, false);
    }

    public static string GetIconName(int pathId)
    {
        return GetIconName((uint)pathId);
    }

    public static string GetSpNameById(uint pathId)
    {
        return GetIconName(pathId);
    }

    public static Texture LoadDungeonSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        return Resources.Load(string.Format(DUNGEON_TEXTURE_PATH, name).Replace('&', '/'), typeof(Texture)) as Texture;
    }
    #endregion

    #region host
    // True when the host is at level or above; else, with showNotify, the player is told.
    public static bool CheckPlayerLevel(int level, bool showNotify)
    {
        if (UEGlobal.GetHostPlayerLevel() >= level)
        {
            return true;
        }
        if (showNotify)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_LEVEL_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
        }
        return false;
    }

    // The equipment the host wears where item would go; null when that place is empty.
    public static UEIvtrEquip GetDestEquip(UEIvtrEquip item)
    {
        UEInventory pack = UEGlobal.GetHostEquipPack();
        if (item == null || pack == null)
        {
            return null;
        }
        int size = pack.GetSize();
        for (int i = 0; i < size && i < 64; i++)
        {
            if (((long)item.EquipMask & (1L << i)) != 0)
            {
                UEIvtrEquip worn = pack.GetItem(i) as UEIvtrEquip;
                if (worn != null)
                {
                    return worn;
                }
            }
        }
        return null;
    }

    // Better than what the host wears there: nothing worn, a higher equipment level, or the same
    // level and a higher quality.
    public static bool IsEquipBetter(UEIvtrEquip item)
    {
        if (item == null)
        {
            return false;
        }
        UEIvtrEquip worn = GetDestEquip(item);
        if (worn == null)
        {
            return true;
        }
        if (item.GetEquipmentLevel() != worn.GetEquipmentLevel())
        {
            return item.GetEquipmentLevel() > worn.GetEquipmentLevel();
        }
        return item.Quality > worn.Quality;
    }

    // Shows or hides the main screen.
    public static void ShowOrHideMainUI(bool isShow)
    {
        DlgMain dlg = UIManager.Instance.GetDialog<DlgMain>();
        if (dlg != null)
        {
            dlg.Show(isShow);
        }
    }
    #endregion

    #region item hover
    // The hover of an item kind (by template id).
    public static void ShowIvtrItemHover(uint tid, DlgEquipHover.From from)
    {
        ShowIvtrItemHover(UEDataUtil.GetIvrtInfo(tid), from, EQUIPMENT_SLOT.INVALID, -1);
    }

    public static void ShowIvtrItemHover(int tid, DlgEquipHover.From from)
    {
        ShowIvtrItemHover((uint)tid, from);
    }

    public static void ShowIvtrItemHover(UEIvtrItem item, DlgEquipHover.From from)
    {
        ShowIvtrItemHover(item, from, EQUIPMENT_SLOT.INVALID, -1);
    }

    // The hover of an item; slot and index tell where the host holds it (INVALID, -1: nowhere).
    public static void ShowIvtrItemHover(UEIvtrItem item, DlgEquipHover.From from, EQUIPMENT_SLOT slot, int index)
    {
        if (item == null)
        {
            return;
        }
        DlgEquipHover dlg = UIManager.Instance.OpenDialog<DlgEquipHover>(false);
        if (dlg != null)
        {
            dlg.ShowItem(item, from, slot, index);
        }
    }
    #endregion
}
