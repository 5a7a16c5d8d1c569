/*
 * Parses the skill button XML into two lookup tables, professions and button sets, and joins them
 * only when queried: a profession's branch entry stores a set id, and
 * GetSkillShortcutByProfessionAndBranch follows that id through GetShortcutsetByID. ParseData
 * clears both tables first, so a reload replaces the old data instead of merging with it. Each set
 * holds macros keyed by btnId, each macro holds runes keyed by runePos, and each rune keeps its
 * cells in file order. A later element with the same id, btnId, runePos or branch overwrites the
 * earlier one.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The skill button sets (LoaclConfig/SkillShortcut.xml):
///   Profession id: Branch branch shortcutsetID, which set each skill page uses;
///   ShortcutSet id: Macro btnId: Rune runePos defaultSkillId postSkillIDs="1,2":
///     Cell skillId priority premiseSkillId premiseSkillActiveTime.
/// </summary>
public class UESkillShortcutConfig : UEXmlConfigBase
{
	private Dictionary<int, ProfessionSkillShortcut> mProfessions = new Dictionary<int, ProfessionSkillShortcut>();
	private Dictionary<int, SkillShortcutSet> mShortcutSets = new Dictionary<int, SkillShortcutSet>();

	/// <summary>
	/// The button set with that id, or null.
	/// </summary>
	public SkillShortcutSet GetShortcutsetByID(int id)
	{
		SkillShortcutSet shortcutSet;
		mShortcutSets.TryGetValue(id, out shortcutSet);
		return shortcutSet;
	}

	/// <summary>
	/// The button set of a profession's skill page, or null.
	/// </summary>
	public SkillShortcutSet GetSkillShortcutByProfessionAndBranch(int profession, int branch)
	{
		ProfessionSkillShortcut prof;
		ProfessionBranch profBranch;
		// Both lookups must succeed. A branch that names a set id with no ShortcutSet element
		// still gives null, from GetShortcutsetByID.
		if (mProfessions.TryGetValue(profession, out prof) && prof.shortCuts.TryGetValue(branch, out profBranch))
		{
			return GetShortcutsetByID(profBranch.shortcutsetID);
		}
		return null;
	}

	protected override void ParseData(XmlDocument document)
	{
		mProfessions.Clear();
		mShortcutSets.Clear();
		XmlElement root = document["SkillShortcut"];
		foreach (XmlElement element in root)
		{
			if (element.Name == "Profession")
			{
				ProfessionSkillShortcut prof = new ProfessionSkillShortcut();
				prof.professionId = UEXmlTools.GetInt(element, "id");
				prof.name = UEXmlTools.GetStr(element, "name", false);
				// Every child of a Profession is read as a branch, whatever its name. A child with
				// no branch attribute logs an error and lands under branch 0.
				foreach (XmlElement branchElement in element)
				{
					ProfessionBranch branch = new ProfessionBranch();
					branch.branch = UEXmlTools.GetInt(branchElement, "branch");
					branch.shortcutsetID = UEXmlTools.GetInt(branchElement, "shortcutsetID");
					prof.shortCuts[branch.branch] = branch;
				}
				mProfessions[prof.professionId] = prof;
			}
			else if (element.Name == "ShortcutSet")
			{
				SkillShortcutSet shortcutSet = new SkillShortcutSet();
				shortcutSet.id = UEXmlTools.GetInt(element, "id");
				foreach (XmlElement macroElement in element)
				{
					SkillMacro macro = ParseMacro(macroElement);
					shortcutSet.skillMacroDic[macro.btnId] = macro;
				}
				mShortcutSets[shortcutSet.id] = shortcutSet;
			}
		}
	}

	static SkillMacro ParseMacro(XmlElement macroElement)
	{
		SkillMacro macro = new SkillMacro();
		macro.btnId = UEXmlTools.GetInt(macroElement, "btnId");
		foreach (XmlElement runeElement in macroElement)
		{
			RuneSkill rune = new RuneSkill();
			rune.runePos = UEXmlTools.GetInt(runeElement, "runePos");
			rune.defaultSkillId = UEXmlTools.GetInt(runeElement, "defaultSkillId");
			// postSkillIDs, priority and the premise fields are optional: an absent one gives null
			// or 0 and logs nothing.
			rune.postSkillIDs = UEXmlTools.GetIntArray(runeElement, "postSkillIDs", false);
			foreach (XmlElement cellElement in runeElement)
			{
				RuneSkillCell cell = new RuneSkillCell();
				cell.skillId = UEXmlTools.GetInt(cellElement, "skillId");
				cell.priority = UEXmlTools.GetInt(cellElement, "priority", false);
				cell.premiseSkillId = UEXmlTools.GetInt(cellElement, "premiseSkillId", false);
				cell.premiseSkillActiveTime = UEXmlTools.GetUInt(cellElement, "premiseSkillActiveTime", false);
				// Cells go into a list, not a keyed table, so they keep the file's order and
				// duplicates stay.
				rune.skillCellList.Add(cell);
			}
			macro.runeSkillDic[rune.runePos] = rune;
		}
		return macro;
	}
}
