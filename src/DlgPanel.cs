using UnityEngine;

/// <summary>
/// A dialog: UIManager loads it from its prefab, inits it once (OnInit, its parts, OnPostInit),
/// then shows, hides and closes it. It ticks each frame while shown. The back, close and outer
/// area buttons are optional; each calls its handler, which closes the dialog unless overridden.
/// </summary>
public class DlgPanel : DlgChild
{
    public DlgButton BackButton;
    public DlgButton CloseButton;
    public DlgButton OuterArea;

    public UIShowState mShowState = UIShowState.None;

    private UIPanel mPanel = null;
    private DlgCamLayer mLayer = DlgCamLayer.UI_2D;

    public UIPanel Panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = UEMonoTools.GetOrAddComponent<UIPanel>(gameObject);
            }
            return mPanel;
        }
    }

    // Run once by UIManager after the dialog is loaded.
    internal void InitPanel()
    {
        if (mIsInited)
        {
            return;
        }
        if (BackButton != null)
        {
            BackButton.SetOnClickCallback(BackButtonOnClick);
        }
        if (CloseButton != null)
        {
            CloseButton.SetOnClickCallback(CloseButtonOnClick);
        }
        if (OuterArea != null)
        {
            OuterArea.SetOnClickCallback(OnClickOuterArea);
        }
        Init(this);
        InitChildren();
        OnPostInit();
    }

    public virtual void OnPostInit()
    {
    }

    public override void Show()
    {
        gameObject.SetActive(true);
        mShowState = UIShowState.Show;
        OnShow();
    }

    public override void Hide()
    {
        if (mShowState == UIShowState.Hide || mShowState == UIShowState.Close)
        {
            return;
        }
        mShowState = UIShowState.Hide;
        OnHide();
        gameObject.SetActive(false);
    }

    public override bool IsShow()
    {
        return mShowState == UIShowState.Show && gameObject.activeSelf;
    }

    // Hides the dialog, runs OnClose, takes it out of UIManager and destroys it.
    public override void Close()
    {
        if (mShowState == UIShowState.Close)
        {
            return;
        }
        mShowState = UIShowState.Close;
        gameObject.SetActive(false);
        OnClose();
        UIManager.Instance.RemoveDialog(this);
        Destroy(gameObject);
    }

    // Closes every dialog of the current stage but the main HUD.
    public static void CloseAll()
    {
        UIManager.Instance.CloseAll();
    }

    // Hands a command string to the dialog (links and guides); each dialog reads its own.
    public virtual void OperateCall(string str)
    {
    }

    // The cell a guide points at, by the id the dialog gives it; none here.
    public virtual DlgCellBase GetCellByID(uint id)
    {
        return null;
    }

    // A part of this dialog by its class.
    public T GetDialog<T>() where T : Component
    {
        return GetComponentInChildren<T>(true);
    }

    // Locks (false) or unlocks every button of the dialog.
    public void SetEnable(bool enable)
    {
        DlgButton[] buttons = GetComponentsInChildren<DlgButton>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetEnable(enable);
        }
    }

    // Plays the dialog's tweens of the group.
    public bool PlayTween(int tweenGroup, bool forward)
    {
        return UEUITools.PlayTween(this, tweenGroup, forward);
    }

    public void SetLayer(DlgCamLayer layer)
    {
        mLayer = layer;
        transform.SetParent(DlgRoot.Instance.GetLayerRoot(layer), false);
    }

    public DlgCamLayer GetLayer()
    {
        return mLayer;
    }

    public virtual void ResetLayer()
    {
        SetLayer(DlgCamLayer.UI_2D);
    }

    protected virtual void BackButtonOnClick()
    {
        Close();
    }

    protected virtual void CloseButtonOnClick()
    {
        Close();
    }

    protected virtual void OnClickOuterArea()
    {
        Close();
    }
}
