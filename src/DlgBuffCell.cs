/*
 * Shows one buff's icon and its remaining time, and hides the cell when given no buff. Tick
 * recomputes the time every frame from the buff's endTime and the current time.
 */
using UnityEngine;

/// <summary>
/// One buff: its icon and the time it has left; no buff hides the cell.
/// </summary>
public class DlgBuffCell : DlgChild
{
    public UISprite IconSprite;
    public UILabel TimeLabel;

    private BuffInfo mInfo;

    public void SetInfo(BuffInfo info)
    {
        mInfo = info;
        gameObject.SetActive(info != null);
        if (info == null)
        {
            return;
        }
        if (IconSprite != null)
        {
            UEUITools.SetSpriteName(IconSprite, UIUtility.GetIconName(info.icon_id), UEUITools.SpriteSetType.None);
        }
        RefreshTime();
    }

    void RefreshTime()
    {
        if (TimeLabel == null || mInfo == null)
        {
            return;
        }
        // An endTime of 0, or an end time already passed, leaves the label empty; endTime 1000 at
        // time 940 gives 60.
        int left = mInfo.endTime > 0 ? mInfo.endTime - UETimeUtil.GetTime() : 0;
        TimeLabel.text = left > 0 ? UIUtility.TimeToString(left) : string.Empty;
    }

    protected override void Tick()
    {
        base.Tick();
        RefreshTime();
    }
}
