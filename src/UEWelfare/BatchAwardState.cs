namespace UEWelfare
{
    /// <summary>
    /// State of one award of a welfare activity; the award cells index their state views by it.
    /// </summary>
    public enum BatchAwardState
    {
        None = -1,          // not known yet
        Unfinished = 0,     // its condition isn't met
        Ungeted = 1,        // met, waits to be claimed
        Geted = 2,          // claimed
        Failed = 3,         // can no longer be met
    }
}
