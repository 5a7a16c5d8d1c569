// The UI layers under DlgRoot a dialog is drawn in; UI_2D_Top is drawn above UI_2D
public enum DlgCamLayer
{
    UI_2D,
    UI_2D_Top,
}
