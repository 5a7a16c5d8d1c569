using System;

// Millisecond counter: counts up to its period, then stays full until Reset
public class UECounter
{
    public uint period;         // full value
    public uint counter;        // current value
    public bool pause;          // a paused counter doesn't move

    public UECounter()
    {
        period = 0;
        counter = 0;
        pause = false;
    }

    // Reset to empty, or to full
    public void Reset(bool full = false)
    {
        counter = full ? period : 0;
    }

    public bool IsFull()
    {
        return counter >= period;
    }

    // Count up by delta; returns true once the counter is full
    public bool IncCounter(uint delta)
    {
        if (!pause)
        {
            counter = period - counter > delta ? counter + delta : period;
        }
        return IsFull();
    }

    // Count down by delta, not below zero; returns true once the counter is empty
    public bool DecCounter(uint delta)
    {
        if (!pause)
        {
            counter = counter > delta ? counter - delta : 0;
        }
        return counter == 0;
    }
}
