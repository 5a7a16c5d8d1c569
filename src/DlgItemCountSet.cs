using UnityEngine;

/// <summary>
/// Picking how many of a stack to attach to a mail.
/// </summary>
public class DlgItemCountSet : DlgItemCountSetBase
{
    public void InitData(UEIvtrItem item, int maxCount)
    {
        if (item == null)
        {
            Close();
            return;
        }
        InitData(item.Tid, maxCount);
        SetItemCount(maxCount);
    }

    protected override void ClickSureBtn()
    {
        base.ClickSureBtn();
        DlgMailEdit dlg = UEGlobal.GetUIMan().GetDialog<DlgMailEdit>();
        if (dlg != null && ItemCount > 0)
        {
            dlg.SetItemCount(ItemCount);
        }
        Close();
    }
}
