using System;
using Xunit;

// The ITEM part at the Player against the stand-in: the bags, money and equipment of a new role
// (stubs/GameServer/settings.xml) and what the jobs change in them.
public class ItemTests : ClientTest
{
    [Fact]
    public void TheBagsAndMoneyOfANewRoleArriveOnEntering()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/BagBtn");

        WaitFor("DlgInventory/_girdView/_uiGridBase/0/_nameLabel  label \"Bronze Sword\"");
        string screen = WaitFor("DlgInventory/_treasure/MoneyLabel  label \"50000\"");
        Assert.Contains("DlgInventory/_girdView/_uiGridBase/1/_nameLabel  label \"Bronze Helmet\"", screen);
        Assert.Contains("DlgInventory/_tabView/_uiGridBase/2/_count  label \"3/24\"", screen);
        Assert.Contains("DlgInventory/_treasure/CashLabel  label \"500\"", screen);
        Assert.Contains("DlgInventory/_treasure/BindCashLabel  label \"300\"", screen);
        Assert.Equal(6, UEGlobal.GetHostPackSet().GetItemNum(30021));
    }
}
