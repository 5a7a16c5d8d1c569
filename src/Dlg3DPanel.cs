using UnityEngine;

// A dialog that shows 3D models: the UI root's view port camera runs while it is shown
public class Dlg3DPanel : DlgPanel
{
    public override void OnShow()
    {
        base.OnShow();
        Camera cam = DlgRoot.Instance.Camera3DViewport;
        if (cam != null)
        {
            DlgRoot.Instance.Reset3DViewCam();
            cam.gameObject.SetActive(true);
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        StopViewCam();
    }

    public override void OnClose()
    {
        base.OnClose();
        StopViewCam();
    }

    void StopViewCam()
    {
        Camera cam = DlgRoot.Instance.Camera3DViewport;
        if (cam != null)
        {
            DlgRoot.Instance.Reset3DViewCam();
            cam.gameObject.SetActive(false);
        }
    }
}
