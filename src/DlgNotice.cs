/*
 * Shows the login notice text held by the login notice manager, or an empty text when that manager
 * is missing.
 */
using UnityEngine;

/// <summary>
/// The login notice in full.
/// </summary>
public class DlgNotice : DlgPanel
{
    public UILabel _content;

    public override void OnShow()
    {
        base.OnShow();
        if (_content != null)
        {
            UELoginNoticeMan noticeMan = UELogin.Get().LoginNoticeMan;
            _content.text = noticeMan != null ? noticeMan.NoticeContent : string.Empty;
        }
    }
}
