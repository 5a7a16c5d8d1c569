using UnityEngine;

// A part of a dialog that shows 3D models through the UI root's view port camera
public class Dlg3DViewPort : DlgChild
{
    // Puts the view port camera on this view port, looking the way it looks.
    public void InitViewPort()
    {
        Camera cam = DlgRoot.Instance.Camera3DViewport;
        if (cam == null)
        {
            return;
        }
        cam.transform.position = transform.position;
        cam.transform.rotation = transform.rotation;
    }
}
