/*
 * OnShow copies the mail manager's list in reverse order, keeping only mails whose sender is not
 * the normal mailbox type, and sizes the grid to that copy. The grid fills each cell's label
 * through OnCreateMail and reports picks through OnSelectMail, which shows title and sender and
 * tells the manager the mail is read.
 */
using System.Collections.Generic;
using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// The system mails: the mails from the game (notices, auction mails), newest first, read ones grey; choosing one shows it and marks it
/// read.
/// </summary>
public class DlgSystemMail : DlgPanel
{
    public DlgGridView MailView;
    public UILabel TitleLabel;
    public UILabel SenderLabel;

    private List<Mail> mMails = new List<Mail>();

    public override void OnShow()
    {
        base.OnShow();
        mMails.Clear();
        UEMailMan man = UEGlobal.GetMailMan();
        if (man != null)
        {
            List<Mail> all = man.GetMailList();
            // Walking from the end puts the last mail of the manager's list at index 0.
            for (int i = all.Count - 1; i >= 0; i--)
            {
                if (all[i].header.sender != (uint)UEPrtclAuction.MAIL_SENDER_TYPE.MAILBOX_NORMAL)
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
            label.text = mMails[index].header.title.getString("UNICODE");
            // A mail without the UNREAD bit is drawn grey.
            label.SetGray((mMails[index].header.attribute & GNET.MAIL_ATTRIBUTE.UNREAD) == 0);
        }
    }

    void OnSelectMail(DlgGridCell cell, int index)
    {
        // Ignores a selection index beyond the copied list.
        if (index >= mMails.Count)
        {
            return;
        }
        Mail mail = mMails[index];
        if (TitleLabel != null)
        {
            TitleLabel.text = mail.header.title.getString("UNICODE");
        }
        if (SenderLabel != null)
        {
            SenderLabel.text = mail.header.sndr_name.getString("UNICODE");
        }
        if (UEGlobal.GetMailMan() != null)
        {
            UEGlobal.GetMailMan().SetMailRead(mail.header.id);
        }
    }
}
