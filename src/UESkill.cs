/*
 * Wraps a skill essence looked up by id, with static helpers that read essence fields or texts
 * without an instance. CreateSkill is the only way to build one, and it refuses ids that are not
 * positive or have no essence. During a cast, SetCurrProcessIndex sets the stage that the act name
 * methods use when given a negative perform. A stage out of range is clamped to the nearest end of
 * the name and time arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A skill of a player or object: its essence (SkillExpTypes.SKILL_ESSENCE), the base level the
/// host learned, and, while it plays, the perform stage and action variant the server sent.
/// </summary>
public class UESkill
{
    public enum SKILL_CLASS
    {
        POSITIVE = 0,
        PASSIVE = 1,
    }

    private SkillExpTypes.SKILL_ESSENCE mEssence;
    private int mBaseLevel = 0;
    private int mActParam = 0;          // action variant of the current cast
    private int mCurrProcessIndex = 0;  // perform stage of the current cast

    public int ID
    {
        get { return mEssence != null ? (int)mEssence.id : 0; }
    }

    private UESkill(SkillExpTypes.SKILL_ESSENCE essence)
    {
        mEssence = essence;
    }

    // Null for an id with no essence
    public static UESkill CreateSkill(int id)
    {
        SkillExpTypes.SKILL_ESSENCE essence = GetEssence(id);
        if (essence == null)
        {
            return null;
        }
        return new UESkill(essence);
    }

    public static SkillExpTypes.SKILL_ESSENCE GetEssence(int id)
    {
        // Ids of 0 or below never reach the essence table.
        if (id <= 0)
        {
            return null;
        }
        return SkillExpTypes.GetEssence((uint)id);
    }

    public SkillExpTypes.SKILL_ESSENCE GetEssence()
    {
        return mEssence;
    }

    public static bool IsInstant(SkillExpTypes.SKILL_ESSENCE essence)
    {
        return essence != null && essence.is_instant != 0;
    }

    public bool IsInstant()
    {
        return IsInstant(mEssence);
    }

    public bool InPositiveClass()
    {
        return mEssence != null && mEssence.skill_class == (int)SKILL_CLASS.POSITIVE;
    }

    public static string GetIconName(uint id)
    {
        // An id above int.MaxValue becomes a negative int here, so it gives no essence.
        SkillExpTypes.SKILL_ESSENCE essence = GetEssence((int)id);
        return essence != null ? UIUtility.GetIconName(essence.icon) : string.Empty;
    }

    public static int GetSkillLevelMax(uint id)
    {
        SkillExpTypes.SKILL_ESSENCE essence = GetEssence((int)id);
        return essence != null ? essence.max_level : 0;
    }

    /// <summary>
    /// The texts of a skill at a level; "{0}" in a description stands for the level.
    /// </summary>
    public static void GetDesc(int id, int level, out string desc, out string compDesc, out string name, out string attackType,
        out string actionName, out string position, out bool useDetail, out string descDetail)
    {
        // Every out value starts empty, so a missing essence or data manager leaves all strings
        // empty and useDetail false.
        desc = compDesc = name = attackType = actionName = position = descDetail = string.Empty;
        useDetail = false;
        SkillExpTypes.SKILL_ESSENCE essence = GetEssence(id);
        DataMan dataMan = UEGlobal.GetDataMan();
        if (essence == null || dataMan == null)
        {
            return;
        }
        name = dataMan.GetSkillTextByID(essence.name_id);
        desc = FormatLevel(dataMan.GetSkillTextByID(essence.desc_id), level);
        compDesc = FormatLevel(dataMan.GetSkillTextByID(essence.comp_desc_id), level);
        // attack_type and position are appended to a key prefix, e.g. attack_type 2 reads the
        // string SKILL_ATTACK_TYPE_2.
        attackType = UEGlobal.GetString("SKILL_ATTACK_TYPE_" + essence.attack_type);
        position = UEGlobal.GetString("SKILL_POSITION_" + essence.position);
        // The first act name, whatever the stage.
        actionName = essence.act_names.Length > 0 ? essence.act_names[0] : string.Empty;
        // A detail_desc_id of 0 means no detailed text.
        useDetail = essence.detail_desc_id != 0;
        if (useDetail)
        {
            descDetail = FormatLevel(dataMan.GetSkillTextByID(essence.detail_desc_id), level);
        }
    }

    private static string FormatLevel(string text, int level)
    {
        // Every {0} is replaced, e.g. "Deals {0} hits" at level 3 gives "Deals 3 hits"; null or
        // empty text gives an empty string.
        return string.IsNullOrEmpty(text) ? string.Empty : text.Replace("{0}", level.ToString());
    }

    public int GetBaseLevel()
    {
        return mBaseLevel;
    }

    public void SetBaseLevel(int level)
    {
        mBaseLevel = level;
    }

    public void SetParam(int actParam)
    {
        mActParam = actParam;
    }

    public void SetCurrProcessIndex(int index)
    {
        mCurrProcessIndex = index;
    }

    // perform -1 is the current stage
    private int GetStage(int perform)
    {
        // Any negative perform, not only -1, picks the current stage.
        return perform >= 0 ? perform : mCurrProcessIndex;
    }

    private static string PickName(string[] names, int stage)
    {
        if (names == null || names.Length == 0)
        {
            return string.Empty;
        }
        // e.g. three names with stage 5 give names[2], and a negative stage gives names[0].
        return names[Mathf.Clamp(stage, 0, names.Length - 1)];
    }

    public string GetActName(int perform)
    {
        return mEssence != null ? PickName(mEssence.act_names, GetStage(perform)) : string.Empty;
    }

    public string GetServantActName(int perform)
    {
        return mEssence != null ? PickName(mEssence.servant_act_names, GetStage(perform)) : string.Empty;
    }

    public string GetFollowingActName(int perform)
    {
        return mEssence != null ? PickName(mEssence.following_act_names, GetStage(perform)) : string.Empty;
    }

    public string GetVictimActName(int perform)
    {
        // perform is not used: the victim action is the same at every stage.
        return mEssence != null ? mEssence.victim_act_name : string.Empty;
    }

    /// <summary>
    /// ms of one perform stage; -1 gives the whole skill.
    /// </summary>
    public int GetActTime(int perform)
    {
        if (mEssence == null || mEssence.act_times.Length == 0)
        {
            return 0;
        }
        if (perform < 0)
        {
            // e.g. act_times {300, 500} give 800 for perform -1.
            int total = 0;
            for (int i = 0; i < mEssence.act_times.Length; i++)
            {
                total += mEssence.act_times[i];
            }
            return total;
        }
        // With the same times, perform 1 or 4 gives 500 and perform 0 gives 300.
        return mEssence.act_times[Mathf.Clamp(perform, 0, mEssence.act_times.Length - 1)];
    }

    // Servant and following play along with the host, so their stages last as long
    public int GetServantActTime(int perform)
    {
        return GetActTime(perform);
    }

    public int GetFollowingActTime(int perform)
    {
        return GetActTime(perform);
    }
}
