/*
 * Runs one message box that a DlgMsgBoxManager keeps track of. Init fills the title and text,
 * stores the callback and up to three caller objects, and chooses which buttons are visible from
 * the style. The OK, Yes and centre buttons all go to OnClickOK, and Cancel and No go to
 * OnClickCancel. Both call the callback with an MB_BUTTON and the stored objects, then close the
 * box. Close hands the box back to the manager through Remove, and a background click asks the
 * manager to bring this box to the top. Depth reads and writes the UIPanel depth, and ResetLayer
 * uses the manager's layer when that dialog exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UEngine;

public class DlgMsgBox : DlgPanel
{
    public UILabel _title;
    public UILabel _text;
    public DlgButton _btnOK;
    public DlgButton _btnCancel;
    public DlgButton _btnOKCenter;
    public DlgButton _btnYes;
    public DlgButton _btnNo;
    public DlgButton _btnBackground;
    public UILabel _okBtnText;
    public UILabel _cancelBtnText;

    public string TitleStr, DescStr;

    public enum MB_BUTTON { CANCLE, OK }
    /// <summary>
    /// The three info objects given to Init come back unchanged in every callback call.
    /// </summary>
    public delegate void DelegateMsgBox(MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null);
    public enum MB_STYLE { OK, OK_CANCEL, YES_NO }

    private DelegateMsgBox _msgBoxCallback;
    private object _info1;
    private object _info2;
    private object _info3;
    private DlgMsgBoxManager _msgBoxManager;

    public UIPanel _uiPanel;


    /// <summary>
    /// A slot position with an in-use flag. SetPos stores it and moves the box to Pos.
    /// </summary>
    public class MsgBoxPos
    {
        public int Index;
        public Vector2 Pos;
        public bool IsInUse;
    }
    public MsgBoxPos _boxPos;

    /// <summary>
    /// Finds the UIPanel on first use. Without one, the getter returns -1 and the setter does
    /// nothing.
    /// </summary>
    public int Depth
    {
        get
        {
            if (null == _uiPanel)
            {
                _uiPanel = GetComponent<UIPanel>();
            }

            if (null == _uiPanel)
            {
                return -1;
            }

            return _uiPanel.depth;
        }

        set
        {
            if (null == _uiPanel)
            {
                _uiPanel = GetComponent<UIPanel>();
            }

            if (null == _uiPanel)
            {
                return;
            }

            _uiPanel.depth = value;
        }
    }

    public override void OnInit()
    {
        base.OnInit();

        // The buttons are wired here, not in Init, which only changes which buttons are shown.
        _btnOK.SetOnClickCallback(OnClickOK);
        _btnCancel.SetOnClickCallback(OnClickCancel);
        _btnYes.SetOnClickCallback(OnClickOK);
        _btnNo.SetOnClickCallback(OnClickCancel);
        _btnOKCenter.SetOnClickCallback(OnClickOK);
        if (_btnBackground != null)
        {
            _btnBackground.SetOnClickCallback(OnClickBackground);
        }
    }

    public void Init(DlgMsgBoxManager msgBoxManager, string title, string text, DlgMsgBox.MB_STYLE style, bool btnPosChange, DlgMsgBox.DelegateMsgBox msgBoxCallback, object info1 = null, object info2 = null, object info3 = null)
    {
        base.Init(this);
        _msgBoxManager = msgBoxManager;
        _title.text = title;
        _text.text = text;
        TitleStr = title;
        DescStr = text;
        _msgBoxCallback = msgBoxCallback;
        _info1 = info1;
        _info2 = info2;
        _info3 = info3;
        ChangeStyle(style, btnPosChange);
    }

    public void SetBtnText(string okBtnText, string cancelBtnText)
    {
        if (_okBtnText != null)
        {
            _okBtnText.text = okBtnText;
        }
        if (_cancelBtnText != null)
        {
            _cancelBtnText.text = cancelBtnText;
        }
    }

    private void ChangeStyle(MB_STYLE style, bool btnPosChange)
    {
        // All five buttons are hidden first, so only the pair for the chosen style ends up
        // visible.
        _btnOK.Show(false);
        _btnCancel.Show(false);
        _btnOKCenter.Show(false);
        _btnYes.Show(false);
        _btnNo.Show(false);
        switch (style)
        {
            case DlgMsgBox.MB_STYLE.OK:
                _btnOKCenter.Show(true);
                break;
            case DlgMsgBox.MB_STYLE.OK_CANCEL:
                _btnOK.Show(true);
                _btnCancel.Show(true);
                break;
            case DlgMsgBox.MB_STYLE.YES_NO:
                _btnYes.Show(true);
                _btnNo.Show(true);
                break;
        }

        if (btnPosChange)
        {
            // Each call with btnPosChange set swaps the pairs again, so two such calls put the
            // buttons back where they were.
            UEMonoTools.ExchangePosition(_btnCancel.gameObject, _btnOK.gameObject);
            UEMonoTools.ExchangePosition(_btnNo.gameObject, _btnYes.gameObject);
        }
    }

    private void OnClickOK()
    {
        if (_msgBoxCallback != null)
        {
            // The callback runs before Close, so it still sees the box registered with the
            // manager.
            _msgBoxCallback(MB_BUTTON.OK, _info1, _info2, _info3);
        }
        Close();
    }

    private void OnClickCancel()
    {
        if (_msgBoxCallback != null)
        {
            _msgBoxCallback(MB_BUTTON.CANCLE, _info1, _info2, _info3);
        }
        Close();
    }

    private void OnClickBackground()
    {
        _msgBoxManager.SetMsgBoxOnTop(this);
    }

    public void SetPos(MsgBoxPos boxPos)
    {
        _boxPos = boxPos;
        transform.localPosition = _boxPos.Pos;
    }

    public void SetParent(GameObject parent)
    {
        transform.parent = parent.transform;
    }

    public override void Close()
    {
        // The manager is told to remove the box after the panel closes. Init must have set
        // _msgBoxManager first, because Close uses it directly.
        base.Close();
        _msgBoxManager.Remove(this);
    }
    public override void ResetLayer()
    {
        DlgMsgBoxManager dlgMsgBoxManager = UEGlobal.GetUIMan().GetDialog<DlgMsgBoxManager>();

        if (dlgMsgBoxManager != null)
        {
            SetLayer(dlgMsgBoxManager.GetLayer());
        }
        else
        {
            base.ResetLayer();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the callback drops the box's reference to the caller's delegate once the box is
        // destroyed.
        _msgBoxCallback = null;
    }
}
