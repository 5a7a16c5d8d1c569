using UnityEngine;

/// <summary>
/// A scene on the home world map: its name, locked below its level; clicking it walks to its
/// entrance (TransPostion) in that scene.
/// </summary>
public class DlgMapSceneInstance : DlgChild
{
    public UILabel _nameLabel;
    public GameObject _lockObj;
    public DlgButton _btn;

    public int SceneId { get; set; }
    public int NeedLv { get; set; }
    public Vector3 TransPostion { get; set; }

    public void SetName(string name)
    {
        if (_nameLabel != null)
        {
            _nameLabel.text = name != null ? name : string.Empty;
        }
    }

    // Draws the lock and takes the clicks (Init runs it once the scene is set).
    public override void OnInit()
    {
        base.OnInit();
        if (_lockObj != null)
        {
            _lockObj.SetActive(UEGlobal.GetHostPlayerLevel() < NeedLv);
        }
        if (_btn != null)
        {
            _btn.SetOnClickCallback(OnClick);
        }
    }

    void OnClick()
    {
        if (UEGlobal.GetHostPlayerLevel() < NeedLv)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MAP_SCENE_NEED_LEVEL"), NeedLv), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            host.NavToPos(TransPostion, SceneId, null, true, true, false);
        }
    }
}
