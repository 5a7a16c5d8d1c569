using System;
using Xunit;

// The HUD and the character: each job reached from DlgMain as a person reaches it, against the
// game server stand-in.
public class HudTests : ClientTest
{
    [Fact]
    public void TheMainHudOpensTheMenuSwitchesTheViewAndRefusesTheRobotInTheCapital()
    {
        EnterWorld("tester", "Hero");

        Do("click DlgMain/_openMainButtons");
        Assert.Contains("DlgMainMenu/ExpLabel  label \"0/", WaitFor("[DlgMainMenu]"));

        Do("click DlgMain/_changeViewBtn");
        WaitFor("DlgMain/_curViewLabel  label \"2.5D\"");

        // the new role starts in the capital, where the robot may not fight
        Do("click DlgMain/_robotBtn");
        Assert.Contains("You can't fight here.", WaitFor("[DlgTipMan]"));
        Assert.False(UEGlobal.IsRobotRunning());
    }
}
