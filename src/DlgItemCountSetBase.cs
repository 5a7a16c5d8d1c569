/*
 * Holds an item template, an optional maximum and a current count that starts at 1. Every change
 * goes through SetItemCount, which clamps the count and redraws through UpdateUI. InitData must
 * run before use, and subclasses override ClickSureBtn to act on ItemCount.
 */
using UnityEngine;

/// <summary>
/// Picking a count of an item: its icon and name, the count with -/+/max buttons, and a sure
/// button that subclasses act on.
/// </summary>
public class DlgItemCountSetBase : DlgPanel
{
    public DlgInventoryItem _itemIcon;
    public UILabel _nameLabel;
    public UILabel _countLabel;
    public DlgButton _addBtn;
    public DlgButton _reduceBtn;
    public DlgButton _maxBtn;
    public DlgButton _sureBtn;

    protected uint mItemTid = 0;
    protected int mMaxValue = -1;       // -1: no upper bound
    private int mItemCount = 1;

    public int ItemCount
    {
        get { return mItemCount; }
    }

    public override void OnInit()
    {
        base.OnInit();
        if (_addBtn != null)
            _addBtn.SetOnClickCallback(OnAddClick);
        if (_reduceBtn != null)
            _reduceBtn.SetOnClickCallback(OnReduceClick);
        if (_maxBtn != null)
            _maxBtn.SetOnClickCallback(OnMaxClick);
        if (_sureBtn != null)
            _sureBtn.SetOnClickCallback(ClickSureBtn);
    }

    public virtual void InitData(uint id, int maxValue = -1)
    {
        mItemTid = id;
        mMaxValue = maxValue;
        mItemCount = 1;
        UEIvtrItem item = UEDataUtil.GetIvrtInfo(id);
        if (_itemIcon != null && item != null)
            _itemIcon.SetItem(item, -1);
        if (_nameLabel != null)
            _nameLabel.text = item != null ? item.GetNameWithColor() : string.Empty;
        UpdateUI();
    }

    protected void SetItemCount(int count)
    {
        // Clamps to the maximum first, then raises to the floor. With max 5, a count of 7 becomes
        // 5; with no max, 0 becomes 1; with max 0 the floor is 0, so the count becomes 0.
        if (mMaxValue >= 0)
        {
            count = Mathf.Min(count, mMaxValue);
        }
        mItemCount = Mathf.Max(count, mMaxValue == 0 ? 0 : 1);
        UpdateUI();
    }

    private void OnAddClick()
    {
        SetItemCount(mItemCount + 1);
    }

    private void OnReduceClick()
    {
        SetItemCount(mItemCount - 1);
    }

    private void OnMaxClick()
    {
        // A max of 0, or no max at all, leaves the count unchanged.
        if (mMaxValue > 0)
        {
            SetItemCount(mMaxValue);
        }
    }

    protected virtual void ClickSureBtn()
    {
    }

    protected virtual void UpdateUI()
    {
        if (_countLabel != null)
            _countLabel.text = mItemCount.ToString();
        // With no maximum, the add button is always enabled.
        if (_addBtn != null)
            _addBtn.SetEnable(mMaxValue < 0 || mItemCount < mMaxValue, true);
        // Reduce is disabled at 1 and below, which matches the floor of 1 in SetItemCount.
        if (_reduceBtn != null)
            _reduceBtn.SetEnable(mItemCount > 1, true);
    }
}
