using UnityEngine;

// A rich label on a background that is sized to the text, Padding wider on each side
public class DlgBgRichLabel : MonoBehaviour
{
    public UILabel _label;
    public UISprite _background;
    public int Padding = 10;

    // The width of the background: the text's width and the padding.
    public int Width
    {
        get { return (_label != null ? Mathf.RoundToInt(_label.printedSize.x) : 0) + Padding * 2; }
    }

    public void SetText(string text)
    {
        if (_label != null)
        {
            _label.text = text;
        }
        if (_background != null)
        {
            _background.width = Width;
        }
    }
}
