using System.Collections.Generic;

/// <summary>
/// Follows which UI limits (the unlock table's limit ids) the host has passed. CheckLock runs
/// after the host's level or tasks change; when a limit has newly opened, the unlock dialog is
/// shown. The first check of a host, with no state recorded for it yet, takes the limits of its new
/// level as the newly opened ones.
/// </summary>
public class UIUnlockMan
{
    private static UIUnlockMan msInstance = null;

    private HashSet<int> mUnlocked = null;
    private long mHostId = 0;           // whose state mUnlocked is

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
        if (mHostId != UEGlobal.GetHostPlayerID())
        {
            mHostId = UEGlobal.GetHostPlayerID();
            mUnlocked = null;
        }
        HashSet<int> unlocked = new HashSet<int>();
        bool newlyOpened = false;
        List<UIDataUnLock> rows = UIDataUtil.GetLstUnLock();
        for (int i = 0; i < rows.Count; i++)
        {
            if (!UEGlobal.IsLimited(rows[i].limitId))
            {
                unlocked.Add(rows[i].limitId);
                UIDataGeneralLimit limit = UIDataUtil.GetGeneralLimit(rows[i].limitId);
                newlyOpened |= mUnlocked == null && limit != null && limit.limitLv == UEGlobal.GetHostPlayerLevel();
            }
        }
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
