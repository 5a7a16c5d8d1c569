using UnityEngine;

/// <summary>
/// The fight power change tip: old and new power and the difference (up or down), one tip of the
/// tip queue (UETipTweenMan); the next tip waits NextTipTime seconds.
/// </summary>
public class DlgFightPointTip : DlgPanel, UETipTweenMan.ITipTween
{
    public UILabel PowerLabel;
    public UILabel DiffLabel;
    public GameObject UpNode;
    public GameObject DownNode;
    public float NextTipTime = 1.5f;
    public float ShowTime = 2.0f;

    private float mLeftTime = 0;

    // Opened on its own (DlgHostInfo's fight power button) it shows the host's power, unchanged;
    // from the tip queue, Init follows with the change.
    public override void OnShow()
    {
        base.OnShow();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            Init(host.FightPower, host.FightPower);
        }
    }

    public void Init(int oldPower, int newPower)
    {
        int diff = newPower - oldPower;
        if (PowerLabel != null)
        {
            PowerLabel.text = newPower.ToString();
        }
        if (DiffLabel != null)
        {
            DiffLabel.text = (diff >= 0 ? "+" : string.Empty) + diff;
        }
        if (UpNode != null)
        {
            UpNode.SetActive(diff >= 0);
        }
        if (DownNode != null)
        {
            DownNode.SetActive(diff < 0);
        }
        mLeftTime = ShowTime;
    }

    public float GetNextTipTime()
    {
        return NextTipTime;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mLeftTime > 0)
        {
            mLeftTime -= Time.deltaTime;
            if (mLeftTime <= 0)
            {
                Close();
            }
        }
    }
}
