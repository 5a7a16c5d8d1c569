using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A skill button's shortcut: a combo chain of the rune skills of one slot. The first skill has no
/// premise; each other one comes next once its premise skill was cast, for
/// premiseSkillActiveTime ms. Execute casts the skill that is due.
/// </summary>
public class UEShortcutSkill : UEShortcut
{
    private Dictionary<int, ShortcutCellData> mCells = new Dictionary<int, ShortcutCellData>();
    private int mLastCastSkill = 0;
    private float mLastCastTime = 0;

    public UEShortcutSkill(RuneSkill runeSkill)
    {
        if (runeSkill == null)
        {
            return;
        }
        for (int i = 0; i < runeSkill.skillCellList.Count; i++)
        {
            RuneSkillCell cell = runeSkill.skillCellList[i];
            if (cell != null && !mCells.ContainsKey(cell.skillId))
            {
                mCells.Add(cell.skillId, new ShortcutCellData(cell));
            }
        }
        if (mCells.Count == 0 && runeSkill.defaultSkillId > 0)
        {
            RuneSkillCell cell = new RuneSkillCell();
            cell.skillId = runeSkill.defaultSkillId;
            mCells.Add(cell.skillId, new ShortcutCellData(cell));
        }
    }

    public Dictionary<int, ShortcutCellData> GetShortcutCellDic()
    {
        return mCells;
    }

    // The last skill of the chain: none follows it
    public bool IsEndSkill(int skillId)
    {
        foreach (KeyValuePair<int, ShortcutCellData> kv in mCells)
        {
            if (kv.Value.baseData.premiseSkillId == skillId && kv.Key != skillId)
            {
                return false;
            }
        }
        return true;
    }

    private int GetDueSkillId()
    {
        int root = 0;
        float now = Time.realtimeSinceStartup;
        foreach (KeyValuePair<int, ShortcutCellData> kv in mCells)
        {
            RuneSkillCell cell = kv.Value.baseData;
            if (mLastCastSkill != 0 && cell.premiseSkillId == mLastCastSkill
                && (now - mLastCastTime) * 1000 <= cell.premiseSkillActiveTime)
            {
                return kv.Key;
            }
            if (root == 0 && (cell.premiseSkillId == 0 || !mCells.ContainsKey(cell.premiseSkillId)))
            {
                root = kv.Key;
            }
        }
        return root;
    }

    /// <summary>
    /// The host's learned skill that is due now; null when the host hasn't learned it.
    /// </summary>
    public UESkill GetSkill()
    {
        UEHostUserSkill userSkill = UEGlobal.GetHostUserSkill();
        int id = GetDueSkillId();
        return userSkill != null && id != 0 ? userSkill.GetSkill(id) : null;
    }

    public override void Execute()
    {
        UEHostUserSkill userSkill = UEGlobal.GetHostUserSkill();
        int id = GetDueSkillId();
        if (userSkill == null || id == 0)
        {
            return;
        }
        if (userSkill.ApplySkillShortcut(id, true))
        {
            mLastCastSkill = id;
            mLastCastTime = Time.realtimeSinceStartup;
        }
    }
}
