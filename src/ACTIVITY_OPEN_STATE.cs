/// <summary>
/// Whether an activity can be joined now.
/// </summary>
public enum ACTIVITY_OPEN_STATE
{
    LOCK = 0,       // level or time not reached
    OPEN = 1,
    FINISH = 2,     // done for today
}
