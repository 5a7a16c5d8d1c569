/*
 * Lists the servant-shape rows as grid cells and greys those the host has not unlocked. For the
 * picked row it fills the name and one line per requirement, giving the servant's name, level and
 * star. mSelect keeps the picked row across shows, and the unlock and skill buttons send their
 * server commands with that row's tid. Rows come from the UI shape list, while the requirements
 * and luck skill come from the config record looked up by the same tid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Servant shapes: each shape of the shape table, unlocked or with the servants it asks for; a
/// shape can be unlocked, and its luck skill activated.
/// </summary>
public class DlgServantShape : DlgPanel
{
    public DlgSimpleGridView ShapeView;
    public UILabel _nameLabel;
    public UILabel _requireLabel;
    public DlgButton _unlockBtn;
    public DlgButton _activeSkillBtn;

    /// <summary>
    /// Index into the shape list; it is kept between shows, so OnShow reselects the last picked
    /// shape.
    /// </summary>
    private int mSelect = 0;

    public override void OnInit()
    {
        base.OnInit();
        ShapeView.Init(OnCreateCell, OnSelectCell);
        _unlockBtn.SetOnClickCallback(OnUnlockClick);
        _activeSkillBtn.SetOnClickCallback(OnActiveSkillClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        ShapeView.UpdateView(mSelect);
    }

    private static UIDataServantShape GetRow(int index)
    {
        List<UIDataServantShape> rows = UIDataUtil.GetLstServantShape();
        // An out-of-range index or a missing list gives null instead of throwing, so callers only
        // test for null.
        return rows != null && index >= 0 && index < rows.Count ? rows[index] : null;
    }

    private static SERVANT_SHAPE_CONFIG GetConf(UIDataServantShape row)
    {
        DATA_TYPE dt;
        // The tid is looked up in the config id space; a record of any other type becomes null
        // through the as cast.
        return row != null ? UEGlobal.GetDataMan().GetData(row.tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_SHAPE_CONFIG : null;
    }

    private void OnCreateCell(DlgGridCell cell, int index)
    {
        UIDataServantShape row = GetRow(index);
        if (row == null)
        {
            cell.Hide();
            return;
        }
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (label != null)
            label.text = row.name;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        // A cell is grey when there is no host servant data or when the shape is still locked.
        cell.SetGray(hostServant == null || !hostServant.IsShapeUnlocked(row.tid));
    }

    private void OnSelectCell(DlgGridCell cell, int index)
    {
        mSelect = index;
        UIDataServantShape row = GetRow(index);
        SERVANT_SHAPE_CONFIG conf = GetConf(row);
        UEHostServant hostServant = UEGlobal.GetHostServant();
        // When any lookup fails, the labels and buttons keep whatever they showed before.
        if (row == null || conf == null || hostServant == null)
        {
            return;
        }
        _nameLabel.text = row.name;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < conf.servant_requires.Length; i++)
        {
            SERVANT_SHAPE_CONFIG.SERVANT_REQ req = conf.servant_requires[i];
            // A zero servant id marks an unused requirement slot; for example, requirements with
            // ids 12, 0 and 7 produce two lines.
            if (req.req_unlock_servant_id == 0)
                continue;
            UEHostServant.ServantItem item = UEHostServant.ServantItem.CreateServantItem(req.req_unlock_servant_id);
            sb.Append(string.Format(UEGlobal.GetString("SERVANT_SHAPE_REQUIRE"), item != null ? item.GetName() : string.Empty,
                req.req_servant_level, req.req_servant_star)).Append('\n');
        }
        _requireLabel.text = sb.ToString();
        bool unlocked = hostServant.IsShapeUnlocked(row.tid);
        _unlockBtn.Show(!unlocked);
        // The skill button shows only for an unlocked shape whose config has a nonzero luck skill
        // id.
        _activeSkillBtn.Show(unlocked && conf.luck_skill_id != 0);
    }

    private void OnUnlockClick()
    {
        UIDataServantShape row = GetRow(mSelect);
        UESession session = UEGlobal.GetSession();
        if (row != null && session != null)
        {
            UEGSC2SPlayerUnlockServantShape cmd = new UEGSC2SPlayerUnlockServantShape();
            cmd.servantShapeID = row.tid;
            session.SendGameData(cmd);
        }
    }

    private void OnActiveSkillClick()
    {
        UIDataServantShape row = GetRow(mSelect);
        UESession session = UEGlobal.GetSession();
        if (row != null && session != null)
        {
            UEGSC2SActiveServantSkill cmd = new UEGSC2SActiveServantSkill();
            cmd.servant_shape_tid = row.tid;
            session.SendGameData(cmd);
        }
    }
}
