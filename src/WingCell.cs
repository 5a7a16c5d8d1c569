/// <summary>
/// One row of the wing list (DlgWing): a wing and its state for the host.
/// </summary>
public class WingCell
{
    public int wingID;
    public string name = string.Empty;
    public WING_STATE state = WING_STATE.WING_STATE_LOCKED;
    public bool isActive;           // the wing the host wears
    public bool isTimeActive;       // a time-limited wing currently activated
}
