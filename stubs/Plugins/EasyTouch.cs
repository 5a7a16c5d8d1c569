// Stand-in for the EasyTouch gesture plugin: its events and gesture data; nothing fires unless a caller raises it.
using UnityEngine;

/// <summary>
/// The gesture events. They are plain delegate fields, so the code adds and removes handlers
/// as with the plugin, and whatever plays the part of the touch screen raises them with a Gesture.
/// </summary>
public class EasyTouch : MonoBehaviour
{
    public enum PickedType
    {
        None,
        UI,
        Scene,
    }

    public delegate bool GetCustomPickGameObject(ref Finger finger, bool twoFinger);

    public static System.Action<Gesture> On_Cancel;
    public static System.Action<Gesture> On_TouchStart;
    public static System.Action<Gesture> On_TouchDown;
    public static System.Action<Gesture> On_TouchUp;
    public static System.Action<Gesture> On_SimpleTap;
    public static System.Action<Gesture> On_DoubleTap;
    public static System.Action<Gesture> On_LongTapStart;
    public static System.Action<Gesture> On_LongTap;
    public static System.Action<Gesture> On_LongTapEnd;
    public static System.Action<Gesture> On_DragStart;
    public static System.Action<Gesture> On_Drag;
    public static System.Action<Gesture> On_DragEnd;
    public static System.Action<Gesture> On_SwipeStart;
    public static System.Action<Gesture> On_Swipe;
    public static System.Action<Gesture> On_SwipeEnd;
    public static System.Action<Gesture> On_PinchIn;
    public static System.Action<Gesture> On_PinchOut;
    public static System.Action<Gesture> On_PinchEnd;
    public static System.Action<Gesture> On_SwipeStart2Fingers;
    public static System.Action<Gesture> On_Swipe2Fingers;
    public static System.Action<Gesture> On_SwipeEnd2Fingers;

    static GetCustomPickGameObject mCustomPick;

    /// <summary>
    /// A handler asked first which object a touch picks (null to go back to plain picking).
    /// </summary>
    public static void SetCustomPickHandler(GetCustomPickGameObject handler)
    {
        mCustomPick = handler;
    }

    /// <summary>
    /// Asks the custom pick handler, if any, for the finger's object; true when it picked one.
    /// </summary>
    public static bool CustomPick(Finger finger, bool twoFinger)
    {
        return mCustomPick != null && mCustomPick(ref finger, twoFinger);
    }
}

/// <summary>
/// One finger on the screen, as the pick handler sees it.
/// </summary>
public class Finger
{
    public int fingerIndex;
    public Vector2 startPosition;
    public Vector2 complexStartPosition;
    public Vector2 position;
    public GameObject pickedObject;
}

/// <summary>
/// What a gesture event tells its handlers.
/// </summary>
public class Gesture
{
    public int fingerIndex;
    public int touchCount;
    public Vector2 startPosition;
    public Vector2 position;
    public Vector2 deltaPositionPerFrame;
    public float deltaTime;
    public float swipeLength;
    public Vector2 swipeVectorPerFrame;
    public float deltaPinch;
    public GameObject pickObject;
    public EasyTouch.PickedType pickedObjType = EasyTouch.PickedType.None;
}
