using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using BelraVex;

/// <summary>
/// Runs the "go there" links of the UI: a link id names an entry of LinkOperate.xml, whose
/// "dialog" attribute is the dialog to open and "param" the command handed to its OperateCall
/// (the caller's param, when given, is used instead). A link asked for runs on the next tick, so
/// the dialog that asked for it can close first.
/// </summary>
public class UELinkOperateMan
{
    public enum LinkID
    {
        HomeWelfare,
    }

    private class LinkRequest
    {
        public int linkId;
        public string param;
    }

    private Queue<LinkRequest> mRequests = new Queue<LinkRequest>();

    public bool LinkOperate(LinkID linkId, string param = "")
    {
        return LinkOperate((int)linkId, param);
    }

    // False when there is no such link.
    public bool LinkOperate(int linkId, string param = "")
    {
        if (GetLinkInfo(linkId) == null)
        {
            UELogMan.LogError("UELinkOperateMan: no link " + linkId, LoggerFile.LF_DEFAULT);
            return false;
        }
        LinkRequest request = new LinkRequest();
        request.linkId = linkId;
        request.param = param;
        mRequests.Enqueue(request);
        return true;
    }

    public void Tick(uint deltaTime)
    {
        while (mRequests.Count > 0)
        {
            LinkRequest request = mRequests.Dequeue();
            XmlElement info = GetLinkInfo(request.linkId);
            if (info == null)
            {
                continue;
            }
            string dialog = info.GetAttribute("dialog");
            string param = string.IsNullOrEmpty(request.param) ? info.GetAttribute("param") : request.param;
            DlgPanel dlg = UIManager.Instance.OpenDialog(dialog, false);
            if (dlg != null && !string.IsNullOrEmpty(param))
            {
                dlg.OperateCall(param);
            }
        }
    }

    XmlElement GetLinkInfo(int linkId)
    {
        UELinkOperateConfig config = UEXmlConfigMan.GetInstance().GetConfig<UELinkOperateConfig>(UEXmlConfigMan.ConfigType.LinkOperate);
        return config != null ? config.GetLinkInfoById(linkId) : null;
    }
}
