using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The companion hub, summon slots, the lucky draw and the servants' growth, at the Player against
// the game server stand-in.
public class ServantTests : ClientTest
{
    // the main menu opens the hub; its tabs move between the servant, mount and artifact pages,
    // and the gold button opens the money top-up
    [Fact]
    public void TheHubOpensFromTheMainMenuAndSwitchesPages()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/_openMainButtons");
        Do("click DlgMainMenu/_minionButton");
        string screen = WaitFor("[DlgServantPropertyMain]");
        Assert.Contains("DlgMinionMain/_gridViewTab/_uiGridBase/1/_name  label \"Mounts\"", screen);

        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/1");
        screen = WaitFor("[DlgMountSecondPage]");
        Assert.DoesNotContain("[DlgServantPropertyMain]", screen);
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/3");
        screen = WaitFor("[DlgHorcrux]");
        Assert.DoesNotContain("[DlgMountSecondPage]", screen);
        Do("click DlgMinionMain/_gridViewTab/_uiGridBase/0");
        screen = WaitFor("[DlgServantPropertyMain]");
        Assert.DoesNotContain("[DlgHorcrux]", screen);

        Do("click DlgMinionMain/GoldButton");
        WaitFor("[DlgMidas]");
    }
}
