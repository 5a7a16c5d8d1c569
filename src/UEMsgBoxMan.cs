/*
 * Opens the message-box manager dialog, puts it on the top or normal UI layer, and adds one box to
 * it.
 */
using UnityEngine;

/// <summary>
/// Pops message boxes up through DlgMsgBoxManager. A topmost box is drawn on the top UI layer.
/// </summary>
public class UEMsgBoxMan
{
    private static UEMsgBoxMan msInstance = null;

    public static UEMsgBoxMan Instance
    {
        get
        {
            if (msInstance == null)
            {
                // Made on first use; later calls return the same instance.
                msInstance = new UEMsgBoxMan();
            }
            return msInstance;
        }
    }

    public DlgMsgBox PopupMsgBox(DlgMsgBox.MB_STYLE type, string text, string title, DlgMsgBox.DelegateMsgBox callback, object info1, object info2, object info3, bool btnPosChange, bool isTopest, bool showImmediately)
    {
        DlgMsgBoxManager man = UIManager.Instance.OpenDialog<DlgMsgBoxManager>(false);
        if (man == null)
        {
            // No box is added when the manager dialog cannot be opened.
            return null;
        }
        // The layer is set on the manager dialog, not the new box, so each call sets it for every
        // box the manager holds.
        man.SetLayer(isTopest ? DlgCamLayer.UI_2D_Top : DlgCamLayer.UI_2D);
        return man.AddMsgBox(type, text, title, callback, info1, info2, info3, btnPosChange);
    }
}
