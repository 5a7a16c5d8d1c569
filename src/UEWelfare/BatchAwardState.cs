namespace UEWelfare
{
    /// <summary>
    /// State of one award of a welfare activity; the award cells index their state views by it.
    /// </summary>
    public enum BatchAwardState
    {
        None = -1,          // not known yet
        Unfinished = 0,     // its condition isn't met (not reached, not bought)
        Ungeted = 1,        // met, waits to be claimed
        Geted = 2,          // claimed
        Failed = 0,         // the same state as the GoTo button sees it: reached by buying or following the link
    }
}
