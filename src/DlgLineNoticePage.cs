/*
 * Paged web notice dialog. On init it copies each content URL from the SDK's notice list, opens
 * the first page and shows "1/N". The up and down buttons move one page at a time, reloading the
 * web view and the label, and UpdateButton hides whichever button would step past either end. The
 * check box turns page notices off for later, and the web view is shown and hidden along with the
 * dialog.
 */
using System;
using System.Collections.Generic;

public class DlgLineNoticePage : DlgPanel {

    public DlgButton PageDownBtn;
    public DlgButton PageUpBtn;
    public DlgCheckBox NotShowCheckBox;
    public UILabel PageLabel;
    public DlgWebView WebView;
    private List<String> mUrlList = new List<String>();
    private int mCurPage = 0;

    public override void OnInit()
    {
        base.OnInit();

        if (PageDownBtn != null)
        {
            PageDownBtn.SetOnClickCallback(OnClickPageDown);
        }
        
        if (PageUpBtn != null)
        {
            PageUpBtn.SetOnClickCallback(OnClickPageUp);
            PageUpBtn.gameObject.SetActive(false);
        }
        
        if (null != NotShowCheckBox)
        {
            NotShowCheckBox.SetOnCheckCallback(OnCheckHidePageNotice);
        }

        mUrlList.Clear();
        mCurPage = 0;
        List<PageNoticeInfo> noticeList = SDKMan.GetInstance().NoticePage;
        // With no notice list the label is cleared, UpdateButton hides both buttons because the
        // URL list is empty, and an error is logged.
        if(null == noticeList)
        {
            PageLabel.text = string.Empty;

            UpdateButton();
            BelraVex.UELogMan.LogError("DlgLineNoticePage get noticepage error is null!", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        for (int index = 0; index < noticeList.Count; ++index)
        {
            BelraVex.UELogMan.LogMsg("DlgLineNoticePage get contenturl index: " + index + " url:" + noticeList[index].ContentUrl, BelraVex.LoggerFile.LF_DEFAULT);
            mUrlList.Add(noticeList[index].ContentUrl);
        }

        if (null != PageLabel && mUrlList.Count > 0)
        {
            PageLabel.text = string.Format("1/{0}", mUrlList.Count);
        }

        if (null != WebView && mUrlList.Count > 0)
        {
            WebView.OpenURL(mUrlList[0], true);
        }

        UpdateButton();
    }

    public override void OnShow()
    {
        base.OnShow();

        if (null != WebView && false == WebView.IsShow())
        {
            WebView.Show();
        }
    }

    public override void OnHide()
    {
        base.OnHide();

        if (null != WebView)
        {
            WebView.Hide();
        }
    }

    public void OnClickPageDown()
    {
        // mCurPage is zero-based and the label one-based: with three pages, moving from index 1 to
        // 2 shows "3/3" and then hides the down button.
        if (mCurPage >= mUrlList.Count - 1)
        {
            return;
        }
        mCurPage++;

        WebView.OpenURL(mUrlList[mCurPage], true);
        PageLabel.text = string.Format("{0}/{1}", mCurPage + 1, mUrlList.Count);

        UpdateButton();
    }

    public void OnClickPageUp()
    {
        if (mCurPage <= 0)
        {
            return;
        }
        mCurPage--;
        WebView.OpenURL(mUrlList[mCurPage], true);
        PageLabel.text = string.Format("{0}/{1}", mCurPage + 1, mUrlList.Count);

        UpdateButton();
    }

    void OnCheckHidePageNotice(bool bchecked)
    {
        // A checked box means do not show, so the stored flag is its negation.
        UEPageNoticeUtil.SetCanShowPageNotice(!bchecked);
    }

    void UpdateButton()
    {
        // With zero or one URL there is nowhere to page, so both buttons are hidden.
        if (mUrlList.Count <= 1)
        {
            PageUpBtn.Hide();
            PageDownBtn.Hide();
            return;
        }

        if (mCurPage <= 0)
        {
            PageUpBtn.Hide();
        }
        else
        {
            PageUpBtn.Show();
        }

        if(mCurPage >= mUrlList.Count - 1)
        {
            PageDownBtn.Hide();
        }
        else
        {
            PageDownBtn.Show();
        }
    }
}
