using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's skill bars: the normal bar, built from the shortcut set of the host's profession
/// and branch (each button's default rune), and the bar a changed shape puts in its place. It
/// rebuilds the normal bar when the host changes branch, and keeps when each skill was last used.
/// </summary>
public class UEShortcutMan
{
    // buttons of a bar
    public const int SHORTCUT_COUNT = 6;

    private static UEShortcutMan msInstance;

    private UEShortcutSet mNormalSet = new UEShortcutSet();
    private UEShortcutSet mChangedSet = new UEShortcutSet();
    private Dictionary<int, float> mUseTime = new Dictionary<int, float>();
    private int mProfession = -1;
    private int mBranch = -1;

    public static UEShortcutMan Get()
    {
        if (msInstance == null)
        {
            msInstance = new UEShortcutMan();
        }
        return msInstance;
    }

    public UEShortcutSet GetNormalSCSet()
    {
        return mNormalSet;
    }

    public UEShortcutSet GetChangedSCSet()
    {
        return mChangedSet;
    }

    // The skill shortcut of a button of the set, from its default rune
    private static UEShortcut CreateSkillShortcut(int btnId, SkillShortcutSet set)
    {
        SkillMacro macro = set != null ? set.GetSkillMacro(btnId) : null;
        RuneSkill rune = macro != null ? macro.GetRuneSkill(0) : null;
        return rune != null ? new UEShortcutSkill(rune) : null;
    }

    public void Init()
    {
        mNormalSet.RemoveAllShortcuts();
        mChangedSet.RemoveAllShortcuts();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }
        mProfession = host.Profession;
        mBranch = host.Branch;
        UESkillShortcutConfig config = UEGlobal.GetXmlConfigMan() != null ? UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut) : null;
        SkillShortcutSet set = config != null ? config.GetSkillShortcutByProfessionAndBranch(mProfession, mBranch) : null;
        for (int i = 0; i < SHORTCUT_COUNT; i++)
        {
            mNormalSet.SetShortcut(i, CreateSkillShortcut(i, set));
        }
    }

    public void CreateChangedSkillShortcut(int btnId, SkillShortcutSet set)
    {
        mChangedSet.SetShortcut(btnId, CreateSkillShortcut(btnId, set));
    }

    // The skill was used now
    public void SetShortcutTime(int skillId)
    {
        mUseTime[skillId] = Time.realtimeSinceStartup;
    }

    // Seconds since the skill was last used, below 0 when never
    public float GetShortcutTime(int skillId)
    {
        float time;
        return mUseTime.TryGetValue(skillId, out time) ? Time.realtimeSinceStartup - time : -1f;
    }

    public void Tick()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && (host.Profession != mProfession || host.Branch != mBranch))
        {
            Init();
        }
    }
}
