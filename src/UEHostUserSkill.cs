/*
 * Tracks the host's learned skills in a dictionary keyed by skill id and casts skills from
 * shortcuts. InitSkillMap rebuilds the dictionary from a full list and OnHostLearnSkill applies
 * single updates, both through AddSkill.
 */
using System.Collections.Generic;
using IMS.Lua;
using UnityEngine.Scripting;
using UnityEngine.Scripting.Lua;
using UnityEngine;

public class UEHostUserSkill
{
    /// <summary>
    /// One UESkill per learned id, created once in the constructor.
    /// </summary>
    Dictionary<int, UESkill> mLearnedSkillDic;

    public UEHostUserSkill()
    { 
        mLearnedSkillDic = new Dictionary<int, UESkill>();
    }
	
	public void InitSkillMap(UEGSS2CHostSkillData.SkillData[] data) {
		// Cleared first so the list replaces earlier data; an id already in the map is logged and
		// skipped.
		mLearnedSkillDic.Clear();
		for (int i = 0; i < data.Length; ++i)
        {
			if (mLearnedSkillDic.ContainsKey(data[i].idSkill))
            {
				BelraVex.UELogMan.LogError("contains the same skill, id = " + data[i].idSkill, BelraVex.LoggerFile.LF_DEFAULT);
			}
            else 
            {
				AddSkill(data[i].idSkill, data[i].level);
			}
		}

		return;
	}
	
	public void OnHostLearnSkill(ushort idSkill, byte level)
    {
		AddSkill(idSkill, level);		
	}

    public UESkill GetPositiveSkillByID(int id)
    {
        // Id 0 returns null without a lookup; skills outside the positive class also give null.
        if (id == 0)
        {
            return null;
        }

        UESkill skill = GetSkill(id);
        if (skill != null && skill.InPositiveClass())
        {
            return skill;
        }
        return null;
    }

    public int GetCommonLevel()
    {
        return 0;
    }
	
	public UESkill GetSkill(int id)
    {
		UESkill temp = null;
		mLearnedSkillDic.TryGetValue(id, out temp);
		return temp;
	}

	[Preserve]
    public bool ApplySkillShortcut(int idSkill, bool showHint)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return false;
        }

        // Check if player in mount
        if (player.MountID > 0)
        {
            // While mounted, a ride-off request is sent and the skill id is stored in skillToCast
            // instead of casting; without a host user the skill is cast at once.
            UEHostUser host = UEGlobal.GetHostUser();
            if (host != null)
            {
                host.HostMount.RequestMount((int)MountAction.RIDE_OFF, (int)player.MountID);
                player.skillToCast = idSkill;
                BelraVex.UELogMan.LogError("Mount Off-------Cast Skill", BelraVex.LoggerFile.LF_DEFAULT);
            }
            else
            {
                player.skillHandeler.CastSkill(idSkill, false, 0, showHint);
            }
        }
        else
        {
            player.skillHandeler.CastSkill(idSkill, false, 0, showHint);
        }
        // True whenever a host player exists, whether the skill was cast or only stored behind the
        // dismount.
        return true;
    }

	[Preserve]
	public int GetSkillLevel( int id )
    {
        UESkill skill = GetSkill(id);
        if (skill != null)
        {
            // Unlearned ids give level 0.
            return skill.GetBaseLevel();
        }
        return 0;
    }

	private void AddSkill(int idSkill, byte level)
    {
		if (mLearnedSkillDic == null) {
			return;
		}
		
		// A positive level adds the skill or updates its base level; level 0 removes it.
		if (level > 0) { // add
			if (mLearnedSkillDic.ContainsKey(idSkill)) {
				UESkill tempSkill = null;
				mLearnedSkillDic.TryGetValue(idSkill, out tempSkill);
				if (tempSkill != null) {
					tempSkill.SetBaseLevel(level);
				}
			}
			else {
				// When CreateSkill returns null, the id is logged and not stored.
				UESkill newSkill = UESkill.CreateSkill(idSkill);
				if (newSkill != null)
                {
					newSkill.SetBaseLevel(level);
					mLearnedSkillDic.Add(idSkill, newSkill);
				} else {
					BelraVex.UELogMan.LogError("can not create skill, id = " + idSkill, BelraVex.LoggerFile.LF_DEFAULT);
				}
			}
		}else { //remove
			if (mLearnedSkillDic.ContainsKey(idSkill)) {
				mLearnedSkillDic.Remove(idSkill);
			}
		}
	}
}
