using System.Collections.Generic;

/// <summary>
/// The host's titles (UEGSS2CTitleList, PlayerAddTitle, PlayerDelTitle) and the one shown
/// (PlayerChangeTitle). Also turns a shown-title id of any player into its title info.
/// </summary>
public class UETitleMan
{
    static UETitleMan msInstance = null;

    Dictionary<uint, UETitleInfo> mTitles = new Dictionary<uint, UETitleInfo>();
    uint mCurTitle = 0;

    public static UETitleMan Get()
    {
        if (msInstance == null)
        {
            msInstance = new UETitleMan();
        }
        return msInstance;
    }

    public uint CurTitle
    {
        get { return mCurTitle; }
    }

    public Dictionary<uint, UETitleInfo> GetTitles()
    {
        return mTitles;
    }

    public void getList(UEGSS2CTitleList cmd)
    {
        mTitles.Clear();
        for (int i = 0; cmd.titles != null && i < cmd.titles.Length; i++)
        {
            UETitleInfo info = new UETitleInfo();
            info.id = (uint)cmd.titles[i].title;
            info.expireTime = cmd.titles[i].expire_time;
            mTitles[info.id] = info;
        }
        mCurTitle = (uint)cmd.cur_title;
    }

    public void AddTitle(UEGSS2CPlayerAddTitle cmd)
    {
        UETitleInfo info = new UETitleInfo();
        info.id = (uint)cmd.title;
        info.expireTime = cmd.expire_time;
        mTitles[info.id] = info;
        // a new title: its badge until the title page is seen
        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Title, true);
        }
    }

    public void DeleteTitle(UEGSS2CPlayerDelTitle cmd)
    {
        mTitles.Remove((uint)cmd.title);
        if (mCurTitle == (uint)cmd.title)
        {
            mCurTitle = 0;
        }
    }

    public void setCurTitle(long titleID)
    {
        mCurTitle = (uint)titleID;
    }

    // The host's own record of the title, or a plain one for another player's; null for none (0).
    public UETitleInfo getTitleInfo(long titleID)
    {
        if (titleID <= 0)
        {
            return null;
        }
        UETitleInfo info;
        if (mTitles.TryGetValue((uint)titleID, out info))
        {
            return info;
        }
        info = new UETitleInfo();
        info.id = (uint)titleID;
        return info;
    }
}
