/*
 * Checks one counter's count up to its period, its pause, and a full reset counted down.
 */
using System;
using Xunit;

// UECounter: the ms timer behind refreshes, saves and timeouts
public class CounterTests
{
    [Fact]
    public void CountsToPeriodStopsWhenPausedAndResets()
    {
        UECounter cnt = new UECounter();
        cnt.period = 1000;
        cnt.Reset();
        Assert.False(cnt.IncCounter(600));
        Assert.True(cnt.IncCounter(600));
        // 600 plus 600 stops at the 1000 period, not 1200.
        Assert.Equal(1000u, cnt.counter);

        cnt.Reset();
        cnt.pause = true;
        Assert.False(cnt.IncCounter(2000));
        cnt.pause = false;

        cnt.Reset(true);
        Assert.True(cnt.IsFull());
        Assert.False(cnt.DecCounter(400));
        Assert.True(cnt.DecCounter(700));
        // From full, 400 leaves 600; 700 more ends at 0.
        Assert.Equal(0u, cnt.counter);
    }
}
