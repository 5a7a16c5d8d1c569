/*
 * Single-award panel with an extra clear button. After the player presses OK in a confirmation
 * box, it sends the command that clears the open-server activity.
 */
using UnityEngine;

public class DlgWelfareOpenServer : DlgWelfareSingleAward
{
    public DlgButton ClearBtn;

    public override void OnInit()
    {
        base.OnInit();
        if (ClearBtn != null)
        {
            ClearBtn.SetOnClickCallback(ClearBtnOnClick);
        }
    }

    private void ClearBtnOnClick()
    {
        {
            // Nothing is asked or sent without an activity. Cancel sends nothing, and no local
            // state changes here either way.
            if (mActivity != null)
            {
                UEGlobal.PopupMsgBox(
                        DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("WELFARE_OEPN_SERVER_CLEAR"), string.Empty,
                        delegate(DlgMsgBox.MB_BUTTON whickBtn, object info1, object info2, object info3)
                        {
                            if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
                            {
                                UEC2SCmd.ClearOpenServerActivity();
                            }
                        }
                        );
            }
        }
    }
}
