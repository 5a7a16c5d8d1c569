/*
 * Drives the league skill panel: a grid of skill cells, a detail pane for the selected skill, and
 * upgrade or break buttons that send a learn-skill request. OnInit wires the buttons, builds the
 * grid and fills mSkillCells in grid order, so cell i holds the skill manager's skill at index i.
 * OnShow re-inits the cells through UpdateShow and then selects cell 0. That selection runs
 * OnSelectSkill, which fills the labels, cost colours and lock or full-level markers.
 * PlayUpgradeEffect finds cells by skill ID through mSkillCells, so it relies on OnInit having
 * filled that array.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgLeagueSkill : DlgPanel
{
    public DlgSimpleGridView    SkillView;
    public UILabel              _desc;
    public UILabel              _compDesc;
    public UILabel              _name;
    public UILabel              _lv;
    public UILabel              _validLv;
    public GameObject           _validLvObj;
    public GameObject           _unlockObj;
    public GameObject           _lockObj;

    public GameObject TipFullObj;
    public GameObject           _upgradeObj;
    public GameObject           _breakObj;
    public UILabel              _breakCostLeagueRepu;
    public UILabel              _breakCostItemNum;
    public DlgInventoryItem     _breakCostItem;
    public DlgButton            _breakCostItemButton;


    public DlgButton            BreakBtn;
    public UILabel              _upgradeCostLeagueRepu;
    public DlgButton            UpgradeBtn;
    public UILabel              _lockLabel;

    public string               _effectPath;
    public int                  BreakTweenID = 3;
    public int                  UpgradeTweenID = 4;

    /// <summary>
    /// Cells cast from the grid's cell list, with the same index as GetSkillByIndex. OnInit
    /// rebuilds it, UpdateShow re-inits it, GetSkillCell searches it and OnDestroy clears it.
    /// </summary>
    [SerializeField]
    private DlgLeagueSkillCell[]    mSkillCells = null;

    public DlgButton GetLeagueWelfareBtn;

    public override void OnInit()
    {
        base.OnInit();

        // Upgrade and break share one handler. OnSelectSkill decides for each skill which of the
        // two panels, and so which button, is visible.
        if (UpgradeBtn != null)
        {
            UpgradeBtn.SetOnClickCallback(OnUpgradeOrBreakBtnClick);
        }

        if (BreakBtn != null)
        {
            BreakBtn.SetOnClickCallback(OnUpgradeOrBreakBtnClick);
        }


        if (GetLeagueWelfareBtn != null)
        {
            GetLeagueWelfareBtn.SetOnClickCallback(GetLeagueWelfareBtnOnClick);
        }

        // Buttons are wired before this check, so they stay bound even when the manager is missing
        // and no grid is built.
        if (UEGlobal.GetSkillLeagueMan() == null)
        {
            return;
        }

        if (SkillView != null)
        {
            // OnInitSkill is the per-cell creation callback and is empty; OnSelectSkill handles
            // selection. UpdateView runs before GetCellList so the list reflects the built view.
            SkillView.Init(OnInitSkill, OnSelectSkill);
            SkillView.UpdateView();

            List<DlgGridCell> cells = SkillView.GetCellList();
            if (cells != null)
            {
                // The array is sized to the grid's cell count, so cell i pairs with skill index i.
                mSkillCells = new DlgLeagueSkillCell[cells.Count];
                for (int i = 0; i < cells.Count; ++i)
                {
                    if (i < 0 || i >= mSkillCells.Length)
                    {
                        continue;
                    }

                    mSkillCells[i] = cells[i] as DlgLeagueSkillCell;
                    // Init is called on the cast result directly, so every grid cell is expected
                    // to be a DlgLeagueSkillCell.
                    mSkillCells[i].Init(UEGlobal.GetSkillLeagueMan().GetSkillByIndex(i));
                }
            }
        }
    }

    /// <summary>
    /// The checks run in a fixed order and stop at the first failure with a notification:
    /// contribution first, then the item count in the normal pack, then the level limit. Only when
    /// all of them pass is the learn request sent and a growth event logged. Example: a cost of 200
    /// contribution with 150 on hand shows the contribute error, even if the items are also short.
    /// </summary>
    private void OnUpgradeOrBreakBtnClick()
    {
        DlgLeagueSkillCell skillCell = SkillView.GetSelectedCell() as DlgLeagueSkillCell;

        if (skillCell != null)
        {
            UESkillLeague data = skillCell.SkillData;
            if (data == null)
            {
                return;
            }

            if (UEGlobal.GetHostUsingContribute() < skillCell.SkillData.GetUpgradeCostLeagueContribute())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_CONTRIBUTE_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR, false);
                return;
            }

            UEInventory host_pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            // Sums the cost item across the normal pack and compares the total with the required
            // item count.
            int num = host_pack.GetItemTotalNum((uint)skillCell.SkillData.GetUpgradeCostItemID());
            if (num < skillCell.SkillData.GetUpgradeCostItemNum())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_NOT_ENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
                return;
            }
            // At or above the level limit the player gets a notice with the success message type,
            // and nothing is sent.
            if (data.GetMaxLevelLimit() <= data.GetSkillLevel())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_SKILL_LIMIT"), DlgTipMan.MessageType.SUCCES);
                return;
            }
            // Request only; this handler does not refresh the panel itself.
            UEC2SCmd.CmdLearnSkill(data.GetSkillID(), false, true);
            //reinforce_skill
            UELeague league = UEGlobal.GetHostLeague();
            // The growth event is reported only when the host has a league.
            if (league != null)
            {
                UEGrowthyMan.SendGrowthyGuildEvent(GROWTHY_GUILD_TAG.REINFORCE_SKILL, league.GetId(), league.GetLevel());
            }
        }
    }

    /// <summary>
    /// Cell content comes from the DlgLeagueSkillCell.Init calls in OnInit and UpdateShow, not from
    /// this callback.
    /// </summary>
    private void OnInitSkill(DlgGridCell cell, int index)
    {
    }

    public override void OnShow()
    {
        base.OnShow();
        // Passing false leaves NotSelectIfIndexSame off for this redraw; cell 0 is then selected
        // so the detail pane is filled for the first skill when the panel opens.
        UpdateShow(false);

        if (SkillView != null)
        {
            SkillView.SelectCell(0, true);
        }
    }

    void OnSelectSkill(DlgGridCell cell, int index)
    {
        DlgLeagueSkillCell skillCell = cell as DlgLeagueSkillCell;
        // A cell without data writes "Error" into the description and leaves every other widget as
        // it was.
        if (skillCell == null || !skillCell.IsDataInited())
        {
            if (_desc != null)
            {
                _desc.text = "Error";
            }

            return;
        }

        UESkillLeague skill             = skillCell.SkillData;
        UEHostTreasure host_treasure    = UEGlobal.GetHostTreasure();
        if (skill == null || host_treasure == null)
        {
            return;
        }

        int upgradecost_itemnum = skill.GetUpgradeCostItemNum();
        // Example: an item cost of 2 makes _can_break true, which hides _upgradeObj and shows
        // _breakObj. An item cost of 0 shows the upgrade panel instead.
        bool _can_break = (upgradecost_itemnum > 0);

        if (_upgradeObj != null)
        {
            _upgradeObj.SetActive(!_can_break);
        }

        if (_breakObj != null)
        {
            _breakObj.SetActive(_can_break);
        }

        if (_upgradeCostLeagueRepu != null)
        {
            _upgradeCostLeagueRepu.text = skill.GetUpgradeCostLeagueContribute().ToString();
            // White when the host's contribution covers the cost, red otherwise. The break label
            // below uses the same rule.
            _upgradeCostLeagueRepu.color = (skill.GetUpgradeCostLeagueContribute() <= UEGlobal.GetHostUsingContribute()) ? Color.white : Color.red;
        }

        if (_breakCostLeagueRepu != null)
        {
            _breakCostLeagueRepu.text = skill.GetUpgradeCostLeagueContribute().ToString();
            _breakCostLeagueRepu.color = (skill.GetUpgradeCostLeagueContribute() <= UEGlobal.GetHostUsingContribute()) ? Color.white : Color.red;
        }

        if (_breakCostItem != null)
        {
            _breakCostItem.SetItem((uint)skill.GetUpgradeCostItemID());
        }

        if (_breakCostItemButton != null)
        {
            // The callback is set on each selection. ItemBtnOnClick reads the selected cell when
            // clicked, so the hover follows the current skill.
            _breakCostItemButton.SetOnClickCallback(ItemBtnOnClick);
        }

        if (_breakCostItemNum != null)
        {
            UEInventory host_pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
            int num = host_pack.GetItemTotalNum((uint)skill.GetUpgradeCostItemID());
            // Shows owned/required. Example: 1 owned with 3 required shows "1/3" in red; 3 or more
            // owned turns it white.
            _breakCostItemNum.text = num + "/" + upgradecost_itemnum.ToString();

            _breakCostItemNum.color = (upgradecost_itemnum <= num) ? Color.white : Color.red;
        }

        string name, desc, comp_desc, bonus;
        string level;
        string next_level_cost;
        bool ignorePassedSkillGroup;
        string unlock_desc;
        // GetDesc returns all its texts through out parameters; only desc, comp_desc and name are
        // used below.
        skill.GetDesc(out desc, out comp_desc, out name, out bonus, out level, out next_level_cost, out ignorePassedSkillGroup, out unlock_desc);

        if (_desc != null)
        {
            _desc.text = desc;
        }

        if (_compDesc != null)
        {
            _compDesc.text = comp_desc;
        }

        if (_name != null)
        {
            _name.text = name;
            UIUtility.AppendDebugID(_name, skill.GetSkillID());
        }

        if (_lv != null)
        {
            _lv.text = UIUtility.GetLevelText(skill.GetSkillLevel());
        }

        if (_validLv != null)
        {
            _validLv.text = UIUtility.GetLevelText(skill.GetMaxLevelLimit());
        }

        if (_validLvObj != null)
        {
            // Shown only when the current level is above the maximum level limit, for example
            // level 12 with a limit of 10.
            _validLvObj.SetActive((skill.GetSkillLevel() > skill.GetMaxLevelLimit()));
        }

        // The full tip is hidden here and can only be turned back on in the else branch below.
        if (TipFullObj != null)
            TipFullObj.SetActive(false);

        if (_lockObj != null)
        {
            _lockObj.SetActive(skill.IsLocked());
        }

        if (_unlockObj != null)
        {
            _unlockObj.SetActive(!skill.IsLocked());
        }
        // This branch runs for a locked skill whose host player and league both exist; otherwise
        // the full-level branch runs. Example: unlock level 5 with league level 3 shows the
        // level-open text formatted with 5. Once the league has reached the unlock level, a
        // position-keyed lock text is shown instead.
        if (skill.IsLocked() && UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().GetLeague() != null)
        {
            if (skillCell.SkillData.GetUnlockLevel() > UEGlobal.GetHostPlayer().GetLeague().GetLevel())
            {
                if (_lockLabel != null)
                {
                    _lockLabel.text = string.Format(UEGlobal.GetString("LEAGUE_SKILL_LV_OPEN"), skill.GetUnlockLevel().ToString());
                }
            }
            else
            {
                if (_lockLabel != null)
                {
                    UESkillLeague preSkill = UEGlobal.GetSkillLeagueMan().GetSkillByID(skill.GetPreSkillID());
                    // The key uses the 1-based grid index: index 0 reads LEAGUE_SKILL_LOCK_DESC1.
                    // The string table therefore needs one entry for each cell position.
                    _lockLabel.text = UEGlobal.GetString("LEAGUE_SKILL_LOCK_DESC" + (index + 1));
                }
            }
        }
        else
        {
            if (TipFullObj != null)
            {
                // At the maximum upgrade level the full tip replaces the unlock panel.
                if (skill.IsUpgradeToMaxLevel())
                {
                    TipFullObj.SetActive(true);

                    if (_unlockObj != null)
                        _unlockObj.SetActive(false);
                }
                else
                    TipFullObj.SetActive(false);
            }

            // A zero contribution cost also shows the full tip, but _unlockObj is not hidden in
            // this case.
            if (skill.GetUpgradeCostLeagueContribute() == 0 && TipFullObj != null)
            {
                TipFullObj.SetActive(true);
            }
        }
    }

    void ItemBtnOnClick()
    {
        DlgLeagueSkillCell skillCell = SkillView.GetSelectedCell() as DlgLeagueSkillCell;
        UIUtility.ShowIvtrItemHover((uint)skillCell.SkillData.GetUpgradeCostItemID(), DlgEquipHover.From.Other);
    }

    public void PlayBreakSound()
    {
        // Plays the UI tween numbered BreakTweenID (3 by default) on this panel's game object.
        UEUITools.PlayTween(gameObject, BreakTweenID);
    }

    public void PlayLevelUpSound()
    {
        UEUITools.PlayTween(gameObject, UpgradeTweenID);
    }

    /// <summary>
    /// Linear search by skill ID that returns the first match, or null. It needs mSkillCells to
    /// have been filled by OnInit with non-null entries.
    /// </summary>
    public DlgLeagueSkillCell GetSkillCell(int skillId)
    {
        for (int i = 0; i < mSkillCells.Length; ++i)
        {
            if (mSkillCells[i].SkillData != null && mSkillCells[i].SkillData.GetSkillID() == skillId)
            {
                return mSkillCells[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Re-inits each cell with the manager's current skill at its index, then redraws the grid.
    /// When isUpdate is true, NotSelectIfIndexSame is set only around UpdateView and is false again
    /// afterwards.
    /// </summary>
    public void UpdateShow(bool isUpdate)
    {
        if (UEGlobal.GetSkillLeagueMan() == null)
        {
            return;
        }

        if (mSkillCells != null)
        {
            for (int i = 0; i < mSkillCells.Length; ++i)
            {
                mSkillCells[i].Init(UEGlobal.GetSkillLeagueMan().GetSkillByIndex(i));
            }
        }

        if (SkillView != null)
        {
            if (isUpdate)
            {
                SkillView.NotSelectIfIndexSame = true;
            }
            SkillView.UpdateView();
            SkillView.NotSelectIfIndexSame = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mSkillCells = null;
    }

    /// <summary>
    /// Adds the effect at _effectPath under the matched cell's "EffectNode" child. Nothing happens
    /// if the cell, the node or the path is missing.
    /// </summary>
    public void PlayUpgradeEffect(int skillID)
    {
        DlgLeagueSkillCell cell = GetSkillCell(skillID);
        if (cell != null)
        {
            // 设置技能激活特效
            Transform tBg = cell.transform.Find("EffectNode");
            if (tBg != null && !string.IsNullOrEmpty(_effectPath))
            {
                UEGlobal.AddUIEffect(_effectPath, tBg, null, null);
            }
        }
    }

    private void GetLeagueWelfareBtnOnClick()
    {
        // Opens the league welfare dialog, which lists the welfare awards.
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueWelfare>();
    }
}
