using System;
using UnityEngine;

/// <summary>
/// The virtual joystick. Pressing the pad starts a move, dragging pushes the stick (a drag of
/// RADIUS pixels is a full push), letting go ends it; a press let go without a drag is a tap. While
/// held, the move is reported every frame. A dynamic joystick moves its pad to where the touch
/// starts.
/// </summary>
public class DlgJoystick : DlgPanel
{
    // pixels of a full push
    public const float RADIUS = 80f;

    public static Action<DlgJoystickParam> On_JoystickMoveStart;
    public static Action<DlgJoystickParam> On_JoystickMove;
    public static Action<DlgJoystickParam> On_JoystickMoveEnd;
    public static Action<DlgJoystickParam> On_JoystickTap;

    public GameObject _thumb;

    private bool mPressed;
    private bool mMoving;
    private bool mDynamic;
    private Vector2 mDrag;

    private Vector2 Axis
    {
        get
        {
            Vector2 axis = mDrag / RADIUS;
            float len = axis.magnitude;
            return len > 1f ? axis / len : axis;
        }
    }

    private static void Fire(Action<DlgJoystickParam> evt, Vector2 axis)
    {
        if (evt != null)
        {
            evt(new DlgJoystickParam(axis));
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        mDynamic = UEGlobal.GetConfig().GameSet.joyStickFollow;
    }

    // The pad follows the touch
    public void SetDynamicJoystic(bool dynamic)
    {
        mDynamic = dynamic;
    }

    // Lets the stick go: a running move ends
    public void ResetJoystick()
    {
        if (mMoving)
        {
            Fire(On_JoystickMoveEnd, Vector2.zero);
        }
        mPressed = false;
        mMoving = false;
        mDrag = Vector2.zero;
        PlaceThumb();
    }

    private void PlaceThumb()
    {
        if (_thumb != null)
        {
            _thumb.transform.localPosition = new Vector3(Axis.x * RADIUS, Axis.y * RADIUS, 0);
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            mPressed = true;
            mDrag = Vector2.zero;
            if (mDynamic)
            {
                Vector3 screen = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0);
                transform.position = UICamera.currentCamera != null ? UICamera.currentCamera.ScreenToWorldPoint(screen) : screen;
            }
            return;
        }
        if (mMoving)
        {
            ResetJoystick();
        }
        else if (mPressed)
        {
            mPressed = false;
            Fire(On_JoystickTap, Vector2.zero);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!mPressed)
        {
            return;
        }
        mDrag += delta;
        PlaceThumb();
        if (!mMoving && mDrag != Vector2.zero)
        {
            mMoving = true;
            Fire(On_JoystickMoveStart, Axis);
        }
        if (mMoving)
        {
            Fire(On_JoystickMove, Axis);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (mMoving)
        {
            Fire(On_JoystickMove, Axis);
        }
    }
}
