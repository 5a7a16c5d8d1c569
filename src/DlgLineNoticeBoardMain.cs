/*
 * Notice board frame that builds one tab per ChildPanelEnum value before COUNT. Each tab selection
 * opens the DlgLineNoticeBoard dialog and points it at that category. The tab index is cast
 * straight to ChildPanelEnum, so tab order must match enum order.
 */
using UnityEngine;

public class DlgLineNoticeBoardMain : DlgPanel {


    public DlgTabView _gridViewTab;
    DlgPanel _childDlg; 
    public enum ChildPanelEnum
    {
        New,
        Event,
        Important,
        Campaign,
        Update,
        Maintenance,
        Others,
        COUNT
    }
    public override void OnPostInit()
    {
        base.OnPostInit();
        string[] strTab = new string[(int)ChildPanelEnum.COUNT];
        for (int i = 0; i < strTab.Length; ++i)
        {
            // Keys run from LINEBOARDCATEGORY1 to LINEBOARDCATEGORY7, one per tab index.
            strTab[i] = UEGlobal.GetString("LINEBOARDCATEGORY" + (i + 1));
        }
        // Set here so OnSelectTab's null check passes and Close has a child to close even before
        // any tab opened one.
        _childDlg = new DlgPanel();
        _gridViewTab.Init(strTab, OnSelectTab);
        _gridViewTab.UpdateView(0);///selectioned first
    }

    public void OnSelectTab(DlgGridCell item, int index)
    {
        if (_childDlg == null)
        {
            return;
        }
        ShowChild((ChildPanelEnum)index);
    }


    void ShowChild(ChildPanelEnum childType) 
    {
        DlgLineNoticeBoard dlg = UEGlobal.GetUIMan().OpenDialog<DlgLineNoticeBoard>(false);
        if (dlg != null)
        {
            dlg.ResetContent(childType);
            _childDlg = dlg;
        }
    }

    public override void Close()
    {
        base.Close();
        _childDlg.Close();
    }
}
