using UnityEngine;

/// <summary>
/// Newbie guide to turning the camera: shows until the player has dragged DONE_DRAG over it.
/// </summary>
public class DlgCameraMove : DlgPanel
{
    public const float DONE_DRAG = 100.0f;      // screen units

    private float mDragged = 0;

    public override void OnShow()
    {
        base.OnShow();
        mDragged = 0;
    }

    // NGUI drag over the guide.
    void OnDrag(Vector2 delta)
    {
        mDragged += delta.magnitude;
        if (mDragged >= DONE_DRAG)
        {
            Close();
        }
    }
}
