using System;
using UnityEngine;

/// <summary>
/// A button driven by NGUI's OnClick and OnPress messages. A press held LONG_PRESS_TIME is a long
/// press: the long-press callback runs once and the keep-press callback every KEEP_PRESS_INTERVAL
/// while it is held, and the click that ends such a press is dropped. A disabled button ignores
/// clicks and presses. The red points, one node per RedPointType, and the surround effect are
/// optional.
/// </summary>
public class DlgButton : MonoBehaviour
{
    public enum RedPointType
    {
        Red,
        Yellow,
        New,
        TimeLimit,
        Warning,
    }

    public delegate void ButtonDelegate();

    protected const float LONG_PRESS_TIME = 0.5f;
    protected const float KEEP_PRESS_INTERVAL = 0.1f;

    public GameObject[] _redPoints;
    public GameObject _surroundEffect;

    private ButtonDelegate mOnClick;
    private ButtonDelegate mOnLongPress;
    private ButtonDelegate mOnPressDown;
    private ButtonDelegate mOnPressUp;
    private Action<bool> mOnPressUpOnBtn;
    private ButtonDelegate mOnKeepPressTick;
    private bool mEnable = true;
    private bool mPressed = false;
    private bool mLongPressed = false;
    private float mPressTime;
    private float mNextKeepPressTime;

    public void SetOnClickCallback(ButtonDelegate callback)
    {
        mOnClick = callback;
    }

    public void SetOnLongPressCallback(ButtonDelegate callback)
    {
        mOnLongPress = callback;
    }

    public void SetOnPressDownCallback(ButtonDelegate callback)
    {
        mOnPressDown = callback;
    }

    public void SetOnPressUpCallback(ButtonDelegate callback)
    {
        mOnPressUp = callback;
    }

    // The callback is told whether the press ended over the button.
    public void SetOnPressUpCallback(Action<bool> callback)
    {
        mOnPressUpOnBtn = callback;
    }

    public void SetKeepPressTickCallback(ButtonDelegate callback)
    {
        mOnKeepPressTick = callback;
    }

    // NGUI message.
    protected virtual void OnClick()
    {
        if (!mEnable)
        {
            return;
        }
        if (mLongPressed)
        {
            mLongPressed = false;
            return;
        }
        if (mOnClick != null)
        {
            mOnClick();
        }
    }

    // NGUI message.
    protected virtual void OnPress(bool isPressed)
    {
        if (!mEnable)
        {
            mPressed = false;
            return;
        }
        if (isPressed)
        {
            mPressed = true;
            mLongPressed = false;
            mPressTime = Time.realtimeSinceStartup;
            mNextKeepPressTime = mPressTime + LONG_PRESS_TIME;
            if (mOnPressDown != null)
            {
                mOnPressDown();
            }
        }
        else
        {
            mPressed = false;
            if (mOnPressUp != null)
            {
                mOnPressUp();
            }
            if (mOnPressUpOnBtn != null)
            {
                mOnPressUpOnBtn(UICamera.hoveredObject == null || UICamera.hoveredObject == gameObject);
            }
        }
    }

    public void SimulateClick()
    {
        OnClick();
    }

    void Update()
    {
        Tick();
    }

    protected virtual void Tick()
    {
        if (!mPressed)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (now - mPressTime < LONG_PRESS_TIME)
        {
            return;
        }
        if (!mLongPressed && mOnLongPress != null)
        {
            mLongPressed = true;
            mOnLongPress();
        }
        if (mOnKeepPressTick != null && now >= mNextKeepPressTime)
        {
            mLongPressed = true;
            mNextKeepPressTime = now + KEEP_PRESS_INTERVAL;
            mOnKeepPressTick();
        }
    }

    public void SetEnable(bool enable)
    {
        SetEnable(enable, false);
    }

    // With setGray a disabled button is also grayed, an enabled one ungrayed.
    public void SetEnable(bool enable, bool setGray)
    {
        mEnable = enable;
        if (!enable)
        {
            mPressed = false;
        }
        if (setGray)
        {
            SetGray(!enable);
        }
    }

    public bool IsEnable()
    {
        return mEnable;
    }

    public void SetGray(bool isGray)
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].SetGray(isGray);
        }
    }

    // True when the button is then seen (its parents are shown too).
    public virtual bool Show()
    {
        gameObject.SetActive(true);
        return gameObject.activeInHierarchy;
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    public bool IsShowInHierarchy()
    {
        return gameObject.activeInHierarchy;
    }

    // Shows the red point of the given type (and no other), or hides them all.
    public void ShowRedPoint(bool isShow, RedPointType type = RedPointType.Red)
    {
        if (_redPoints == null)
        {
            return;
        }
        for (int i = 0; i < _redPoints.Length; i++)
        {
            if (_redPoints[i] != null)
            {
                _redPoints[i].SetActive(isShow && i == (int)type);
            }
        }
    }

    public void ShowSurroundEffect(bool isShow)
    {
        if (_surroundEffect != null)
        {
            _surroundEffect.SetActive(isShow);
        }
    }
}
