/*
 * Turns joystick and touch-gesture events into messages posted to UEGameRun, with screen values
 * converted by FloatToFix16 or truncated to int. Register subscribes handlers to the static
 * DlgJoystick and EasyTouch events and to the UI manager's UIGesture event, and UnRegister removes
 * the same set. Most handlers first ask ShouldBlockInput, which drops input while the camera
 * manager's current controller is an animation. The main paths are joystick movement, one-finger
 * camera rotation, two-finger zoom, tap selection, and furniture dragging while a home camera
 * controller is active. UIGestureInput reports UI gestures through UEC2SCmd only when the UI event
 * config allows that gesture type.
 */
using UnityEngine;

public class UEInputHandlers
{
    /// <summary>
    /// Starts true and is cleared by the first PushMove call, from either the joystick or the
    /// keyboard; nothing in this class sets it back to true.
    /// </summary>
    public bool NeverMove = true;

    public UEInputHandlers()
    {
    }

    /// <summary>
    /// Cache for GetEdgeTanValue, shared by all instances. A negative value means not yet computed,
    /// so the tangent is worked out once and reused.
    /// </summary>
    private static float mEdgeTanValue = -1f;

    /// <summary>
    /// Each += adds another delegate, so calling Register twice without UnRegister makes every
    /// handler fire twice per event. GetUIMan() must be non-null when this runs.
    /// </summary>
    public void Register()
    {
        DlgJoystick.On_JoystickMoveStart += On_JoystickMoveStart;
        DlgJoystick.On_JoystickMove += On_JoystickMove;
        DlgJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
        DlgJoystick.On_JoystickTap += On_JoystickTap;

        EasyTouch.On_Cancel += On_Cancel;
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_SimpleTap += On_SimpleTap;
        EasyTouch.On_DoubleTap += On_DoubleTap;
        EasyTouch.On_LongTapStart += On_LongTapStart;
        EasyTouch.On_LongTap += On_LongTap;
        EasyTouch.On_LongTapEnd += On_LongTapEnd;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;
        EasyTouch.On_SwipeStart += On_SwipeStart;
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_PinchEnd += On_PinchEnd;
        EasyTouch.On_SwipeStart2Fingers += On_SwipStart2Fingers;
        EasyTouch.On_Swipe2Fingers += On_Swip2Fingers;
        EasyTouch.On_SwipeEnd2Fingers += On_SwipEnd2Fingers;

        UEGlobal.GetUIMan().UIGesture += UIGestureInput;
    }

    /// <summary>
    /// Must mirror Register exactly: any handler added there but not removed here stays subscribed
    /// to the static events after this object is dropped.
    /// </summary>
    public void UnRegister()
    {
        DlgJoystick.On_JoystickMoveStart -= On_JoystickMoveStart;
        DlgJoystick.On_JoystickMove -= On_JoystickMove;
        DlgJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
        DlgJoystick.On_JoystickTap -= On_JoystickTap;

        EasyTouch.On_Cancel -= On_Cancel;
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_SimpleTap -= On_SimpleTap;
        EasyTouch.On_DoubleTap -= On_DoubleTap;
        EasyTouch.On_LongTapStart -= On_LongTapStart;
        EasyTouch.On_LongTap -= On_LongTap;
        EasyTouch.On_LongTapEnd -= On_LongTapEnd;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_PinchEnd -= On_PinchEnd;
        EasyTouch.On_SwipeStart2Fingers -= On_SwipStart2Fingers;
        EasyTouch.On_Swipe2Fingers -= On_Swip2Fingers;
        EasyTouch.On_SwipeEnd2Fingers -= On_SwipEnd2Fingers;

        UEGlobal.GetUIMan().UIGesture -= UIGestureInput;
    }

    /// <summary>
    /// Blocks only when a camera manager exists and its current controller is an animation. With no
    /// camera manager, input passes through.
    /// </summary>
    bool ShouldBlockInput()
    {
        UECamCtrlMan camMan = UEGlobal.GetGameRun().CamCtrlMan;
        if (camMan != null)
        {
            if (camMan.GetCurCtrlAsAnim() != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The tap carries no axis data; only the bare MSG_JOYTAP message is posted.
    /// </summary>
    private void On_JoystickTap(DlgJoystickParam move)
    {
        if (ShouldBlockInput()) return;
        Vector2 move_axis = move.joystickAxis;
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_JOYTAP));
        }
    }

    private void On_JoystickMoveStart(DlgJoystickParam move)
    {
        if (ShouldBlockInput()) return;
        PushMove(move);
    }

    /// <summary>
    /// Splits the joystick axis into the float overload, which does the posting.
    /// </summary>
    void PushMove(DlgJoystickParam move)
    {
        if (ShouldBlockInput()) return;
        PushMove(move.joystickAxis.x, move.joystickAxis.y);
    }

    /// <summary>
    /// Public so UEKeybordInput can feed keyboard movement through the same path. It does no
    /// blocking check of its own, so callers decide whether input is allowed. Each axis is sent as
    /// a Fix16 integer.
    /// </summary>
    public void PushMove(float x, float y)
    {
        NeverMove = false;
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            // With a home camera controller active, movement goes to the home editor message
            // instead of normal movement. On that path the hang-up counter is not reset.
            if (UEGlobal.GetCamCtrlMan() != null && UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome() != null)
            {
                gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_MOVE_JOYSTICK_HOME_EDITOR),
                    0, BelraVex.UEMathUtil.FloatToFix16(x), BelraVex.UEMathUtil.FloatToFix16(y));
            }
            else
            {
                gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_MOVE_JOYSTICK),
                    0, BelraVex.UEMathUtil.FloatToFix16(x), BelraVex.UEMathUtil.FloatToFix16(y));
                // Normal movement counts as activity, so the idle counter restarts on every
                // joystick or keyboard move.
                if (UEGlobal.GetUEHangUpTick() != null)
                {
                    UEGlobal.GetUEHangUpTick().ResetCounter();
                }
            }
        }
    }

    private void On_JoystickMove(DlgJoystickParam move)
    {
        if (ShouldBlockInput()) return;
        // Passing the joystick dialog's GameObject lets UIGestureInput look up an event ID from
        // its hierarchy path.
        DlgJoystick dlgJoystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if (dlgJoystick != null)
        {
            UEGlobal.GetUIMan().SendGestureEvent(UIManager.UIGestureType.JoystickMove, dlgJoystick.gameObject);
        }
        PushMove(move);
    }

    private void On_JoystickMoveEnd(DlgJoystickParam move)
    {
        if (ShouldBlockInput()) return;
        PushMove(move);
    }

    private void On_Cancel(Gesture gesture)
    {
    }

    /// <summary>
    /// Not gated by ShouldBlockInput, so the touch marker and the idle reset still happen during a
    /// camera animation.
    /// </summary>
    private void On_TouchStart(Gesture gesture)
    {
        if (gesture != null)
        {
            DlgTouchScreen.ShowTouchPos(gesture.position);
        }
        if (UEGlobal.GetUEHangUpTick() != null)
        {
            UEGlobal.GetUEHangUpTick().ResetCounter();
        }
    }

    private void On_TouchDown(Gesture gesture)
    {
    }

    private void On_TouchUp(Gesture gesture)
    {
    }

    private void On_SimpleTap(Gesture gesture)
    {
        if (ShouldBlockInput()) return;

        // Taps that land on UI are left to the UI and never reach the world.
        if (gesture.pickedObjType == EasyTouch.PickedType.UI)
        {
            return;
        }

        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            // Three or more fingers send one message. Exactly one finger selects. Two fingers post
            // nothing.
            if (gesture.touchCount >= 3)
            {
                gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_3FINGER_TOUCH));
            }
            else if (gesture.touchCount == 1)
            {
                // In a home instance, one tap can post both the furniture-select message and, when
                // no home camera controller is active, the object-touch message.
                if (UEGlobal.GetHomelandMan() != null && UEGlobal.GetHomelandMan().IsInHomeInstance())
                {
                    gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_TOUCH_SELECT_FURNITUE),
                                     0, BelraVex.UEMathUtil.FloatToFix16(gesture.position.x), BelraVex.UEMathUtil.FloatToFix16(gesture.position.y));
                }
                if (UEGlobal.GetCamCtrlMan() == null || UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome() == null)
                {
                    gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_TOUCH_OBJECT),
                        0, BelraVex.UEMathUtil.FloatToFix16(gesture.position.x), BelraVex.UEMathUtil.FloatToFix16(gesture.position.y));
                }
            }
        }
    }

    private void On_DoubleTap(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    private void On_LongTapStart(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    private void On_LongTap(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    private void On_LongTapEnd(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    private void On_DragStart(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    /// <summary>
    /// Only drags that start on the currently selected furniture's GameObject count, and only while
    /// a home camera controller is active. All other drags are ignored.
    /// </summary>
    private void On_Drag(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            if (UEGlobal.GetCamCtrlMan() != null && UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome() != null)
            {
                // home editor
                if (UEGlobal.GetHomeCellMan() != null && UEGlobal.GetHomeCellMan().GetCurrentSelectFurniture() != null
                    && UEGlobal.GetHomeCellMan().GetCurrentSelectFurniture().ObjTransform != null
                    && UEGlobal.GetHomeCellMan().GetCurrentSelectFurniture().ObjTransform.gameObject == gesture.pickObject)
                {
                    int x_pos = BelraVex.UEMathUtil.FloatToFix16(gesture.position.x);
                    int y_pos = BelraVex.UEMathUtil.FloatToFix16(gesture.position.y);
                    gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_TOUCH_MOVE_FURNITURE), 0, x_pos, y_pos);
                }
            }
        }
    }

    /// <summary>
    /// Uses the same furniture test as On_Drag, so a drag whose move messages were accepted also
    /// gets its end message.
    /// </summary>
    private void On_DragEnd(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            if (UEGlobal.GetCamCtrlMan() != null && UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome() != null)
            {
                // home editor
                if (UEGlobal.GetHomeCellMan() != null && UEGlobal.GetHomeCellMan().GetCurrentSelectFurniture() != null
                    && UEGlobal.GetHomeCellMan().GetCurrentSelectFurniture().ObjTransform != null
                    && UEGlobal.GetHomeCellMan().GetCurrentSelectFurniture().ObjTransform.gameObject == gesture.pickObject)
                {
                    int x_pos = BelraVex.UEMathUtil.FloatToFix16(gesture.position.x);
                    int y_pos = BelraVex.UEMathUtil.FloatToFix16(gesture.position.y);
                    gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_TOUCH_MOVE_FURNITURE_END), 0, x_pos, y_pos);
                }
            }
        }
    }
    /// <summary>
    /// Start and move pass isEnd false, and only SwipeEnd passes true, which becomes 1 in the last
    /// message argument.
    /// </summary>
    private void On_SwipeStart(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        CameraRotate(gesture, false);
    }
    private void On_Swipe(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        CameraRotate(gesture, false);
    }
    private void On_SwipeEnd(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        CameraRotate(gesture, true);
    }
    /// <summary>
    /// Rotation needs exactly one finger. It is refused in 2D camera mode unless modify2dViewCam
    /// allows it.
    /// </summary>
    private void CameraRotate(Gesture gesture, bool isEnd)
    {
        if (ShouldBlockInput()) return;
        if (gesture.touchCount != 1)
        {
            return;
        }

        {
            UEConfig config = UEGlobal.GetConfig();
            if (config != null && config.GameSet.isGameCam2DMode && !config.GameSet.modify2dViewCam)
            {
                return;
            }

            // A swipe that starts on UI rotates the camera only if the picked object sits under a
            // DlgChatOutputMini. Any other UI pick ends the rotation here.
            if (gesture.pickedObjType == EasyTouch.PickedType.UI && gesture.pickObject != null)
            {
                DlgChatOutputMini dlg = NGUITools.FindInParents<DlgChatOutputMini>(gesture.pickObject);
                if (dlg == null)
                {
                    return;
                }
            }
        }

        // The per-frame pixel delta is truncated to int rather than converted to Fix16, so 3.7
        // becomes 3 and -0.9 becomes 0.
        Vector2 deltaPosition = gesture.deltaPositionPerFrame;
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
        {
            deltaPosition = HandleRotateDeltaPos(deltaPosition);

            gameRun.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_CAMERA_ROTATE),
                                0, (int)(deltaPosition.x), (int)(deltaPosition.y), isEnd ? 1 : 0);
        }
        // Sent with a null object, so when the config allows CameraRotaion, UIGestureInput reports
        // it with id -1.
        UEGlobal.GetUIMan().SendGestureEvent(UIManager.UIGestureType.CameraRotaion, null);

    }

    /// <summary>
    /// With no client special config, 45 degrees is used, giving tan(45°) = 1.
    /// </summary>
    private static float GetEdgeTanValue()
    {
        if (mEdgeTanValue < 0)
        {
            int tan_ = 45;
            if (UEGlobal.GetClientSpecialConf() != null)
            {
                tan_ = UEGlobal.GetClientSpecialConf().CamRotateDegree;
            }

            mEdgeTanValue = Mathf.Tan(BelraVex.UEMathUtil.DegreeToRadian(tan_));
        }
        return mEdgeTanValue;
    }

    /// <summary>
    /// Snaps near-axis swipes by zeroing the minor component when minor/major is below the edge
    /// tangent. At 45° (edge 1), (10,4) gives 0.4 &lt; 1, so the result is (10,0), while (5,5)
    /// gives 1, which is not &lt; 1, so it stays. At 30° (edge ≈ 0.577), (10,6) gives 0.6 and is
    /// kept.
    /// </summary>
    private Vector2 HandleRotateDeltaPos(Vector2 delPos)
    {
        // An axis-aligned delta needs no snapping, and returning here also avoids 0/0 when both
        // components are zero.
        if (delPos.x == 0 || delPos.y == 0)
        {
            return delPos;
        }

        var abs_x = Mathf.Abs(delPos.x);
        var abs_y = Mathf.Abs(delPos.y);

        float edge = GetEdgeTanValue();

        if (abs_x >= abs_y)
        {
            if (abs_y / abs_x < edge)
            {
                delPos.y = 0;
            }
        }
        else
        {
            if (abs_x / abs_y < edge)
            {
                delPos.x = 0;
            }
        }
        return delPos;
    }

    private void On_PinchIn(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        CameraZoom(gesture, true);
    }

    private void On_PinchOut(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        CameraZoom(gesture, false);
    }

    /// <summary>
    /// Pinch end reuses the zoom-in sign, so the final delta keeps the sign deltaPinch already has.
    /// </summary>
    private void On_PinchEnd(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
        CameraZoom(gesture, true);
    }

    /// <summary>
    /// Zoom needs exactly two fingers and no UI pick. The pinch is scaled by frame time and negated
    /// for pinch-out. For example, deltaPinch 20 with deltaTime 0.016 gives 0.32, or -0.32 when
    /// zooming out, before the Fix16 conversion.
    /// </summary>
    private void CameraZoom(Gesture gesture, bool isZoomIn)
    {
        if (ShouldBlockInput()) return;
        if (gesture.pickedObjType == EasyTouch.PickedType.UI)
        {
            return;
        }

        if (gesture.touchCount != 2)
        {
            return;
        }

        float pinch = gesture.deltaPinch * Time.deltaTime;
        pinch *= isZoomIn ? 1 : -1;

        UEGameRun game_run = UEGlobal.GetGameRun();
        if (game_run != null)
        {
            // 摄像机缩放
            game_run.PostMessage((int)(UEDEFINE.MSG_WRD.MSG_CAMERA_ZOOM),
                            0, BelraVex.UEMathUtil.FloatToFix16(pinch));
        }
    }

    private void On_SwipStart2Fingers(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    private void On_Swip2Fingers(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    private void On_SwipEnd2Fingers(Gesture gesture)
    {
        if (ShouldBlockInput()) return;
    }

    /// <summary>
    /// A gesture with a GameObject is sent only if its hierarchy path maps to an ID above 0. A null
    /// object is always sent with id -1. Both forms pass the last UICamera touch position.
    /// </summary>
    private void UIGestureInput(UIManager.UIGestureType type, GameObject go)
    {
        if (UEGlobal.GetXmlConfigMan() == null) return;
        UEUIEventConf config = UEGlobal.GetXmlConfigMan().GetConfig<UEUIEventConf>(UEXmlConfigMan.ConfigType.UEUIEventConf);
        if (config != null)
        {
            if (config.CanSendEvent(type))
            {
                bool needSend = false;
                int id = -1;
                if (go != null)
                {
                    string path = UEUITools.GetHierarchy(go);
                    id = config.GetIDByPath(path);
                    // An ID of 0 or below means the path has no configured event, so nothing is
                    // sent for it.
                    if (id > 0)
                    {
                        needSend = true;
                    }
                }
                else
                {
                    needSend = true;
                }

                if (needSend)
                {
                    UEC2SCmd.UIOpenEventNotify(type, id, UICamera.lastTouchPosition);
                }
            }
        }
    }
}
