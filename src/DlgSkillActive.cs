/*
 * Drives the host's active-skill page for the current branch: grid cell i shows skill rune i of
 * that branch, greyed while locked and marked when it can be unlocked or upgraded. Picking a cell
 * stores mSelect and fills the detail labels and buttons. The unlock and upgrade buttons send one
 * command for the picked rune, and the one-key buttons work over all runes. UpdateShow redraws the
 * grid and detail from the rune manager, and PlayUpgradeEffect and the two sound methods are
 * public so callers outside the page can use them.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// The active skills of the host's branch: one cell a rune slot; picking one shows its texts and
/// level, and unlocks or upgrades it; one key unlocks every skill that can be, another upgrades
/// them; the branch switch opens from here. Plays the upgrade effect and sounds the server's
/// answers ask for.
/// </summary>
public class DlgSkillActive : DlgPanel
{
    // How a branch's pages are tinted (colour of its widgets) and its upgrade effect
    [System.Serializable]
    public class BranchEffect
    {
        public Color color = Color.white;
        public string effectPath;
    }

    public DlgSimpleGridView SkillView;
    public UILabel _name;
    public UILabel _lv;
    public UILabel _desc;
    public UILabel _costLabel;
    public DlgButton UpgradeBtn;
    public DlgButton UnlockBtn;
    public DlgButton OneKeyUnlockBtn;
    public DlgButton OneKeyUpgradeBtn;
    public DlgButton SwitchProfBtn;
    public DlgSkillTabCell BranchTab;
    public BranchEffect[] BranchEffects;
    public string LevelUpSound;
    public string UnlockSound;

    /// <summary>
    /// Index of the picked rune cell; it is kept across shows and branch changes, so UpdateShow
    /// reselects the same position.
    /// </summary>
    private int mSelect = 0;

    public override void OnInit()
    {
        base.OnInit();
        SkillView.Init(OnCreateSkillCell, OnSelectSkillCell);
        UpgradeBtn.SetOnClickCallback(OnUpgradeClick);
        UnlockBtn.SetOnClickCallback(OnUnlockClick);
        if (OneKeyUnlockBtn != null)
            OneKeyUnlockBtn.SetOnClickCallback(OnOneKeyUnlockClick);
        if (OneKeyUpgradeBtn != null)
            OneKeyUpgradeBtn.SetOnClickCallback(OnOneKeyUpgradeClick);
        if (SwitchProfBtn != null)
            SwitchProfBtn.SetOnClickCallback(OnSwitchProfClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateShow();
    }

    private static int GetBranch()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // With no host player, branch 0 is used.
        return host != null ? host.Branch : 0;
    }

    private static UESkillRune GetRune(int index)
    {
        // The rune is looked up by branch and index on every call, so after a branch change the
        // next redraw shows the new branch's runes without any cached state.
        return UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRune(GetBranch(), index) : null;
    }

    private void OnCreateSkillCell(DlgGridCell cell, int index)
    {
        UESkillRune rune = GetRune(index);
        if (rune == null)
        {
            cell.Hide();
            return;
        }
        UISprite icon = cell.GetCellComponent<UISprite>(0);
        if (icon != null)
        {
            UEUITools.SetSpriteName(icon, UESkill.GetIconName((uint)rune.GetSkillID()));
            icon.SetGray(rune.IsLocked());
        }
        cell.ShowRedPoint(rune.CanUnlockOrUpgrade());
    }

    private void OnSelectSkillCell(DlgGridCell cell, int index)
    {
        mSelect = index;
        ShowDetail();
    }

    private void ShowDetail()
    {
        UESkillRune rune = GetRune(mSelect);
        if (rune == null)
        {
            return;
        }
        string desc, compDesc, name, attackType, actionName, position, descDetail;
        bool useDetail;
        rune.GetDesc(out desc, out compDesc, out name, out attackType, out actionName, out position, out useDetail, out descDetail);
        _name.text = name;
        _lv.text = rune.GetSkillLevel().ToString();
        _desc.text = useDetail ? descDetail : desc;
        bool locked = rune.IsLocked();
        // Only one of the two buttons shows: unlock while the rune is locked, upgrade afterwards;
        // upgrade is also disabled at max level even when CanUpgrade is true.
        UnlockBtn.Show(locked);
        UpgradeBtn.Show(!locked);
        UnlockBtn.SetEnable(rune.CanUnlock(), true);
        UpgradeBtn.SetEnable(rune.CanUpgrade() && !rune.IsUpgradeToMaxLevel(), true);
        if (_costLabel != null)
            _costLabel.text = locked ? rune.GetUnlockCostMoney().ToString() : rune.GetUpgradeCostMoney().ToString();
    }

    public void UpdateShow()
    {
        if (BranchTab != null && UEGlobal.GetHostPlayer() != null)
            BranchTab.Init(GetBranch());
        SkillView.UpdateView(mSelect);
        ShowDetail();
    }

    private void OnUnlockClick()
    {
        UESkillRune rune = GetRune(mSelect);
        // Nothing is sent unless the rune can be unlocked at the moment of the click.
        if (rune != null && rune.CanUnlock())
        {
            UEC2SCmd.CmdUnlockSkill(rune.GetSkillID());
        }
    }

    private void OnUpgradeClick()
    {
        UESkillRune rune = GetRune(mSelect);
        if (rune != null && rune.CanUpgrade())
        {
            UEC2SCmd.CmdLearnSkill(rune.GetSkillID(), false, false);
        }
    }

    private void OnOneKeyUnlockClick()
    {
        // UnlockSkills reports whether anything was unlocked; a false result, or a missing rune
        // manager, shows the nothing-to-unlock notice.
        if (UEGlobal.GetSkillRuneMan() == null || !UEGlobal.GetSkillRuneMan().UnlockSkills())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SKILL_NOTHING_TO_UNLOCK"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    /// <summary>
    /// One key upgrades each button's skill (buttons 0-4, as UESkillRuneMan keeps their costs) as
    /// many levels as the host's money and level allow, one learn command a level.
    /// </summary>
    private void OnOneKeyUpgradeClick()
    {
        UESkillRuneMan runeMan = UEGlobal.GetSkillRuneMan();
        if (runeMan == null || UEGlobal.GetHostTreasure() == null)
        {
            return;
        }
        // A local copy of the money, passed by ref so the cost calls can draw it down across all
        // five buttons without changing the host's own balance.
        long money = UEGlobal.GetHostTreasure().Money;
        bool sent = false;
        for (int btn = 0; btn < 5; btn++)
        {
            int skillId = runeMan.GetDefaultSkillID(GetBranch(), btn);
            if (skillId <= 0 || runeMan.IsSkillLocked(GetBranch(), skillId))
            {
                continue;
            }
            // levelInc counts the levels already planned for this skill and starts at 0 for each
            // button. Each pass sends one learn command, and the loop stops when level plus
            // levelInc reaches the cap or the cost call stops returning Succeed; for example,
            // level 3 with cap 5 allows at most two passes.
            int levelInc = 0;
            while (runeMan.GetSkillLevel(GetBranch(), skillId) + levelInc < UESkill.GetSkillLevelMax((uint)skillId)
                && runeMan.UpgradeCostMoney(GetBranch(), btn, ref levelInc, ref money) == OneKeyUpgradeResult.Succeed)
            {
                UEC2SCmd.CmdLearnSkill(skillId, false, false);
                sent = true;
            }
        }
        // The notice shows only when no button sent any command.
        if (!sent)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SKILL_NOTHING_TO_UPGRADE"), DlgTipMan.MessageType.ERROR, false);
        }
    }

    // The branch switch, whose page this becomes once the server has switched
    private void OnSwitchProfClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgSwitchProf>(false);
    }

    // The branch's upgrade effect on the cell of that skill
    public void PlayUpgradeEffect(int skillId)
    {
        // BranchEffects is indexed by branch number; a branch outside the array, or an empty
        // effect path, plays nothing.
        BranchEffect effect = BranchEffects != null && GetBranch() >= 0 && GetBranch() < BranchEffects.Length ? BranchEffects[GetBranch()] : null;
        if (effect == null || string.IsNullOrEmpty(effect.effectPath))
        {
            return;
        }
        // The rune cells are scanned for the one holding skillId, and the effect plays on the
        // first match only.
        for (int i = 0; i < UESkillRuneMan.SKILL_RUNE_COUNT; i++)
        {
            UESkillRune rune = GetRune(i);
            DlgGridCell cell = SkillView.GetCell(i);
            if (rune != null && rune.GetSkillID() == skillId && cell != null)
            {
                UEGlobal.AddUIEffect(effect.effectPath, cell.transform);
                break;
            }
        }
    }

    private void PlaySound(string path)
    {
        // An empty path or a missing sound manager is skipped without any message.
        if (!string.IsNullOrEmpty(path) && BelraVexRoot.SoundMan != null)
        {
            BelraVexRoot.SoundMan.PlaySoundByType(path, UE_SOUND_TYPE.SOUND_ACTION, transform.position);
        }
    }

    public void playLevelUpSound()
    {
        PlaySound(LevelUpSound);
    }

    public void playUnlockSound()
    {
        PlaySound(UnlockSound);
    }
}
