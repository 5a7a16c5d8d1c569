using UnityEngine;

/// <summary>
/// The host's weapon flash levels: one cell a level up to the highest the host can reach;
/// a cell shows its level, whether the host has unlocked it and whether it is the one shown.
/// Cell components: 0 the level label, 1 the lock mark, 2 the in-use mark.
/// </summary>
public class DlgFlash : DlgPanel
{
    public DlgScrollView _scrollView;
    public UILabel _curLevelLabel;

    public override void OnShow()
    {
        base.OnShow();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null && _scrollView != null)
        {
            _scrollView.Init(host.MaxEffectLvl, UpdateScrollViewCell);
            _scrollView.UpdateView();
        }
        RefreshUI();
    }

    // Fills the cell of level index + 1.
    public void UpdateScrollViewCell(DlgGridCell cell, int index)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (cell == null || host == null)
        {
            return;
        }
        int level = index + 1;
        UILabel levelLabel = cell.GetCellComponent<UILabel>(0);
        if (levelLabel != null)
        {
            levelLabel.text = UIUtility.GetLevelText(level);
        }
        Component lockMark = cell.GetCellComponent<Component>(1);
        if (lockMark != null)
        {
            lockMark.gameObject.SetActive(level > host.MaxActiveEffectLvl);
        }
        Component inUseMark = cell.GetCellComponent<Component>(2);
        if (inUseMark != null)
        {
            inUseMark.gameObject.SetActive(level == host.ServerEffectLvl);
        }
    }

    // Fills every cell again, for a change of the host's levels.
    public void UpdateScrollCellState()
    {
        if (_scrollView == null)
        {
            return;
        }
        for (int i = 0; i < _scrollView.GetCellCount(); i++)
        {
            UpdateScrollViewCell(_scrollView.GetCell(i), i);
        }
    }

    public void RefreshUI()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (_curLevelLabel != null && host != null)
        {
            _curLevelLabel.text = UIUtility.GetLevelText(host.ServerEffectLvl);
        }
    }
}
