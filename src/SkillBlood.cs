/*
 * Tracks the host player's blood skills and runes on the client, and checks whether skill
 * perfusion can be afforded. UESkillBloodMan builds one UESkillBlood per configured slot from the
 * profession's class config. The slots are laid out as stages, each holding a base skill followed
 * by its rune slots. The manager then fills in levels from the host skill data and the spare skill
 * lists. Perfusion state arrives in server replies to a query command and is kept in one info
 * object. Tick sends the query again once the refresh interval has passed, and isWaitingCmd holds
 * off further queries until a matching reply clears it.
 */
using System;
using Network.Packet.ServerPacket;
using Network.Packet.ClientPacket;


/// <summary>
/// One blood skill slot. The ID and premise data come from the config entry and fall back to 0 when
/// that entry is null. The level is stored here and is set by the manager.
/// </summary>
public class UESkillBlood : UESkillBase
{
	private CHARACTER_CLASS_CONFIG.BLOOD_SKILL mSkillConf;
    /// <summary>
    /// Fixed at construction by the manager from the slot position; it never changes afterwards.
    /// </summary>
    private bool isRune;
    private int level;

	public UESkillBlood(CHARACTER_CLASS_CONFIG.BLOOD_SKILL skillConf, bool bRune)
	{
		mSkillConf = skillConf;
        isRune = bRune;
	}
	
    /// <summary>
    /// InitSkillMap sets this to true for rune entries and false for base entries, and
    /// InitSpareSkill sets it to false.
    /// </summary>
    public bool Active
    {
        get;
        set;
    }
    public override bool IsRune()
    {
        return isRune;
    }

    public override int GetSkillID()
	{
		if (mSkillConf != null)
		{
			return mSkillConf.skill_id;
			}
		return 0;
	}

	public override int GetSkillLevel()
	{
        return level;
	}

    public void SetSkillLevel(int skillLevel)
    {
        if (skillLevel != level)
        {
            level = skillLevel;
        }
    }
    public override int GetPreSkillID()
    {
        if (mSkillConf != null)
        {
            return mSkillConf.premise_skill_id;
        }

        return 0;
    }
    /// <summary>
    /// Asks the global blood skill manager for the premise skill's level; an ID that the manager
    /// holds no slot for yields 0. The result is -1 only when that manager is absent. CanUnlock
    /// compares this value against GetNeedPreSkillLevel.
    /// </summary>
    public override int GetPreSkillLevel()
    {
        if (UEGlobal.GetSkillBloodMan() != null)
        {
            return UEGlobal.GetSkillBloodMan().GetSkillLevel(GetPreSkillID());
        }

        return -1;
    }
    public override int GetNeedPreSkillLevel()
    {
        if (mSkillConf != null)
        {
            return mSkillConf.premise_skill_level;
        }

        return 0;
    }

    /// <summary>
    /// Looks up the skill table's maximum level for this skill's ID.
    /// </summary>
    public int GetMaxLevelLimit()
    {
        return UESkill.GetSkillLevelMax((UInt32)mSkillConf.skill_id);

    }
}


/// <summary>
/// Owns the slot array built from the class config and the single perfusion state record. It
/// answers lookups by ID or index and decides whether perfusion costs can be met.
/// </summary>
public class UESkillBloodMan
{
	private UESkillBlood[] mBloodSkills;
	private CHARACTER_CLASS_CONFIG mConf;
    private BLOOD_PERFUSION_CONFIG mconfig;
    /// <summary>
    /// The value -1 in cur_skill_type means no server state has been received yet; IsCanFuse and
    /// UpdateSkillPerfusionTime both treat that as nothing to do.
    /// </summary>
    private DlgSkillPerfusion.SkillPerfusionInfo curSkillPerfusionInfo = new DlgSkillPerfusion.SkillPerfusionInfo();
    /// <summary>
    /// Set from the moment a query is sent until a reply with matching current and chosen skill
    /// types arrives; while it is set, UpdateSkillPerfusionTime sends no further query.
    /// </summary>
    private bool isWaitingCmd;

    public UESkillBloodMan() { }

    /// <summary>
    /// Loads the perfusion config on first access and caches it once it is non-null. If the lookup
    /// returns null or another type, the as cast yields null and the lookup is repeated on the next
    /// access.
    /// </summary>
    private BLOOD_PERFUSION_CONFIG perfusion_config
    {
        get
        {
            if (mconfig == null)
            {
                DATA_TYPE dt;
                mconfig = UEGlobal.GetDataMan().GetData(10603u, ID_SPACE.ID_SPACE_CONFIG, out dt) as BLOOD_PERFUSION_CONFIG;
                return mconfig;
            }
            return mconfig;
        }
    }

    /// <summary>
    /// Only marks the perfusion state as unknown; the skill slots are built later by InitSkillMap.
    /// </summary>
    public bool Init()
	{
        curSkillPerfusionInfo.cur_skill_type = -1;

		/* do nothing, because profession is not known at this point*/
		return true;
	}

    /// <summary>
    /// Resets the state and sends a query, and sets isWaitingCmd first so that Tick cannot issue a
    /// second query before the reply arrives.
    /// </summary>
    public void InitSkillPerfusion()
    {
        curSkillPerfusionInfo.cur_skill_type = -1;
        isWaitingCmd = true;
        UEC2SCmd.SkillPerfusion((int)DlgSkillPerfusion.PerFusionOperationType.Query, -1); 
    }

	/// <summary>
	/// Rebuilds the slot array on every call, so earlier levels and Active flags are discarded. It
	/// must run before InitSpareSkill, because GetSkillByID finds nothing while mBloodSkills is
	/// null. Skills that are not passive, or have no slot, are ignored.
	/// </summary>
	public void InitSkillMap(UEGSS2CHostSkillData.SkillData[] data)
	{
		InitBloodSkills();
	
		for (int i = 0; i < data.Length; i++)
        {
            if (UEGlobal.GetSkillMan().IsPassiveSkill((UInt32)data[i].idSkill))
            {
                UESkillBlood blood = GetSkillByID(data[i].idSkill);
                if (blood != null)
                {
                    blood.SetSkillLevel(data[i].level);
                    blood.Active = blood.IsRune() ? true : false;
                }
            }
		}
    }

    /// <summary>
    /// Copies the non-rune entries, in slot order, into a fixed four-element array, and positions
    /// it does not fill stay null. Example: with 3 stages and 2 runes, slots 0, 3 and 6 go to
    /// positions 0 to 2, and position 3 stays null.
    /// </summary>
    public UESkillBlood[] GetSkills()
    {
        UESkillBlood[] skills = new UESkillBlood[4];
        int count = 0;
        for (int i = 0; i < mBloodSkills.Length; i++)
        {
            if (!mBloodSkills[i].IsRune())
            {
                skills[count] = mBloodSkills[i];
                count++;
            }
        }

        return skills;
        
    }
    
	/// <summary>
	/// Spare skills get their level but are always marked inactive, which overrides whatever
	/// InitSkillMap set for the same ID.
	/// </summary>
	public void InitSpareSkill(UEGSS2CSpareBloodSkills.SkillData[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (UEGlobal.GetSkillMan().IsPassiveSkill((UInt32)data[i].id))
            {
                UESkillBlood blood = GetSkillByID(data[i].id);
                if (blood != null)
                {
                    blood.SetSkillLevel(data[i].level);
                    blood.Active = false;
                }
            }
        }
    }

    public void OnBloodPerfusionCmd(UEGSS2CBloodPerfusionInfo cmd)
    {
        if (cmd == null)
        {
            return;
        }

        // Replies whose current and chosen skill types differ are dropped, and isWaitingCmd stays
        // set, so Tick sends no new query until a matching reply arrives.
        if (cmd.cur_skill_type != cmd.choose_skill_type)
        {
            return;
        }

        isWaitingCmd = false;

        curSkillPerfusionInfo.cur_skill_type = cmd.cur_skill_type;
        curSkillPerfusionInfo.cur_choose_skill_addon = cmd.choose_skill_addon;
        curSkillPerfusionInfo.cur_choose_skill_perfusion_times = cmd.choose_skill_perfusion_times;
        curSkillPerfusionInfo.cur_choose_skill_type = cmd.choose_skill_type;
        curSkillPerfusionInfo.cur_perfusion_value = cmd.cur_perfusion_value;
        curSkillPerfusionInfo.last_refresh_skill_time = cmd.last_refresh_skill_time;
    }
	
	/// <summary>
	/// Rereads the profession config only when a host player exists; otherwise mConf keeps its
	/// previous value. With no config at all, mBloodSkills is left unchanged.
	/// </summary>
	private bool InitBloodSkills()
	{
		if (UEGlobal.GetHostPlayer() != null)
        {
            mConf = UEDataUtil.GetCharacterClassConfig(UEGlobal.GetHostPlayer().Profession);
		}

		if (mConf != null)
		{
			mBloodSkills = new UESkillBlood[GetBloodSkillNum()];

			for (int i = 0; i < mBloodSkills.Length; i++)
            {
                // Slots beyond the end of the config's blood_skill array stay null, which is why
                // lookups skip null entries.
                if (i >= 0 && i < mConf.blood_skill.Length)
                {
                    // A slot is a base skill when its index is a multiple of rune_num + 1, and a
                    // rune otherwise. Example: with rune_num 2, indices 0, 3 and 6 are base
                    // skills, and 1, 2, 4, 5, 7 and 8 are runes.
                    mBloodSkills[i] = new UESkillBlood(mConf.blood_skill[i], i % (GetRuneNum() + 1) == 0 ? false : true);
                }

			}
		}

		return true;
	}

    /// <summary>
    /// delTime is not used; each tick only checks whether the perfusion refresh time has passed.
    /// </summary>
    public void Tick(UInt32 delTime)
    {
        UpdateSkillPerfusionTime(); 
    }

	
	public int GetStageNum()
	{
		if (mConf != null)
		{
			return mConf.blood_skill_stage_num;
			}
		return -1;
		}
	
	public int GetRuneNum()
	{
		if (mConf != null)
		{
			return mConf.blood_skill_rune_num;
			}
		return -1;
	}

	/// <summary>
	/// The slot count is stages multiplied by (runes + 1). Example: 3 stages with 2 runes gives 9
	/// slots. With no config, both getters return -1, which gives -1 × 0 = 0.
	/// </summary>
	public int GetBloodSkillNum()
	{
        return GetStageNum() * (GetRuneNum() + 1);
	}
	
	/// <summary>
	/// Entries left null by InitBloodSkills are skipped.
	/// </summary>
	public UESkillBlood GetSkillByID(int skillID)
	{
		if (mBloodSkills != null)
		{
			for (int i = 0; i < mBloodSkills.Length; i++)
			{
				if (mBloodSkills[i] != null && mBloodSkills[i].GetSkillID() == skillID)
				{
					return mBloodSkills[i];
				}
			}
		}
		return null;
	}

	public UESkillBlood GetBloodSkillByIndex(int index)
	{
		if (mBloodSkills != null && index >= 0 && index < mBloodSkills.Length)
		{
		    return mBloodSkills[index];
		}
		return null;
	}

    /// <summary>
    /// Returns 0 for an ID with no slot, the same value a locked skill reports.
    /// </summary>
    public int GetSkillLevel(int skillId)
    {
        UESkillBlood skillBlood = GetSkillByID(skillId);
        if (skillBlood == null)
        {
            return 0;
        }

        return skillBlood.GetSkillLevel();
    }

    /// <summary>
    /// Applies a level learned from the server. If the blood skill dialog exists, it plays the
    /// level-up sound above level 1 and the unlock sound at level 1 or below. Unknown IDs are
    /// ignored silently.
    /// </summary>
    public void LearnSkillRe(UInt16 skillId, int level)
    {
        UESkillBlood blood = GetSkillByID(skillId);
        if (blood != null)
        {
            blood.SetSkillLevel(level);

            DlgSkillBlood dlgSkillBlood = UEGlobal.GetUIMan().GetDialog<DlgSkillBlood>();
            if (dlgSkillBlood != null)
            {
                if (level > 1)
                {
                    dlgSkillBlood.playLevelUpSound();
                }
                else
                {
                    dlgSkillBlood.playUnlockSound();
                }
            }
        }
    }

    public bool IsRuneActived(int skillId)
    {
        UESkillBlood skillBlood = GetSkillByID(skillId);
        if (skillBlood == null)
        {
            return false;
        }

        return skillBlood.IsRune() && skillBlood.IsActived();
    }

    /// <summary>
    /// Returns the first config entry, in config order, that shares the given skill's premise skill
    /// ID but has a different skill ID. It returns 0 when there is no config, the ID has no slot,
    /// or no other entry matches.
    /// </summary>
    public UInt32 GetRelateRune(UInt32 runeID)
    {
        if (mConf == null)
        {
            return 0;
        }


        UESkillBlood skillBlood = GetSkillByID((int)runeID);
        if (skillBlood == null)
        {
            return 0;
        }

        for (int i = 0; i < mConf.blood_skill.Length; i++)
        {
            if (skillBlood.GetPreSkillID() == mConf.blood_skill[i].premise_skill_id
                && skillBlood.GetSkillID() != mConf.blood_skill[i].skill_id)
            {
                return (UInt32)mConf.blood_skill[i].skill_id;
            }
        }

        return 0;
    }
    
    /// <summary>
    /// Stops at the first non-null slot that could be unlocked while locked, or upgraded otherwise.
    /// </summary>
    public bool CanUnlockOrUpgrade()
    {
        for (int i = 0; i < mBloodSkills.Length; i++)
        {
            if (mBloodSkills[i] != null)
            {
                if (mBloodSkills[i].CanUnlockOrUpgrade())
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool CanDoSkillPerfusion()
    {
        return IsCanFuse(); 
    }
    /// <summary>
    /// Checks the following in order: that server state is known, that the config exists, both cost
    /// items, money, that the fill value is not at its maximum, and that the addon is below the
    /// last tier's cap.
    /// </summary>
    private bool IsCanFuse()
    {
        if (curSkillPerfusionInfo == null || curSkillPerfusionInfo.cur_skill_type < 0)
        {
            return false; 
        }
        int prof = 0;
        int branch = 0;
        // Branch and profession are each made zero-based, clamped at 0, and combined into an index
        // into the cost item ID arrays. Example: profession 3 with branch 2 gives 2 × 2 + 1 = 5.
        branch = UEGlobal.GetHostPlayer().Branch;
        if (branch <= 0)
        {
            branch = 0;
        }
        else
        {
            branch--;
        }
        prof = UEGlobal.GetHostPlayer().Profession;
        if (prof <= 0)
        {
            prof = 0;
        }
        else
        {
            prof--; 
        }

        if (perfusion_config == null)
        {
            return false;
        }

        int index = prof * 2 + branch;
        float[] level_coeff = perfusion_config.filling_level_coefficient;
        float[] times_coeff = perfusion_config.filling_times_coefficient;

        // Each coefficient array needs at least three entries: entries 0 and 1 scale the two item
        // costs, and entry 2 scales money.
        if (level_coeff == null || times_coeff == null || level_coeff.Length <= 2 || times_coeff.Length <= 2)
        {
            return false;
        }
        int cur_fusion_level = GetPerfusionLevel(curSkillPerfusionInfo.cur_choose_skill_addon);
      
        // Both cost items must have an ID for this index; if either entry is missing, the check
        // fails.
        for (int i = 0; i < 2; ++i)
        {
            if (index >= 0 &&  perfusion_config != null && perfusion_config.costItems[i] != null && perfusion_config.costItems[i].id != null && index < perfusion_config.costItems[i].id.Length)
            {
                int item_num = (UEGlobal.GetHostPackSet() != null) ? UEGlobal.GetHostPackSet().GetItemNum((UInt32)perfusion_config.costItems[i].id[index], true) : 0;
                // The required count grows with the perfusion count and the perfusion level.
                // Adding 0.501 before truncating rounds the value. Example: num 10, times
                // coefficient 0.1 with 3 perfusions, and level coefficient 0.2 at level 2 give 10
                // × 1.7 = 17, and 17.501 truncates to 17.
                int need_num = (int)((perfusion_config.costItems[i].num * (1 + times_coeff[i] * curSkillPerfusionInfo.cur_choose_skill_perfusion_times + level_coeff[i] * cur_fusion_level)) + 0.501f);

                if (item_num < need_num)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        // money
        Int64 need_money = (int)(perfusion_config.perfusion_cost_money * (1 + times_coeff[2] * curSkillPerfusionInfo.cur_choose_skill_perfusion_times + level_coeff[2] * cur_fusion_level) + 0.501f);
        Int64 has_money = UEGlobal.GetHostTreasure().Money;

        // need_money uses the same formula with perfusion_cost_money and the index 2 coefficients.
        if (need_money > has_money)
        {
            return false;
        }

        // sync with max addon
        if (curSkillPerfusionInfo != null && curSkillPerfusionInfo.cur_perfusion_value == perfusion_config.max_filling_value)
        {
            return false;
        }

        // The last tier's max_addon acts as the cap; at or above it, no further fusion is allowed.
        int max_addon = perfusion_config.fillingLevelUps[perfusion_config.fillingLevelUps.Length - 1].max_addon;
        if (curSkillPerfusionInfo.cur_choose_skill_addon >= max_addon)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Requires server state, config, an addon below the last tier's cap, and a perfusion value
    /// other than 0.
    /// </summary>
    private bool IsCanPerfusion()
    {
        if (curSkillPerfusionInfo == null)
        {
            return false; 
        }

        if (perfusion_config == null)
        {
            return false;
        }
        // sync with fuse
        int max_addon = perfusion_config.fillingLevelUps[perfusion_config.fillingLevelUps.Length - 1].max_addon;
        if (curSkillPerfusionInfo.cur_choose_skill_addon >= max_addon)
        {
            return false;
        }
        if (curSkillPerfusionInfo.cur_perfusion_value == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps an addon value to a 1-based tier: the first tier whose max_addon is at least the value.
    /// Example: with caps 100, 250 and 500, a value of 180 gives 2, 600 gives 3 (the tier count),
    /// and 0 gives 1. Without config, the result is 1.
    /// </summary>
    private int GetPerfusionLevel(int value)
    {
        if (perfusion_config == null)
        {
            return 1;
        }
        for (int i = 0; i < perfusion_config.fillingLevelUps.Length; ++i)
        {
            int added = perfusion_config.fillingLevelUps[i].max_addon;
            if (value <= added)
            {
                return i + 1;
            }

        }

        return perfusion_config.fillingLevelUps.Length;
    }
    /// <summary>
    /// Does nothing while the perfusion dialog exists. Otherwise, once the last refresh time plus
    /// the interval is earlier than the server stamp, it sends one query. Example: last refresh
    /// 1000, interval 300, server stamp 1301 gives dlt -1, so a query is sent; at 1300, dlt is 0
    /// and nothing is sent.
    /// </summary>
    private void UpdateSkillPerfusionTime()
    {
        DlgSkillPerfusion dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillPerfusion>();
        if (dlg != null)
        {
            return; 
        }
        if (perfusion_config != null && curSkillPerfusionInfo != null && curSkillPerfusionInfo.cur_skill_type >= 0 && !isWaitingCmd)
        {
            int this_time = perfusion_config.refresh_skill_type_interval + curSkillPerfusionInfo.last_refresh_skill_time;
            int dlt = this_time - UEGlobal.GetGame().GetCurServStampTime();
            if (dlt < 0)
            {
                isWaitingCmd = true;
                UEC2SCmd.SkillPerfusion((int)DlgSkillPerfusion.PerFusionOperationType.Query, -1); 
            }
        }
    }
}
