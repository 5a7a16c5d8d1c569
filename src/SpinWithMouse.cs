using UnityEngine;

/// <summary>
/// Turns its target around the up axis while the widget it sits on is dragged sideways.
/// </summary>
public class SpinWithMouse : MonoBehaviour
{
    public Transform target;
    public float speed = 1.0f;

    void OnDrag(Vector2 delta)
    {
        Transform t = target != null ? target : transform;
        t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * t.localRotation;
    }
}
