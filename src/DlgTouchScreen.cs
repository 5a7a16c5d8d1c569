using UnityEngine;

/// <summary>
/// Marks where the screen was touched: its mark jumps to the touch and shows for a moment.
/// </summary>
public class DlgTouchScreen : DlgPanel
{
    // seconds the mark shows
    private const float SHOW_TIME = 0.5f;

    public GameObject _touchMark;

    private float mShowLeft;

    public static void ShowTouchPos(Vector2 screenPos)
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        DlgTouchScreen dlg = uiMan != null ? uiMan.GetDialog<DlgTouchScreen>() : null;
        if (dlg != null)
        {
            dlg.ShowMark(screenPos);
        }
    }

    private void ShowMark(Vector2 screenPos)
    {
        if (_touchMark == null)
        {
            return;
        }
        _touchMark.transform.localPosition = new Vector3(screenPos.x - Screen.width * 0.5f, screenPos.y - Screen.height * 0.5f, 0);
        _touchMark.SetActive(true);
        mShowLeft = SHOW_TIME;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mShowLeft > 0)
        {
            mShowLeft -= Time.deltaTime;
            if (mShowLeft <= 0 && _touchMark != null)
            {
                _touchMark.SetActive(false);
            }
        }
    }
}
