/*
 * Shows one servant's name, level, attributes, fight power, stars and skills, with upgrade, feed
 * and refine actions. UpdateView stores the servant and fills the labels, and Refresh redraws with
 * the stored servant. Upgrade and refine send requests directly: upgrade needs
 * CanShowUpgradeRedPoint, and refine needs enough refine tools in the packs. Feed opens
 * DlgServantExpStone for this servant.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One servant: name, level, stars, attributes, fight power and skills; it can rise a star with
/// its stones, be fed experience stones, or be refined.
/// </summary>
public class DlgServantInfo : DlgPanel
{
    public UILabel _nameLabel;
    public UILabel _levelLabel;
    public UILabel _attackLabel;
    public UILabel _defenceLabel;
    public UILabel _hpLabel;
    public UILabel _powerLabel;
    public UISprite[] _stars;
    public DlgServantSkillCell[] SkillCells;
    public DlgButton _upgradeBtn;
    public DlgButton _feedBtn;
    public DlgButton _refineBtn;

    /// <summary>
    /// Stored by UpdateView; every click handler and Refresh act on it.
    /// </summary>
    private UEHostServant.ServantItem mItem;

    public override void OnInit()
    {
        base.OnInit();
        _upgradeBtn.SetOnClickCallback(OnUpgradeClick);
        _feedBtn.SetOnClickCallback(OnFeedClick);
        if (_refineBtn != null)
            _refineBtn.SetOnClickCallback(OnRefineClick);
    }

    public void UpdateView(UEHostServant.ServantItem item)
    {
        mItem = item;
        if (item == null)
        {
            // A null item clears the stored servant but leaves the previous labels on screen.
            return;
        }
        _nameLabel.text = item.GetName();
        _levelLabel.text = "Lv." + item.GetShowLevel();
        _attackLabel.text = item.GetShowAttack().ToString();
        _defenceLabel.text = item.GetShowDefence().ToString();
        _hpLabel.text = item.GetShowHP().ToString();
        _powerLabel.text = item.GetShowFightPower().ToString();
        for (int i = 0; _stars != null && i < _stars.Length; i++)
        {
            if (_stars[i] != null)
                _stars[i].gameObject.SetActive(i < item.StarNum);
        }
        List<SERVANT_CONFIG.SERVANT_SKILL> skills = item.GetInitServantSkills();
        for (int i = 0; SkillCells != null && i < SkillCells.Length; i++)
        {
            if (SkillCells[i] == null)
                continue;
            // Cells beyond the servant's skill count are hidden; for example, 2 skills with 4
            // cells shows the first two.
            SkillCells[i].Show(i < skills.Count);
            if (i < skills.Count)
                SkillCells[i].InitSkill(skills[i]);
        }
        // Upgrade is enabled under the same condition that shows its red point, and the click
        // checks it again.
        _upgradeBtn.SetEnable(item.CanShowUpgradeRedPoint(), true);
        // Feeding and refining need an active servant.
        _feedBtn.SetEnable(item.IsActive, true);
        if (_refineBtn != null)
            _refineBtn.SetEnable(item.IsActive, true);
    }

    // the shown servant again, after its state changed
    public void Refresh()
    {
        UpdateView(mItem);
    }

    private void OnUpgradeClick()
    {
        UESession session = UEGlobal.GetSession();
        if (mItem == null || session == null || !mItem.CanShowUpgradeRedPoint())
        {
            return;
        }
        UEGSC2SServantUpgrade cmd = new UEGSC2SServantUpgrade();
        cmd.tid = mItem.GetID();
        session.SendGameData(cmd);
    }

    private void OnFeedClick()
    {
        DlgServantExpStone dlg = UEGlobal.GetUIMan().OpenDialog<DlgServantExpStone>(false);
        if (dlg != null)
        {
            dlg.SetServant(mItem);
        }
    }

    private void OnRefineClick()
    {
        UESession session = UEGlobal.GetSession();
        UEHostPackSet packSet = UEGlobal.GetHostPackSet();
        if (mItem == null || session == null || packSet == null)
        {
            return;
        }
        // For example, needing 3 refine tools while holding 2 shows the lack-of-item error and
        // sends nothing.
        if (packSet.GetItemNum((uint)mItem.BaseConf.refine_tool_id) < mItem.BaseConf.refine_tool_num)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_REFINE_LACK_ITEM"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        UEGSC2SRefineServant cmd = new UEGSC2SRefineServant();
        cmd.servantId = mItem.GetID();
        session.SendGameData(cmd);
    }
}
