using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Rpcdata;

/// <summary>
/// The host's mail box: the mail headers the server lists (with the friend data), the unread
/// count that the HUD badge shows, and sending a mail with an item.
/// </summary>
public class UEMailMan
{
    List<MailHeader> mMails = new List<MailHeader>();

    // The mail list arrived: it replaces the one held.
    public void SetMailList(RpcDataVector<MailHeader> mails)
    {
        mMails.Clear();
        for (int i = 0; mails != null && i < mails.Count; i++)
        {
            mMails.Add(mails[i] as MailHeader);
        }
    }

    public List<MailHeader> GetMailList()
    {
        return mMails;
    }

    public void SetMailRead(int id)
    {
        for (int i = 0; i < mMails.Count; i++)
        {
            if (mMails[i].id == id)
            {
                mMails[i].attribute = (byte)(mMails[i].attribute & ~MAIL_ATTRIBUTE.UNREAD);
            }
        }
    }

    public int GetNewMailNum()
    {
        int num = 0;
        for (int i = 0; i < mMails.Count; i++)
        {
            if ((mMails[i].attribute & MAIL_ATTRIBUTE.UNREAD) != 0)
            {
                num++;
            }
        }
        return num;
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
