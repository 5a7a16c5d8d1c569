/*
 * A list row showing a name, a secondary text and a signed point value; each label is optional.
 */
using USpeedUI;
using USpeedUI.UWidgets;

public class DlgHomePointCell : DlgGridCell
{
    public UILabel name_Label;
    public UILabel type_Label;
    public UILabel value_Label;
    public DlgHomePointCell()
    {
    }

    public void SetNameAndValue(string name,string type,int value)
    {
        if(name_Label != null)
        {
            name_Label.text = name;
        }
        if(type_Label != null)
        {
            type_Label.text = type;
        }
        if(value_Label != null)
        {
            // Non-negative values get an explicit plus: 5 prints +5, 0 prints +0, and -25 prints
            // -25.
            value_Label.text = value < 0 ? value.ToString() : "+" + value.ToString();
        }
    }
}
