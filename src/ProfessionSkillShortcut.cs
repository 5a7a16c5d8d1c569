/*
 * Plain data classes for per-profession skill shortcuts, linked by ids and dictionary keys. A
 * ProfessionSkillShortcut maps keys to ProfessionBranch pages, and each page names a shortcut set
 * id. A SkillShortcutSet maps button ids to SkillMacro entries, and each macro maps rune positions
 * to a RuneSkill with its list of RuneSkillCell records. Both lookup methods return null when the
 * key is absent instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UEngine;

public class ProfessionSkillShortcut
{
	public int professionId;
	public String name;
	public Dictionary<int, ProfessionBranch> shortCuts = new Dictionary<int, ProfessionBranch>();
}


/// <summary>
/// 玩家对应分页的快捷键信息
/// </summary>
public class ProfessionBranch
{
	public int branch; //分页1、分页2、分页3
	/// <summary>
	/// The page holds only an id, not a reference, so the matching SkillShortcutSet must be found
	/// separately by comparing its id field.
	/// </summary>
	public int shortcutsetID; //对应技能按钮组集合的id
}

public class SkillShortcutSet
{
	public int id;
	public Dictionary<int, SkillMacro> skillMacroDic = new Dictionary<int, SkillMacro>();
	
	public SkillMacro GetSkillMacro(int btnID)
	{
		SkillMacro skillMacro;
		if (skillMacroDic.TryGetValue(btnID, out skillMacro))
		{
			return skillMacro;
		}
		return null;
	}
}

public class RuneSkill
{
	public int runePos;
	public int defaultSkillId;
	public int[] postSkillIDs;
	public List<RuneSkillCell> skillCellList = new List<RuneSkillCell>();
}

public class SkillMacro
{
	public int btnId;
	public Dictionary<int, RuneSkill> runeSkillDic = new Dictionary<int, RuneSkill>();
	
	public RuneSkill GetRuneSkill(int runePos)
	{
		RuneSkill runeSkill;
		if (runeSkillDic.TryGetValue(runePos, out runeSkill))
		{
			return runeSkill;
		}
		return null;
	}
}

public class RuneSkillCell
{
	public int skillId;
	public int priority;
	public int premiseSkillId;
	public uint premiseSkillActiveTime;
}
