/*
 * Mirrors the progress manager's current progress into a bar, a title and a percentage label. It
 * refreshes when shown and again on every Tick. The panel closes itself as soon as either the
 * manager or its current progress is missing.
 */
using UnityEngine;

public class DlgProgressBar : DlgPanel
{
    public UIProgressBar _progressBar;
    public UILabel _title;
    public UILabel _text;

    private UEProgressDescriptorBase mCurrentDescriptor = null;

    public override void OnShow()
    {
        base.OnShow();

        Refresh();
    }
    
    protected override void Tick()
    {
        Refresh();
    }

    private void Refresh()
    {
        UEProgressMan progressMan = UEGlobal.GetProgerssMan();
        if (progressMan == null)
        {
            Close();
            return;
        }

        UEProgressDescriptorBase curProgress = progressMan.GetCurShowProgress();
        if (curProgress == null)
        {
            Close();
            return;
        }

        SetTitle(curProgress.GetTitle());

        SetProgress(curProgress.GetCurProgress(), curProgress.GetMaxProgress(), curProgress.IsForward());

        // The ratio is rounded to two decimals before scaling, so 37 of 120 gives 0.3083, then
        // 0.31, then "31%". The maximum must be non-zero.
        string szPercent = System.Math.Round(curProgress.GetCurProgress() / curProgress.GetMaxProgress(), 2) * 100d + "%";
        SetText(szPercent);
    }

    /// <summary>
    /// A backward bar drains instead of filling: 30 of 120 gives 1 − 0.25 = 0.75.
    /// </summary>
    private void SetProgress(double current, double max, bool forward)
    {
        if (forward)
        {
            _progressBar.value = (float)(current / max);
        }
        else
        {
            _progressBar.value = 1 - (float)(current / max);
        }
    }

    private void SetText(string szText)
    {
        _text.text = szText;
    }

    private void SetTitle(string szText)
    {
        _title.text = szText;
    }
}
