using System;
using UnityEngine;

/// <summary>
/// One gem type of the gem compose list: its name and the gems of the type that the host's level
/// allows, each with how many the host holds; picking one tells the compose page.
/// </summary>
public class DlgGemComposeType : MonoBehaviour
{
    public UILabel _typeName;
    public DlgSimpleGridView _gemGridView;

    private UEGemComposeConf.GemTypeInfo mInfo;
    private Action<UEGemComposeConf.GemComposeInfo> mOnSelect;
    private int mLevel;
    private System.Collections.Generic.List<UEGemComposeConf.GemComposeInfo> mGems = new System.Collections.Generic.List<UEGemComposeConf.GemComposeInfo>();

    public void SetInfo(UEGemComposeConf.GemTypeInfo info, Action<UEGemComposeConf.GemComposeInfo> onSelect, int level)
    {
        mInfo = info;
        mOnSelect = onSelect;
        mLevel = level;
        if (_typeName != null)
        {
            _typeName.text = info != null ? info.name : string.Empty;
        }
        mGems.Clear();
        for (int i = 0; info != null && i < info.Gems.Count; i++)
        {
            GEM_ESSENCE ess = UEDataUtil.GetGemEssence(info.Gems[i].id);
            // Gems whose compose level is above the host's are left out
            if (ess == null || ess.compose_lvl_lmt <= mLevel)
            {
                mGems.Add(info.Gems[i]);
            }
        }
        if (_gemGridView != null)
        {
            _gemGridView.Init(OnCreateGemCell, OnSelectGemCell);
            _gemGridView.UpdateView(-1);
        }
    }

    private void OnCreateGemCell(DlgGridCell cell, int index)
    {
        if (index >= mGems.Count)
        {
            cell.Hide();
            return;
        }
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item != null)
        {
            UEHostPackSet packSet = UEGlobal.GetHostPackSet();
            int have = packSet != null ? packSet.GetItemNum(mGems[index].id) : 0;
            item.SetItem(UEDataUtil.GetIvrtInfo(mGems[index].id), have);
        }
    }

    private void OnSelectGemCell(DlgGridCell cell, int index)
    {
        if (index < mGems.Count && mOnSelect != null)
        {
            mOnSelect(mGems[index]);
        }
    }

    // Picks the type's first gem
    public void SelectDefault()
    {
        if (mGems.Count > 0 && mOnSelect != null)
        {
            if (_gemGridView != null)
            {
                _gemGridView.UpdateView(0);
            }
            mOnSelect(mGems[0]);
        }
    }

    // Redraws the held counts
    public void RefreshInfo()
    {
        if (mInfo != null)
        {
            SetInfo(mInfo, mOnSelect, mLevel);
        }
    }
}
