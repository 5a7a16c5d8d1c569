// Stand-in for NGUI's widgets: labels, sprites, textures, panels, inputs, progress bars and scroll views.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Anything with an alpha that tweens can fade: widgets and panels.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

/// <summary>
/// A rectangle of the interface with a colour, a size, a depth and a pivot. Nothing is drawn:
/// the values are kept for the code and for whoever reads the screen.
/// </summary>
public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public bool autoResizeBoxCollider = false;

    protected Color mColor = Color.white;
    protected Color mNormalColor = Color.white;     // the colour to go back to when SetGray(false)
    protected bool mGray = false;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mGray)
            {
                mNormalColor = value;
                mColor = ToGray(value);
            }
            else
            {
                mColor = value;
            }
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mGray ? mNormalColor : mColor;
            c.a = value;
            color = c;
        }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    /// <summary>
    /// Offset of the pivot inside the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.
    /// </summary>
    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(0, w);
        mHeight = Mathf.Max(0, h);
        if (autoResizeBoxCollider)
        {
            ResizeCollider();
        }
    }

    /// <summary>
    /// Fits the object's box collider to the widget's rectangle.
    /// </summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            Vector2 po = pivotOffset;
            box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
            box.size = new Vector3(mWidth, mHeight, box.size.z);
        }
    }

    /// <summary>
    /// Marks the geometry for a rebuild; nothing is drawn here, so there is nothing to rebuild.
    /// </summary>
    public void SetDirty()
    {
    }

    /// <summary>
    /// Greys the widget out (its colour turns to the matching grey) or gives it its colour back.
    /// </summary>
    public void SetGray(bool gray)
    {
        if (gray == mGray)
        {
            return;
        }
        if (gray)
        {
            mNormalColor = mColor;
            mColor = ToGray(mColor);
        }
        else
        {
            mColor = mNormalColor;
        }
        mGray = gray;
    }

    static Color ToGray(Color c)
    {
        float g = c.r * 0.299f + c.g * 0.587f + c.b * 0.114f;
        return new Color(g, g, g, c.a);
    }
}

public class UILabel : UIWidget
{
    public int fontSize = 16;

    protected string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value != null ? value : string.Empty; }
    }

    /// <summary>
    /// The dynamic (true type) font, when the label uses one.
    /// </summary>
    public UnityEngine.Object ambigiousFont { get; set; }

    public UIFont bitmapFont { get; set; }

    /// <summary>
    /// Size the text takes once printed: a wide (CJK) character takes fontSize, any other half
    /// of it, a line takes fontSize in height; colour and style codes such as [ff0000] take none.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = StripCodes(mText).Split('\n');
            float w = 0f;
            for (int i = 0; i < lines.Length; i++)
            {
                float lw = 0f;
                foreach (char ch in lines[i])
                {
                    lw += ch >= 0x2E80 ? fontSize : fontSize * 0.5f;
                }
                w = Mathf.Max(w, lw);
            }
            return new Vector2(w, lines.Length * fontSize);
        }
    }

    static string StripCodes(string s)
    {
        StringBuilder sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '[')
            {
                int end = s.IndexOf(']', i);
                if (end > i && IsCode(s.Substring(i + 1, end - i - 1)))
                {
                    i = end;
                    continue;
                }
            }
            sb.Append(s[i]);
        }
        return sb.ToString();
    }

    static bool IsCode(string c)
    {
        if (c == "-" || c == "b" || c == "/b" || c == "i" || c == "/i" || c == "u" || c == "/u" || c == "s" || c == "/s" || c == "sub" || c == "/sub" || c == "sup" || c == "/sup" || c == "/url" || c.StartsWith("url="))
        {
            return true;
        }
        if (c.Length != 6 && c.Length != 8)
        {
            return false;
        }
        foreach (char ch in c)
        {
            if (!Uri.IsHexDigit(ch))
            {
                return false;
            }
        }
        return true;
    }
}

public class UISprite : UIWidget
{
    protected string mSpriteName = string.Empty;
    protected float mFillAmount = 1f;

    public UIAtlas atlas { get; set; }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value != null ? value : string.Empty; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

/// <summary>
/// Holds the widgets under it; keeps its depth, alpha and clip region. The clip region is
/// (center x, center y, width, height) in the panel's own space, moved by clipOffset.
/// </summary>
public class UIPanel : UIRect
{
    public bool widgetsAreStatic = false;
    public Vector2 clipOffset = Vector2.zero;
    public Vector4 baseClipRegion = Vector4.zero;
    public Vector2 clipSoftness = Vector2.zero;

    protected int mDepth = 0;
    protected float mAlpha = 1f;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// The clip region's corners in world space: bottom left, top left, top right, bottom right.
    /// </summary>
    public Vector3[] worldCorners
    {
        get
        {
            float cx = baseClipRegion.x + clipOffset.x;
            float cy = baseClipRegion.y + clipOffset.y;
            float hw = baseClipRegion.z * 0.5f;
            float hh = baseClipRegion.w * 0.5f;
            Vector3[] corners = new Vector3[4];
            corners[0] = transform.TransformPoint(new Vector3(cx - hw, cy - hh, 0f));
            corners[1] = transform.TransformPoint(new Vector3(cx - hw, cy + hh, 0f));
            corners[2] = transform.TransformPoint(new Vector3(cx + hw, cy + hh, 0f));
            corners[3] = transform.TransformPoint(new Vector3(cx + hw, cy - hh, 0f));
            return corners;
        }
    }

    /// <summary>
    /// Rebuilds the draw calls; nothing is drawn here.
    /// </summary>
    public void Refresh()
    {
    }
}

/// <summary>
/// A text field. Setting value keeps it to the validation and the character limit and fires
/// onChange when the text changes; Submit fires onSubmit. UIInput.current is the input whose
/// lists are running.
/// </summary>
public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
    }

    public enum OnReturnKey
    {
        Default,
        Submit,
        NewLine,
    }

    public static UIInput current;
    static UIInput mSelection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public int characterLimit = 0;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected string mValue = string.Empty;

    // A field is touched through its collider, so every input in a prefab carries one.
    void Awake()
    {
        if (GetComponent<Collider>() == null)
        {
            gameObject.AddComponent<BoxCollider>();
        }
    }

    public string value
    {
        get { return mValue; }
        set { SetValue(value, true); }
    }

    public bool isSelected
    {
        get { return mSelection == this; }
        set
        {
            if (value)
            {
                mSelection = this;
            }
            else if (mSelection == this)
            {
                mSelection = null;
            }
        }
    }

    /// <summary>
    /// Sets the text without firing onChange, for code that writes back what it has checked.
    /// </summary>
    public void SetValueNotCallBack(string text)
    {
        SetValue(text, false);
    }

    public void Submit()
    {
        UIInput prev = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = prev;
    }

    protected void SetValue(string text, bool notify)
    {
        text = Validate(text != null ? text : string.Empty);
        if (characterLimit > 0 && text.Length > characterLimit)
        {
            text = text.Substring(0, characterLimit);
        }
        if (text == mValue)
        {
            return;
        }
        mValue = text;
        if (label != null)
        {
            label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        }
        if (notify)
        {
            UIInput prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    protected string Validate(string text)
    {
        if (validation == Validation.None)
        {
            return text;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        bool dot = false;
        foreach (char ch in text)
        {
            if (ch >= '0' && ch <= '9')
            {
                sb.Append(ch);
            }
            else if (ch == '-' && sb.Length == 0 && (validation == Validation.Integer || validation == Validation.Float))
            {
                sb.Append(ch);
            }
            else if (ch == '.' && !dot && validation == Validation.Float)
            {
                dot = true;
                sb.Append(ch);
            }
            else if (char.IsLetter(ch) && validation == Validation.Alphanumeric)
            {
                sb.Append(ch);
            }
        }
        return sb.ToString();
    }
}

/// <summary>
/// A bar showing a value from 0 to 1; setting value fires onChange (UIProgressBar.current set)
/// when the value shown changes. With numberOfSteps above 1 the value snaps to the steps.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public Transform thumb;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;
    protected float mAlpha = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return mValue;
        }
        set { Set(value, true); }
    }

    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = Mathf.Clamp01(value);
            if (foregroundWidget != null)
            {
                foregroundWidget.alpha = mAlpha;
            }
        }
    }

    /// <summary>
    /// Moves the bar without firing onChange.
    /// </summary>
    public void SetValueNotCallBack(float v)
    {
        Set(v, false);
    }

    protected void Set(float v, bool notify)
    {
        float before = value;
        mValue = Mathf.Clamp01(v);
        if (notify && before != value)
        {
            ExecuteOnChange();
        }
    }

    protected void ExecuteOnChange()
    {
        UIProgressBar prev = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = prev;
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
    protected bool mInvokeCallbackOnStart = true;

    public UIScrollBar()
    {
        mValue = 0f;
    }

    /// <summary>
    /// Whether onChange runs once when the bar starts, so listeners pick up its first value.
    /// </summary>
    public void SetInvokeCallbackOnStart(bool invoke)
    {
        mInvokeCallbackOnStart = invoke;
    }

    void Start()
    {
        if (mInvokeCallbackOnStart)
        {
            ExecuteOnChange();
        }
    }
}

/// <summary>
/// Moves its children inside the clip region of the UIPanel beside it. The content's bounds are
/// the rectangles of the active widgets under it (in its own space); the panel's clipOffset
/// follows every move, so the window onto the content is clipOffset plus the base region.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public bool disableDragIfFits = false;
    public OnDragNotification onDragFinished;

    // Properties, not fields: a blank placeholder must not get bars of its own.
    public UIProgressBar horizontalScrollBar { get; set; }
    public UIProgressBar verticalScrollBar { get; set; }

    protected UIPanel mPanel;
    protected bool mPressed = false;

    void Awake()
    {
        mPanel = GetComponent<UIPanel>();
        if (mPanel == null)
        {
            mPanel = gameObject.AddComponent<UIPanel>();
        }
    }

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                Awake();
            }
            return mPanel;
        }
    }

    public Bounds bounds
    {
        get { return CalculateBounds(false); }
    }

    public bool shouldMoveHorizontally
    {
        get { return bounds.size.x > ClipSize().x + 0.5f; }
    }

    public bool shouldMoveVertically
    {
        get { return bounds.size.y > ClipSize().y + 0.5f; }
    }

    /// <summary>
    /// Moves the content so the window sits at the given amount of its travel: x 0 left .. 1
    /// right, y 0 top .. 1 bottom. An axis the content fits in is left alone.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Bounds b = bounds;
        Vector2 clip = ClipSize();
        Vector2 offset = panel.clipOffset;
        Vector2 target = offset;
        if (movement != Movement.Vertical && b.size.x > clip.x)
        {
            target.x = b.min.x + clip.x * 0.5f - panel.baseClipRegion.x + Mathf.Clamp01(x) * (b.size.x - clip.x);
        }
        if (movement != Movement.Horizontal && b.size.y > clip.y)
        {
            target.y = b.max.y - clip.y * 0.5f - panel.baseClipRegion.y - Mathf.Clamp01(y) * (b.size.y - clip.y);
        }
        MoveRelative(new Vector3(offset.x - target.x, offset.y - target.y, 0f));
        if (updateScrollbars)
        {
            UpdateScrollbars();
        }
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, true);
    }

    /// <summary>
    /// Moves the content to where the scroll bars point.
    /// </summary>
    public void UpdatePosition()
    {
        if (horizontalScrollBar == null && verticalScrollBar == null)
        {
            return;
        }
        float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
        float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
        SetDragAmount(x, y, false);
    }

    public void OnScrollBar()
    {
        UpdatePosition();
    }

    /// <summary>
    /// Sets the scroll bars, without their callbacks, to where the window is.
    /// </summary>
    public void UpdateScrollbars()
    {
        Bounds b = bounds;
        Vector2 clip = ClipSize();
        float left = panel.baseClipRegion.x + panel.clipOffset.x - clip.x * 0.5f;
        float top = panel.baseClipRegion.y + panel.clipOffset.y + clip.y * 0.5f;
        if (horizontalScrollBar != null && b.size.x > clip.x)
        {
            horizontalScrollBar.SetValueNotCallBack((left - b.min.x) / (b.size.x - clip.x));
        }
        if (verticalScrollBar != null && b.size.y > clip.y)
        {
            verticalScrollBar.SetValueNotCallBack((b.max.y - top) / (b.size.y - clip.y));
        }
    }

    /// <summary>
    /// A drag over the view (from a UIDragScrollView) moves the content along the movement.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (movement == Movement.Horizontal || (disableDragIfFits && !shouldMoveVertically))
        {
            delta.y = 0f;
        }
        if (movement == Movement.Vertical || (disableDragIfFits && !shouldMoveHorizontally))
        {
            delta.x = 0f;
        }
        if (delta.x != 0f || delta.y != 0f)
        {
            MoveRelative(new Vector3(delta.x, delta.y, 0f));
            UpdateScrollbars();
        }
    }

    /// <summary>
    /// When the touch is let go the content is brought back inside the view and onDragFinished
    /// runs.
    /// </summary>
    public void Press(bool pressed)
    {
        bool wasPressed = mPressed;
        mPressed = pressed;
        if (pressed || !wasPressed)
        {
            return;
        }
        RestrictWithinBounds();
        if (onDragFinished != null)
        {
            onDragFinished();
        }
    }

    /// <summary>
    /// Moves the content back so the window doesn't go past it; content smaller than the window
    /// is placed by contentPivot. Widgets under the types given to
    /// UIDragScrollView.SetStopDraggingIgnoreComponent are left out of the bounds here.
    /// </summary>
    public void RestrictWithinBounds()
    {
        Bounds b = CalculateBounds(true);
        Vector2 clip = ClipSize();
        Vector2 center = new Vector2(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y);
        Vector2 po = NGUIMath.GetPivotOffset(contentPivot);
        Vector2 target = center;
        target.x = Restrict(center.x, clip.x, b.min.x, b.max.x, po.x);
        target.y = Restrict(center.y, clip.y, b.min.y, b.max.y, po.y);
        if (movement == Movement.Horizontal)
        {
            target.y = center.y;
        }
        else if (movement == Movement.Vertical)
        {
            target.x = center.x;
        }
        MoveRelative(new Vector3(center.x - target.x, center.y - target.y, 0f));
        UpdateScrollbars();
    }

    static float Restrict(float center, float size, float min, float max, float pivot)
    {
        if (max - min <= size)
        {
            // the content fits: its pivot side goes to the window's pivot side
            return min + (max - min) * pivot + size * (0.5f - pivot);
        }
        if (center - size * 0.5f < min)
        {
            return min + size * 0.5f;
        }
        if (center + size * 0.5f > max)
        {
            return max - size * 0.5f;
        }
        return center;
    }

    Vector2 ClipSize()
    {
        return new Vector2(panel.baseClipRegion.z - panel.clipSoftness.x * 2f, panel.baseClipRegion.w - panel.clipSoftness.y * 2f);
    }

    protected Bounds CalculateBounds(bool stopDragging)
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>(false);
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        for (int i = 0; i < widgets.Length; i++)
        {
            UIWidget w = widgets[i];
            if (!w.enabled || NGUIMath.IsContentIgnored(w.transform, transform) || (stopDragging && UIDragScrollView.IsStopDraggingIgnored(w.transform, transform)))
            {
                continue;
            }
            Vector3 p = transform.InverseTransformPoint(w.transform.position);
            Vector2 po = w.pivotOffset;
            Vector3 min = new Vector3(p.x - w.width * po.x, p.y - w.height * po.y, 0f);
            Vector3 max = new Vector3(min.x + w.width, min.y + w.height, 0f);
            if (!any)
            {
                b = new Bounds(min, Vector3.zero);
                any = true;
            }
            b.Encapsulate(min);
            b.Encapsulate(max);
        }
        return b;
    }

}

/// <summary>
/// Put on a widget with a collider inside a scroll view: presses and drags on it move the view.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    static List<Type> mStopDraggingIgnore = new List<Type>();

    public UIScrollView scrollView;

    /// <summary>
    /// Widgets under an object carrying this component type are not counted when a drag stops
    /// and the view is brought back inside its content (such content places itself).
    /// </summary>
    public static void SetStopDraggingIgnoreComponent(Type type)
    {
        if (type != null && !mStopDraggingIgnore.Contains(type))
        {
            mStopDraggingIgnore.Add(type);
        }
    }

    public static bool IsStopDraggingIgnored(Transform t, Transform root)
    {
        for (; t != null && t != root; t = t.parent)
        {
            for (int i = 0; i < mStopDraggingIgnore.Count; i++)
            {
                if (t.GetComponent(mStopDraggingIgnore[i]) != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    UIScrollView FindScrollView()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
        return scrollView;
    }

    void OnPress(bool pressed)
    {
        if (enabled && FindScrollView() != null)
        {
            scrollView.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && FindScrollView() != null)
        {
            scrollView.Press(true);
            scrollView.Drag(delta);
        }
    }
}
