/*
 * Fills in the QTE result: name text, an optional damage-increase line and the background colour.
 */
using UnityEngine;

public class DlgQTEResult : DlgChild
{
    public UILabel _result;
    public UILabel _content;
    public UISprite _contentBg;

    public void SetSpriteName(string name, int percent, Color color)
    {
        _result.text = name;
        // A percent below 1 hides the content label; any other value is shown through the
        // localized format.
        if (percent < 1)
        {
            _content.enabled = false;
        }
        else
        {
            _content.text = string.Format(UEGlobal.GetString("QTE_DAMAGE_INCREASE"), percent);
        }
        _contentBg.color = color;
    }
}
