using UnityEngine;

/// <summary>
/// The wedding is about to begin: the couple's names and the seconds left (the marriage table's
/// end_timeout); it closes when the time is out.
/// </summary>
public class DlgMarriageOpenReady : DlgPanel
{
    public UILabel CoupleLabel;
    public UILabel CountDownLabel;

    private float mLeft = 0;

    public override void OnShow()
    {
        base.OnShow();
        UEHostMarry marry = UEGlobal.GetHostMerry();
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (CoupleLabel != null && marry != null && marry.CoupleInfo != null)
        {
            CoupleLabel.text = marry.CoupleInfo.husband_name.getString("UNICODE") + " & " + marry.CoupleInfo.wife_name.getString("UNICODE");
        }
        mLeft = config != null ? config.end_timeout : 0;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mLeft <= 0)
        {
            return;
        }
        mLeft -= Time.deltaTime;
        if (CountDownLabel != null)
        {
            CountDownLabel.text = UIUtility.TimeToString(Mathf.CeilToInt(Mathf.Max(0, mLeft)));
        }
        if (mLeft <= 0)
        {
            Close();
        }
    }
}
