using UnityEngine;

// Fades the target's widgets: forward from clear to opaque, in reverse from opaque to clear
public class UIChangeAlpha : UIChangeBase
{
    protected override void Apply(float factor)
    {
        UIRect rect = target.GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = factor;
            return;
        }
        UIWidget[] widgets = target.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].alpha = factor;
        }
    }
}
