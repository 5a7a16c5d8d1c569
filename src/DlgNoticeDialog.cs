using UnityEngine;
using Trident;

/// <summary>
/// In the game, the state of the service: the maintenance notices, newest first.
/// </summary>
public class DlgNoticeDialog : DlgPanel
{
    public UILabel _title;
    public UILabel _content;

    public override void OnShow()
    {
        base.OnShow();
        IGNDocumentContentList docs = UELineNoticeInGame.MaintenanceDocList.getDocumentList();
        IGNDocumentContent doc = (docs != null && docs.Count > 0) ? docs[0] : null;
        if (_title != null)
        {
            _title.text = doc != null ? doc.getTitle() : string.Empty;
        }
        if (_content != null)
        {
            _content.text = doc != null ? doc.getSubText() : UEGlobal.GetString("NO_NOTICE");
        }
    }
}
