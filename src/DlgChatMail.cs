using System.Collections.Generic;
using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// The players' mails: the mails from players, newest first, read ones grey; choosing one shows it and marks it
/// read.
/// </summary>
public class DlgChatMail : DlgPanel
{
    public DlgGridView MailView;
    public UILabel TitleLabel;
    public UILabel SenderLabel;

    private List<MailHeader> mMails = new List<MailHeader>();

    public override void OnShow()
    {
        base.OnShow();
        mMails.Clear();
        UEMailMan man = UEGlobal.GetMailMan();
        if (man != null)
        {
            List<MailHeader> all = man.GetMailList();
            for (int i = all.Count - 1; i >= 0; i--)
            {
                if (all[i].sender == (uint)UEPrtclAuction.MAIL_SENDER_TYPE.MAILBOX_NORMAL)
                {
                    mMails.Add(all[i]);
                }
            }
        }
        if (MailView != null)
        {
            MailView.Init(mMails.Count, OnCreateMail, OnSelectMail);
            MailView.UpdateView(-1);
        }
    }

    void OnCreateMail(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetComponentInChildren<UILabel>();
        if (label != null && index < mMails.Count)
        {
            label.text = mMails[index].title.getString("UNICODE");
            label.SetGray((mMails[index].attribute & GNET.MAIL_ATTRIBUTE.UNREAD) == 0);
        }
    }

    void OnSelectMail(DlgGridCell cell, int index)
    {
        if (index >= mMails.Count)
        {
            return;
        }
        MailHeader mail = mMails[index];
        if (TitleLabel != null)
        {
            TitleLabel.text = mail.title.getString("UNICODE");
        }
        if (SenderLabel != null)
        {
            SenderLabel.text = mail.sndr_name.getString("UNICODE");
        }
        if (UEGlobal.GetMailMan() != null)
        {
            UEGlobal.GetMailMan().SetMailRead(mail.id);
        }
    }
}
