using UnityEngine;

/// <summary>
/// The arrow around the host that points where its automatic walk goes (UEHostNoticeArrowMan).
/// </summary>
public class DlgNoticeArrow : DlgPanel
{
    public Transform ArrowRoot;

    // dir: the way on the ground (x, z); the arrow turns so that up points that way on screen.
    public void SetDirection(Vector3 dir)
    {
        if (ArrowRoot == null)
        {
            return;
        }
        float angle = Mathf.Atan2(dir.z, dir.x) * Mathf.Rad2Deg - 90.0f;
        ArrowRoot.localRotation = Quaternion.Euler(0, 0, angle);
    }
}
