using System.Collections.Generic;

/// <summary>
/// Follows which UI limits (the unlock table's limit ids) the host has passed. CheckLock runs
/// after the host's level or tasks change; when a limit has newly opened, the unlock dialog is
/// shown. The first check only records the state.
/// </summary>
public class UIUnlockMan
{
    private static UIUnlockMan msInstance = null;

    private HashSet<int> mUnlocked = null;

    public static UIUnlockMan GetInstance()
    {
        if (msInstance == null)
        {
            msInstance = new UIUnlockMan();
        }
        return msInstance;
    }

    public void CheckLock()
    {
        if (UEGlobal.GetUIDataMan() == null || UEGlobal.GetHostPlayer() == null)
        {
            return;
        }
        HashSet<int> unlocked = new HashSet<int>();
        List<UIDataUnLock> rows = UIDataUtil.GetLstUnLock();
        for (int i = 0; i < rows.Count; i++)
        {
            if (!UEGlobal.IsLimited(rows[i].limitId))
            {
                unlocked.Add(rows[i].limitId);
            }
        }
        bool newlyOpened = false;
        if (mUnlocked != null)
        {
            foreach (int id in unlocked)
            {
                if (!mUnlocked.Contains(id))
                {
                    newlyOpened = true;
                    break;
                }
            }
        }
        mUnlocked = unlocked;
        if (newlyOpened)
        {
            UIManager.Instance.OpenDialog<DlgLevelUnlock>(false);
        }
    }
}
