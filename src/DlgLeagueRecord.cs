using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The league's record: its announcements (joins, promotions, donations ...) as they came on the
/// league channel, newest last.
/// </summary>
public class DlgLeagueRecord : DlgPanel
{
    public UILabel RecordLabel;

    public override void OnShow()
    {
        base.OnShow();
        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (RecordLabel == null || chatMan == null)
        {
            return;
        }
        List<ChatMsg> msgs = chatMan.GetChannelMsgs(UENetDef.ChatChannel.LEAGUE);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < msgs.Count; i++)
        {
            // announcements have no speaker
            if (!msgs[i].IsPlayerMsg())
            {
                sb.Append(msgs[i].ToString()).Append('\n');
            }
        }
        RecordLabel.text = sb.ToString();
    }
}
