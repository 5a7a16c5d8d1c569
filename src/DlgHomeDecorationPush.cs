/*
 * Shows a panel whose one optional button, wired in OnInit, starts home decoration by calling
 * UEC2SCmd.BeginDecoration.
 */
using com.u3d.bases.localization;
public class DlgHomeDecorationPush : DlgPanel
{
    public DlgButton decorationBtn;

    public override void OnInit()
    {
        base.OnInit();

        if (decorationBtn != null)
        {
            decorationBtn.SetOnClickCallback(DecorationBtnOnclick);
        }
    }

    //前往装修
    public void DecorationBtnOnclick()
    {
        UEC2SCmd.BeginDecoration();
    }
}
