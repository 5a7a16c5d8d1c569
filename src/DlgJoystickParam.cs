using UnityEngine;

// A joystick event: the stick's direction and how far it is pushed, each axis -1 to 1
public class DlgJoystickParam
{
    public Vector2 joystickAxis;

    public DlgJoystickParam(Vector2 axis)
    {
        joystickAxis = axis;
    }
}
