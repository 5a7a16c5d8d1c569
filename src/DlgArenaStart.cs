using UnityEngine;

/// <summary>
/// The countdown before an offline-arena challenge begins; the server's open message closes it.
/// </summary>
public class DlgArenaStart : DlgPanel
{
    public UILabel CountDownLabel;
    public float CountDown = 3.0f;

    private float mLeft = 0;

    public override void OnShow()
    {
        base.OnShow();
        mLeft = CountDown;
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
            CountDownLabel.text = Mathf.CeilToInt(Mathf.Max(0, mLeft)).ToString();
        }
    }
}
