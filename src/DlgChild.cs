using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of a dialog with its own set-up, show, hide and tick. The panel it sits in inits it
/// after the panel's OnInit; one made later (a pooled copy) inits itself on its first frame.
/// It ticks each frame while it is inited and shown.
/// </summary>
public class DlgChild : DlgBase
{
    private DlgPanel mParentPanel = null;

    // The panel this part belongs to: the one given to Init, else the nearest panel above it.
    public DlgPanel ParentPanel
    {
        get
        {
            if (mParentPanel == null && transform.parent != null)
            {
                mParentPanel = NGUITools.FindInParents<DlgPanel>(transform.parent.gameObject);
            }
            return mParentPanel;
        }
    }

    public override void Init()
    {
        if (mIsInited)
        {
            return;
        }
        base.Init();
        OnInit();
    }

    public void Init(DlgPanel parentPanel)
    {
        mParentPanel = parentPanel;
        Init();
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnShow()
    {
    }

    public virtual void OnHide()
    {
    }

    public virtual void OnClose()
    {
    }

    protected virtual void Tick()
    {
    }

    public virtual void Show()
    {
        if (!mIsInited)
        {
            Init();
        }
        gameObject.SetActive(true);
        OnShow();
    }

    public void Show(bool isShow)
    {
        if (isShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public virtual void Hide()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        OnHide();
        gameObject.SetActive(false);
    }

    public virtual bool IsShow()
    {
        return gameObject.activeSelf;
    }

    // Closes the part for good: OnClose, then the object is destroyed.
    public virtual void Close()
    {
        OnClose();
        Destroy(gameObject);
    }

    // Inits the parts below this one that are not panels of their own.
    protected void InitChildren()
    {
        DlgChild[] children = GetComponentsInChildren<DlgChild>(true);
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i] != this && !(children[i] is DlgPanel) && !children[i].mIsInited)
            {
                children[i].Init(children[i].ParentPanel);
            }
        }
    }

    protected virtual void Awake()
    {
    }

    void Start()
    {
        if (!mIsInited && !(this is DlgPanel))
        {
            Init();
        }
    }

    void Update()
    {
        if (mIsInited && IsShow())
        {
            Tick();
        }
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
        mParentPanel = null;
    }
}
