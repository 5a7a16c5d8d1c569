using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The economy part's jobs at the Player: the VIP pages and gifts of the charge window, and the
// fast buy of a missing item, against the game server stand-in.
public class EconTests : ClientTest
{
    // logs in and creates the role; the test sets its stored state before entering with it
    void CreateRole(string account, string name)
    {
        Do("type DlgLogin/_account " + account);
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");
        Do("type DlgCreateRole/_nameInput " + name);
        Do("click DlgCreateRole/_createBtn");
        WaitFor("[DlgSelectRole]");
    }

    void Enter()
    {
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
    }

    // the main menu, then the charge window on the tab of that index
    void OpenChargeTab(int tab)
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_welfareButton");
        WaitFor("[DlgChargeMain]");
        Do("click DlgChargeMain/_gridViewTab/_uiGridBase/" + tab);
    }

    [Fact]
    public void VipPagesShowTheLevelTheServerSentAndPageThroughTheShippedRows()
    {
        CreateRole("vip", "Patron");
        ServerRole("vip").VipLevel = 2;
        ServerRole("vip").CashAdd = 400;
        Enter();

        OpenChargeTab(1);
        // VIP 2 of 1000 to VIP 3; the first page is the first gift not taken: level 1's
        string screen = WaitFor("DlgChargeVIP/VipLevel  label \"[FFD700]VIP 2[-]\"");
        Assert.Contains("Top up 600 more diamonds", screen);
        Assert.Contains("DlgChargeVIP/ScrollView/_uiGridBase/1/PriNameLabel  label \"Gold exchange\"", screen);
        Assert.DoesNotContain("DlgChargeVIP/ScrollView/_uiGridBase/2", screen);
        Assert.DoesNotContain("DlgChargeVIP/UpBtn", screen);

        // level 2's page adds the auction tax row; the way back shows again
        Do("click DlgChargeVIP/DownBtn");
        screen = WaitFor("DlgChargeVIP/ScrollView/_uiGridBase/2/PriNameLabel  label \"Auction tax\"");
        Assert.Contains("DlgChargeVIP/UpBtn", screen);
    }
}
