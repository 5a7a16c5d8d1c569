using System.Collections.Generic;
using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// The players' mails: the mails from players, newest first, each under its sender (a player's mail
/// has no title), read ones grey; choosing one shows its text and marks it read, and its item, if
/// it carries one, is taken into the bag with AttachBtn.
/// </summary>
public class DlgChatMail : DlgPanel
{
    public DlgGridView MailView;
    public UILabel TitleLabel;
    public UILabel SenderLabel;
    public UILabel ContentLabel;
    public DlgButton AttachBtn;

    private List<Mail> mMails = new List<Mail>();
    private int mShownId = -1;      // the mail shown

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (AttachBtn != null)
        {
            AttachBtn.SetOnClickCallback(OnAttachClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        mShownId = -1;
        Refresh();
    }

    // the mails as the mail man holds them; the one shown is shown again as it is now
    public void Refresh()
    {
        mMails.Clear();
        Mail shown = null;
        UEMailMan man = UEGlobal.GetMailMan();
        if (man != null)
        {
            List<Mail> all = man.GetMailList();
            for (int i = all.Count - 1; i >= 0; i--)
            {
                if (all[i].header.sender == (uint)UEPrtclAuction.MAIL_SENDER_TYPE.MAILBOX_NORMAL)
                {
                    mMails.Add(all[i]);
                    if (all[i].header.id == mShownId)
                    {
                        shown = all[i];
                    }
                }
            }
        }
        if (MailView != null)
        {
            MailView.Init(mMails.Count, OnCreateMail, OnSelectMail);
            MailView.UpdateView(-1);
        }
        ShowMail(shown);
    }

    void OnCreateMail(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetComponentInChildren<UILabel>();
        if (label != null && index < mMails.Count)
        {
            label.text = mMails[index].header.sndr_name.getString("UNICODE");
            label.SetGray((mMails[index].header.attribute & GNET.MAIL_ATTRIBUTE.UNREAD) == 0);
        }
    }

    void OnSelectMail(DlgGridCell cell, int index)
    {
        if (index >= mMails.Count)
        {
            return;
        }
        ShowMail(mMails[index]);
        if (UEGlobal.GetMailMan() != null)
        {
            UEGlobal.GetMailMan().SetMailRead(mMails[index].header.id);
        }
        OnCreateMail(cell, index);
    }

    void ShowMail(Mail mail)
    {
        mShownId = mail != null ? mail.header.id : -1;
        if (TitleLabel != null)
        {
            TitleLabel.text = mail != null ? mail.header.title.getString("UNICODE") : string.Empty;
        }
        if (SenderLabel != null)
        {
            SenderLabel.text = mail != null ? mail.header.sndr_name.getString("UNICODE") : string.Empty;
        }
        if (ContentLabel != null)
        {
            ContentLabel.text = mail != null ? mail.context.getString("UNICODE") : string.Empty;
        }
        if (AttachBtn != null)
        {
            AttachBtn.Show(mail != null && (mail.header.attribute & GNET.MAIL_ATTRIBUTE.ATTACH_OBJ) != 0);
        }
    }

    // the item goes to the bag; the list comes again without it
    void OnAttachClick()
    {
        if (mShownId >= 0)
        {
            UEC2SCmd.MailGetAttach((ushort)mShownId);
        }
    }
}
