using System;

/// <summary>
/// The host's clock of days: notes when the local day changes while playing, so daily things can
/// be read again.
/// </summary>
public class UETimeEvent
{
    private DateTime mDay;

    // The day changed at the last tick
    public bool DayChanged { get; private set; }

    public bool Init()
    {
        mDay = DateTime.Now.Date;
        DayChanged = false;
        return true;
    }

    public void Tick(uint delTime)
    {
        DateTime today = DateTime.Now.Date;
        DayChanged = today != mDay;
        mDay = today;
    }
}
