namespace UEDEFINE
{
    // World messages posted by the input handlers. 1xx go to the host player (its MSG_ID has
    // the same numbers), 3xx to the camera controllers, 4xx to the home editor (UEHomeCellMan:
    // 400 tap, 402 drag, 403 drag end).
    public enum MSG_WRD
    {
        MSG_MOVE_JOYSTICK = 100,
        MSG_JOYTAP = 101,
        MSG_MOVE_TARGET = 102,
        MSG_TOUCH_OBJECT = 103,
        MSG_3FINGER_TOUCH = 104,

        MSG_CAMERA_ROTATE = 300,
        MSG_CAMERA_ZOOM = 301,
        // param1 != 0 recovers at once (UEHostPlayer posts 302 after a path move)
        MSG_CAMERA_RECOVER = 302,
        MSG_FREE_CAMERA_CONTROL = 303,

        MSG_TOUCH_SELECT_FURNITUE = 400,
        MSG_MOVE_JOYSTICK_HOME_EDITOR = 401,
        MSG_TOUCH_MOVE_FURNITURE = 402,
        MSG_TOUCH_MOVE_FURNITURE_END = 403,
    }
}
