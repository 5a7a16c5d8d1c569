using UnityEngine;

/// <summary>
/// Exp gains over the HUD: a small "+N" for each gain, and, for a large one (a task's, or more
/// than LARGE_SHARE of the level), the large exp animation (DlgLargeExp) from the old exp.
/// </summary>
public class DlgCommonExp : DlgPanel
{
    public const float LARGE_SHARE = 0.1f;

    public UILabel _expLabel;
    public DlgLargeExp _largeExp;
    public float _labelShowTime = 2.0f;

    private float mLabelTime = 0;

    public void ReceiveExp(UEGSS2CReceiveExp cmd, long curExp, int level)
    {
        if (cmd == null || cmd.exp <= 0)
        {
            return;
        }
        long curExpNow;
        long needExp;
        UEPlayerUtil.GetExp(out curExpNow, out needExp);
        bool large = cmd.reason == UEGSS2CReceiveExp.ReasonType.TASK || (needExp > 0 && cmd.exp > needExp * LARGE_SHARE);
        if (large && _largeExp != null && !_largeExp.IsPlaying)
        {
            IncExp inc = new IncExp();
            inc.curLevel = level;
            inc.curExp = curExp;
            inc.expInc = cmd.exp;
            _largeExp.Show();
            _largeExp.PlayTween(inc, cmd.pos);
            return;
        }
        if (_expLabel != null)
        {
            _expLabel.gameObject.SetActive(true);
            _expLabel.text = "+" + cmd.exp;
            mLabelTime = _labelShowTime;
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (mLabelTime > 0)
        {
            mLabelTime -= Time.deltaTime;
            if (mLabelTime <= 0 && _expLabel != null)
            {
                _expLabel.gameObject.SetActive(false);
            }
        }
    }
}
