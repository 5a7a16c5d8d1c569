using UnityEngine;

/// <summary>
/// An HP bar. A boss's HP is drawn in several bars stacked: the top bar shows the HP of the bar
/// now being lost, and the count shows how many bars are left (CurHpIndex). The trailing bar
/// follows the top one after a change, unless the change is set at once.
/// </summary>
public class DlgHPProgress : DlgChild
{
    public UISlider _bar;
    public UISlider _trailBar;
    public UILabel _hpLabel;
    public UILabel _barNumLabel;
    public float _trailSpeed = 0.5f;       // share of a bar per second

    private float mValue = 1.0f;
    private int mCurHpIndex = 0;

    // Bars left, counting the one shown (1 for a single bar).
    public int CurHpIndex
    {
        get { return mCurHpIndex; }
    }

    // HP share of the whole, 0..1.
    public float GetValue()
    {
        return mValue;
    }

    public void SetValue(int curHp, int maxHp)
    {
        SetValue(curHp, maxHp, 1, true);
    }

    public void SetValue(int curHp, int maxHp, int barNum)
    {
        SetValue(curHp, maxHp, barNum, true);
    }

    // tween false sets the trailing bar at once (a new target).
    public void SetValue(int curHp, int maxHp, int barNum, bool tween)
    {
        if (barNum < 1)
        {
            barNum = 1;
        }
        mValue = maxHp > 0 ? Mathf.Clamp01((float)curHp / maxHp) : 0;
        float bars = mValue * barNum;
        mCurHpIndex = Mathf.CeilToInt(bars);
        float top = mCurHpIndex > 0 ? bars - (mCurHpIndex - 1) : 0;
        if (_bar != null)
        {
            _bar.value = top;
        }
        if (_trailBar != null && (!tween || _trailBar.value < top))
        {
            _trailBar.value = top;
        }
        if (_hpLabel != null)
        {
            _hpLabel.text = curHp + "/" + maxHp;
        }
        if (_barNumLabel != null)
        {
            _barNumLabel.text = barNum > 1 ? "x" + mCurHpIndex : string.Empty;
        }
    }

    public void Clear()
    {
        mValue = 1.0f;
        mCurHpIndex = 0;
        if (_bar != null)
        {
            _bar.value = 1.0f;
        }
        if (_trailBar != null)
        {
            _trailBar.value = 1.0f;
        }
        if (_hpLabel != null)
        {
            _hpLabel.text = string.Empty;
        }
        if (_barNumLabel != null)
        {
            _barNumLabel.text = string.Empty;
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (_trailBar != null && _bar != null && _trailBar.value > _bar.value)
        {
            _trailBar.value = Mathf.Max(_bar.value, _trailBar.value - _trailSpeed * Time.deltaTime);
        }
    }
}
