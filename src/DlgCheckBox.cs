using System;
using UnityEngine;

/// <summary>
/// A check box: keeps its checked state and shows the check mark for it. A click calls the click
/// callback, then toggles it (unless isClickSetCheck is off, where the click callback decides) and
/// tells the check callback.
/// </summary>
public class DlgCheckBox : DlgButton
{
    public GameObject _checkMark;
    public bool isClickSetCheck = true;

    private bool mChecked = false;
    private Action<bool> mOnCheck;

    public void SetOnCheckCallback(Action<bool> callback)
    {
        mOnCheck = callback;
    }

    public bool IsChecked()
    {
        return mChecked;
    }

    public void SetChecked(bool isChecked)
    {
        SetChecked(isChecked, false);
    }

    // With invokeCallback the check callback is told the new state.
    public void SetChecked(bool isChecked, bool invokeCallback)
    {
        mChecked = isChecked;
        if (_checkMark != null)
        {
            _checkMark.SetActive(isChecked);
        }
        if (invokeCallback && mOnCheck != null)
        {
            mOnCheck(isChecked);
        }
    }

    // The click callback runs first and the box toggles after it: the callers that set the box in
    // their click callback set it to the opposite of the value they mean (DlgGameSettingDetail,
    // DlgMountSealCompose), and the toggle brings it to that value.
    protected override void OnClick()
    {
        base.OnClick();
        if (IsEnable() && isClickSetCheck)
        {
            SetChecked(!mChecked, true);
        }
    }
}
