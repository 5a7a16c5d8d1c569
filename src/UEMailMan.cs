using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

/// <summary>
/// The host's mail box: the mails the server lists (GetMailAndFriendData_Re), each with its text
/// and attachment, the unread count that the HUD's mail button shows (announced with a new mail,
/// counted again from each list), reading a mail and taking its attachment, and sending a mail
/// with an item.
/// </summary>
public class UEMailMan
{
    List<Mail> mMails = new List<Mail>();
    int mNewMailNum = 0;

    // The mail list arrived: it replaces the one held.
    public void SetMailList(RpcDataVector<Mail> mails)
    {
        mMails.Clear();
        mNewMailNum = 0;
        for (int i = 0; mails != null && i < mails.Count; i++)
        {
            Mail mail = mails[i];
            mMails.Add(mail);
            if ((mail.header.attribute & MAIL_ATTRIBUTE.UNREAD) != 0)
            {
                mNewMailNum++;
            }
        }
    }

    public List<Mail> GetMailList()
    {
        return mMails;
    }

    // An unread mail is read: the server is told.
    public void SetMailRead(int id)
    {
        for (int i = 0; i < mMails.Count; i++)
        {
            if (mMails[i].header.id == id && (mMails[i].header.attribute & MAIL_ATTRIBUTE.UNREAD) != 0)
            {
                mMails[i].header.attribute = (byte)(mMails[i].header.attribute & ~MAIL_ATTRIBUTE.UNREAD);
                mNewMailNum--;
                UEC2SCmd.MailRead((ushort)id);
            }
        }
    }

    // A new mail is announced with the unread ones the server holds.
    public void SetNewMailNum(int num)
    {
        mNewMailNum = num;
    }

    public int GetNewMailNum()
    {
        return mNewMailNum;
    }

    // The mail list comes with the mail-and-friend data.
    public void RequestMailList()
    {
        UEC2SDlv.GetMailAndFriendData();
    }

    // receiverId 0 sends by name; slot -1 attaches nothing.
    public void PlayerSendMail(long receiverId, string receiverName, string content, IVTR_TYPE packType, int slot, int count)
    {
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        PlayerSendMail p = new PlayerSendMail();
        p.roleid = UEGlobal.GetHostPlayerID();
        p.receiver = receiverId;
        p.receiver_name = Octets.wrap(receiverName != null ? receiverName : string.Empty, "UNICODE");
        p.context = Octets.wrap(content != null ? content : string.Empty, "UNICODE");
        p.pack = (int)packType;
        p.slot = count > 0 ? slot : -1;
        p.count = count;
        session.SendNetData(p);
    }
}
