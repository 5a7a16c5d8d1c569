/*
 * Keeps the host's per-branch skill and rune state from server packets, plus the UI layout of rune
 * slots built from the skill shortcut config. OnCmdBranchData stores a branch's learned levels and
 * active runes, builds the three branch layouts on first use, and then records the branch's five
 * default skills with their learn tables, which UpgradeCostMoney reads. LearnSkill and
 * ActivateRuneSkill update the host's current branch in place. UESkillRune objects query this
 * class for locked state, activation and levels, and the unlock and hint checks walk the current
 * branch's slot layout.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Result codes of one UpgradeCostMoney step.
/// </summary>
public class OneKeyUpgradeResult
{
public const int Failed = -1;
public const int Succeed = 0;
public const int MaxLevelLimit = 1;
public const int NotEnoughMoney = 2;
}

    public class UESkillRuneMan
    {
        /// <summary>
        /// Server state of one branch: learned base levels keyed by skill id and, for each skill
        /// type 0 to 3, the id of the active rune skill.
        /// </summary>
        public class SelfBranchSkillData
        {
            public class SkillPair
            {
                public ushort skill_id;
                public byte base_level;
            }
            public int branch;
            public Dictionary<int, SkillPair> skill_pairs = new Dictionary<int, SkillPair>();
            /// <summary>
            /// OnCmdBranchData replaces this with the packet's array, so its length is whatever the
            /// server sends.
            /// </summary>
            public ushort[] active_rune_skill = new ushort[4];

            public SkillPair GetSkill(int skillId)
            {
                SkillPair skill;
                skill_pairs.TryGetValue(skillId, out skill);
                return skill;
            }

            /// <summary>
            /// A level of 0 means not learned, and IsSkillLocked relies on that.
            /// </summary>
            public byte GetSkillLevel(int skillId)
            {
                SkillPair skill = GetSkill(skillId);
                if (skill != null)
                {
                    return skill.base_level;
                }
                return 0;
            }

            /// <summary>
            /// Dictionary.Add throws if the id is already present; LearnSkill checks with GetSkill
            /// before adding.
            /// </summary>
            public void AddSkill(ushort skillId, byte baseLevel)
            {
                SkillPair skill = new SkillPair();
                skill.skill_id = skillId;
                skill.base_level = baseLevel;
                skill_pairs.Add(skillId, skill);
            }

            /// <summary>
            /// Out-of-range types return false instead of indexing past the array.
            /// </summary>
            public bool IsRuneActive(int skillId, int skillType)
            {
                if (skillType >= 0 && skillType < active_rune_skill.Length && active_rune_skill[skillType] == skillId)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Slot layout of one branch: 19 UESkillRune objects mapped onto shortcut buttons and rune
        /// positions.
        /// </summary>
        public class BranchSkillData
        {
            public SkillShortcutSet SkillShowcutSet;

            private UESkillRune[] mSkillRunes = new UESkillRune[SKILL_RUNE_COUNT];

            /// <summary>
            /// Uses the host player's profession to pick the shortcut set, and leaves every slot
            /// null when there is none. Slots 0 to 2 all use button 0 at rune position 0 and are
            /// not runes. Slots 3 to 18 map j = i - 3 to button j / 4 + 1 and position j % 4. For
            /// example, slot 9 gives j = 6, button 2, position 2 and skill type 1, and is a rune.
            /// Position 0 on each button is its base skill.
            /// </summary>
            public BranchSkillData(int branch)
            {
                UESkillShortcutConfig config = UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut);
                if (config != null)
                {
                    SkillShowcutSet = config.GetSkillShortcutByProfessionAndBranch(UEGlobal.GetHostPlayer().Profession,branch);
                }
                if (SkillShowcutSet == null)
                {
                    for (int i = 0; i < SKILL_RUNE_COUNT; i++)
                    {
                        mSkillRunes[i] = null;
                    }
                }
                else
                {
                    for (int i = 0; i < SKILL_RUNE_COUNT; i++)
                    {
                        UESkillRune skillRune = new UESkillRune();
                        skillRune.branch = branch;
                        if (i < 3)
                        {
                            skillRune.SetIsRune(false);
                            skillRune.btnId = 0;
                            skillRune.runePos = 0;
                            SkillMacro skillMacro = SkillShowcutSet.GetSkillMacro(skillRune.btnId);
                            // A missing macro or rune skill skips the assignment at the end of the
                            // loop, leaving the slot null.
                            if (skillMacro == null)
                            {
                                continue;
                            }
                            RuneSkill runeSkill = skillMacro.GetRuneSkill(0);
                            if (runeSkill == null)
                            {
                                continue;
                            }
                            // With too few cells the problem is logged and the slot is still
                            // stored, but without a rune skill, so its default id is 0.
                            if (runeSkill.skillCellList.Count >= 3)
                            {
                                skillRune.SetRuneSkill(runeSkill);
                            }
                            else
                            {
                                BelraVex.UELogMan.LogError("runeSkill.skillCellList.Count < 3");
                            }
                        }
                        else
                        {
                            int j = i - 3;
                            int actSkillLevel = j / 4 + 1;
                            int runeLevel = j % 4;
                            skillRune.SetIsRune(runeLevel != 0);
                            skillRune.skillType = actSkillLevel - 1;
                            skillRune.runePos = runeLevel;
                            skillRune.btnId = actSkillLevel;
                            SkillMacro skillMacro = SkillShowcutSet.GetSkillMacro(skillRune.btnId);
                            if (skillMacro == null)
                            {
                                continue;
                            }
                            RuneSkill runeSkill = skillMacro.GetRuneSkill(skillRune.runePos);
                            if (runeSkill == null)
                            {
                                continue;
                            }
                            if (runeSkill.skillCellList.Count >= 1)
                            {
                                skillRune.SetRuneSkill(runeSkill);
                            }
                            else
                            {
                                BelraVex.UELogMan.LogError("runeSkill.skillCellList.Count < 1");
                            }
                        }
                        mSkillRunes[i] = skillRune;
                    };
                }
            }

            /// <summary>
            /// Matches on GetSkillID, which for rune slots may be a follow-up skill rather than the
            /// base.
            /// </summary>
            public UESkillRune GetSkillRuneBySkillId(int skillId)
            {
                for (int i = 0; i < mSkillRunes.Length; i++)
                {
                    if (mSkillRunes[i] != null && mSkillRunes[i].GetSkillID() == skillId)
                    {
                        return mSkillRunes[i];
                    }
                }
                return null;
            }

            /// <summary>
            /// An index of 19 or more returns null.
            /// </summary>
            public UESkillRune GetSkillRune(int index)
            {
                if (index < mSkillRunes.Length)
                {
                    return mSkillRunes[index];
                }
                return null;
            }

            /// <summary>
            /// Position of the first active slot on the button, or 0, the base position, when none
            /// is active.
            /// </summary>
            public int GetActivedRunePos(int btnId)
            {
                for (int i=0; i<mSkillRunes.Length; i++)
                {
                    if (mSkillRunes[i] != null && mSkillRunes[i].btnId == btnId && mSkillRunes[i].IsActived())
                    {
                        return mSkillRunes[i].runePos;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Default skill of one button together with its learn table, whose upgradeMoney
        /// UpgradeCostMoney indexes by level.
        /// </summary>
        public class DefaultSkillUpgrade
        {
            public DefaultSkillUpgrade(int skillId)
            {
                this.skillId = skillId;
                skillLearn = UESkillUtility.GetSkillLearn((uint)skillId);
            }

            public int skillId { get; set; }
            public SkillExpTypes.SKILL_LEARN skillLearn { get; set; }
        }

        /// <summary>
        /// 3 base slots plus 4 buttons times 4 positions.
        /// </summary>
        public const int SKILL_RUNE_COUNT = 19;

        private Dictionary<int, SelfBranchSkillData> mSelfBranchDataDic = new Dictionary<int, SelfBranchSkillData>();
        private Dictionary<int, BranchSkillData> mSkillDataDic = new Dictionary<int, BranchSkillData>();
        /// <summary>
        /// Keyed by branch; each list holds the default skills of buttons 0 to 4 and is built once
        /// per branch.
        /// </summary>
        private Dictionary<int, List<DefaultSkillUpgrade>> mSkillUpgradeDic = new Dictionary<int, List<DefaultSkillUpgrade>>();

        public UESkillRuneMan()
        {
        }

        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Replaces any earlier data for the branch. InitUIData must run before the loop below,
        /// since GetDefaultSkillID reads mSkillDataDic. A missing button yields id -1, which is
        /// still stored.
        /// </summary>
        public void OnCmdBranchData(UEGSS2CBranchData branchData)
        {
            SelfBranchSkillData data = new SelfBranchSkillData();
            data.branch = branchData.branch;
            for (int i = 0; i < branchData.skill_pairs.Length; i++)
            {
                data.AddSkill(branchData.skill_pairs[i].skill_id, branchData.skill_pairs[i].base_level);
            }
            data.active_rune_skill = branchData.active_rune_skill;
            if (mSelfBranchDataDic.ContainsKey(branchData.branch))
            {
                mSelfBranchDataDic.Remove(branchData.branch);
            }
            mSelfBranchDataDic.Add(branchData.branch, data);
            InitUIData();
            if (!mSkillUpgradeDic.ContainsKey(branchData.branch))
            {
                int[] defaultSkillIds = new int[5];
                List<DefaultSkillUpgrade> defaultSkillUpgrades = new List<DefaultSkillUpgrade>();
                for (int i = 0; i < defaultSkillIds.Length; i++)
                {
                    defaultSkillIds[i] = GetDefaultSkillID(branchData.branch, i);
                    defaultSkillUpgrades.Add(new DefaultSkillUpgrade(defaultSkillIds[i]));
                }
                mSkillUpgradeDic.Add(branchData.branch, defaultSkillUpgrades);
            }
        }

        /// <summary>
        /// Builds branches 0, 1 and 2 once; later calls return at once because the dictionary is no
        /// longer empty.
        /// </summary>
        public void InitUIData()
        {
            if (mSkillDataDic.Count > 0)
            {
                return;
            }
            mSkillDataDic.Add(0, new BranchSkillData(0));
            mSkillDataDic.Add(1, new BranchSkillData(1));
            mSkillDataDic.Add(2, new BranchSkillData(2));
        }

        /// <summary>
        /// One step of a repeated one-key upgrade: levelInc counts the steps already taken and
        /// moneyAmount is what remains, and both change only on success. With current level 3,
        /// levelInc 0 and host level 10, nextLevel is 3 and the cost is upgradeMoney[2]. With 500
        /// money and a cost of 200, levelInc becomes 1, money becomes 300 and Succeed is returned.
        /// A nextLevel that reaches the host level returns MaxLevelLimit.
        /// </summary>
        public int UpgradeCostMoney(int branch, int slot, ref int levelInc, ref long moneyAmount)
        {
            List<DefaultSkillUpgrade> skillUpgrards = new List<DefaultSkillUpgrade>();
            if (mSkillUpgradeDic.TryGetValue(branch, out skillUpgrards) && UEGlobal.GetHostUser() != null)
            {
                // Reads the level through the host user's rune manager, not through this instance.
                int nextLevel = UEGlobal.GetHostUser().SkillRuneMan.GetSkillLevel(branch, skillUpgrards[slot].skillId) + levelInc;
                UEHostPlayer player = UEGlobal.GetHostPlayer();
                if (player != null)
                {
                    if (nextLevel >= player.Level)
                    {
                        return OneKeyUpgradeResult.MaxLevelLimit;
                    }
                    if (nextLevel <= 0)
                    {
                        return OneKeyUpgradeResult.Failed;
                    }

                    if (moneyAmount < skillUpgrards[slot].skillLearn.upgradeMoney[nextLevel - 1])
                    {
                        return OneKeyUpgradeResult.NotEnoughMoney;
                    }
                    else if (nextLevel < player.Level && moneyAmount >= skillUpgrards[slot].skillLearn.upgradeMoney[nextLevel - 1])
                    {
                        levelInc += 1;
                        moneyAmount -= skillUpgrards[slot].skillLearn.upgradeMoney[nextLevel - 1];
                        return OneKeyUpgradeResult.Succeed;
                    }
                }
                
            }

            return OneKeyUpgradeResult.Failed;
        }

        /// <summary>
        /// A skill counts as locked when its branch has no data or its stored level is 0.
        /// </summary>
        public bool IsSkillLocked(int branch, int skillId)
        {
            SelfBranchSkillData branchData;
            if (mSelfBranchDataDic.TryGetValue(branch, out branchData))
            {
                return branchData.GetSkillLevel(skillId) == 0;
            }
            return true;
        }

        public bool IsRuneActived(int branch, int skillId, int skillType)
        {
            SelfBranchSkillData branchData;
            if (mSelfBranchDataDic.TryGetValue(branch, out branchData))
            {
                return branchData.IsRuneActive(skillId, skillType);
            }
            return true;
        }

        public int GetSkillLevel(int branch, int skillId)
        {
            SelfBranchSkillData branchSkillData = GetBranchSkillData(branch);
            if (branchSkillData != null)
            {
                return branchSkillData.GetSkillLevel(skillId);
            }
            return 0;
        }

        /// <summary>
        /// Applies to the host's current branch. A known skill only gets its level changed and a
        /// level-up sound. A new skill is added; when it is a rune slot's skill learned at level 1
        /// while the host is not shape-changed, a notice and an unlock sound come first.
        /// </summary>
        public void LearnSkill(ushort skillId, byte baseLevel)
        {
            SelfBranchSkillData selfBranchData = GetBranchSkillData();
            if (selfBranchData != null)
            {
                SelfBranchSkillData.SkillPair getSkill = selfBranchData.GetSkill(skillId);
                if (getSkill != null)
                {
                    getSkill.base_level = baseLevel;
                    DlgSkillActive dlgSkillActive = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
                    if (dlgSkillActive != null)
                    {
                        dlgSkillActive.playLevelUpSound();
                    }
                }
                else
                {
                    UESkillRune rune = UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRuneBySkillID(UEGlobal.GetHostPlayer().Branch, skillId) : null;
                    if (rune != null)
                    {
                        UEPlayer player = UEGlobal.GetHostPlayer();
                        if (player != null && player.ChangedShapeConf == null && rune.IsRune() && baseLevel == 1)
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("RUNE_SKILL_GET"), DlgTipMan.MessageType.SPECIAL, false);
                            DlgSkillActive dlgSkillActive = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
                            if (dlgSkillActive != null)
                            {
                                dlgSkillActive.playUnlockSound();
                            }
                        }
                    }
                    selfBranchData.AddSkill(skillId, baseLevel);             
                }
            }
        }

        /// <summary>
        /// A negative branch means the host's current branch.
        /// </summary>
        public SelfBranchSkillData GetBranchSkillData(int branch = -1)
        {
            if (branch < 0)
            {
                branch = UEGlobal.GetHostPlayer().Branch;
            }

            SelfBranchSkillData container;
            mSelfBranchDataDic.TryGetValue(branch, out container);
            return container;
        }

        /// <summary>
        /// Only types 0 to 3 are accepted, and only for the host's current branch.
        /// </summary>
        public void ActivateRuneSkill(int skillType, ushort skillId)
        {
            if (skillType >= 0 && skillType < 4)
            {
                SelfBranchSkillData selfBranchData = GetBranchSkillData();
                if (selfBranchData != null)
                {
                    selfBranchData.active_rune_skill[skillType] = skillId;
                }
            }
        }

        /// <summary>
        /// Returns 0, the base position, while the host uses shape-changed skills or when the
        /// branch layout is missing.
        /// </summary>
        public int GetActivedRunePos(int btnId, int branch = -1)
        {
            UEHostPlayer player = UEGlobal.GetHostPlayer();
            if (player != null && !player.IsUsingShapedSkill())
            {
                if (branch < 0)
                {
                    branch = UEGlobal.GetHostPlayer().Branch;
                }
                BranchSkillData branchSkillData;
                if (mSkillDataDic.TryGetValue(branch, out branchSkillData))
                {
                    return branchSkillData.GetActivedRunePos(btnId);
                }
            }
            return 0;
        }

        public UESkillRune GetSkillRune(int branch, int index)
        {
            BranchSkillData data;

            if (mSkillDataDic.TryGetValue(branch, out data))
            {
                return data.GetSkillRune(index);
            }

            return null;
        }

        public UESkillRune GetSkillRuneBySkillID(int branch, int skillId)
        {
            BranchSkillData data;

            if (mSkillDataDic.TryGetValue(branch, out data))
            {
                return data.GetSkillRuneBySkillId(skillId);
            }

            return null;
        }

        /// <summary>
        /// Sends one unlock request for each non-rune slot that can unlock and reports whether any
        /// were sent; missing slots are logged and skipped.
        /// </summary>
        public bool UnlockSkills()
        {

            UEHostPlayer player = UEGlobal.GetHostPlayer();
            bool hasUnlock = false;

            if (player == null)
            {
                return false;
            }

            for (int i = 0; i < UESkillRuneMan.SKILL_RUNE_COUNT; i++)
            {
                UESkillRune skillRune = UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRune(player.Branch, i) : null;
                if (skillRune == null)
                {
                    BelraVex.UELogMan.LogError("skillRune == null, _branch == " + player.Branch, BelraVex.LoggerFile.LF_DEFAULT);
                    continue;
                }

                if (!skillRune.IsRune())
                {
                    if (skillRune.CanUnlock())
                    {
                        UEC2SCmd.CmdUnlockSkill(skillRune.GetSkillID());
                        hasUnlock = true;
                    }
                }
            }
            return hasUnlock;
        }

        /// <summary>
        /// Unlock level of the base skill behind the button's active rune, or -1 when that cannot
        /// be found.
        /// </summary>
        public int GetBtnUnlockLevel(int branch, int btnID)
        {
            int defaultSkillID = GetActivedRuneDefaultSkillID(branch, btnID);
            if (defaultSkillID > 0)
            {
                return UESkillUtility.GetUnlockLevel(defaultSkillID);
            }

            return -1;
        }

        // 获得当前btn选中的基础技能
        public int GetActivedRuneDefaultSkillID(int branch, int btnID)
        {
            // Follows the rune position currently active on the button, so the result changes with
            // activation; returns -1 when the layout, macro or rune skill is missing.
            BranchSkillData branchSkillData;
            if (mSkillDataDic != null && mSkillDataDic.TryGetValue(branch, out branchSkillData) && branchSkillData != null && branchSkillData.SkillShowcutSet != null)
            {
                SkillMacro skillMacro = branchSkillData.SkillShowcutSet.GetSkillMacro(btnID);
                if (skillMacro != null)
                {
                    int runePos = branchSkillData.GetActivedRunePos(btnID);
                    RuneSkill runeSkill = skillMacro.GetRuneSkill(runePos);
                    if (runeSkill != null)
                    {
                        return runeSkill.defaultSkillId;
                    }
                }
            }
            return -1;
        }

        // 获得当前btn的默认基础技能
        public int GetDefaultSkillID(int branch, int btnID)
        {
            // Always reads rune position 0, so it ignores which rune is active; returns -1 when
            // the layout, macro or rune skill is missing.
            BranchSkillData branchSkillData;
            if (mSkillDataDic != null && mSkillDataDic.TryGetValue(branch, out branchSkillData) && branchSkillData != null && branchSkillData.SkillShowcutSet != null)
            {
                SkillMacro skillMacro = branchSkillData.SkillShowcutSet.GetSkillMacro(btnID);
                if (skillMacro != null)
                {
                    RuneSkill runeSkill = skillMacro.GetRuneSkill(0);
                    if (runeSkill != null)
                    {
                        return runeSkill.defaultSkillId;
                    }
                }
            }
            return -1;
        }

        public void Tick(uint deltaTime)
        {
        }

        /// <summary>
        /// Checks slot 0 and then index = i + 2 for i &gt;= 1, so slots 1 and 2 are skipped. i = 17
        /// and 18 give 19 and 20, which are past the 19-slot layout, where GetSkillRune returns
        /// null.
        /// </summary>
        public bool CanUnlockOrUpgradeRune()
        {
            if (UEGlobal.GetHostPlayer() == null)
            {
                return false;
            }

            for (int i = 0; i < UESkillRuneMan.SKILL_RUNE_COUNT; i++)
            {
                int index = i;

                if (i >= 1)
                {
                    index += 2;
                }
                UESkillRune skillRune = UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRune(UEGlobal.GetHostPlayer().Branch, index) : null;

                if (skillRune != null && skillRune.CanUnlockOrUpgrade())
                {
                    return true;
                }
            }
                
            return false;
        }
    }
