using System;
using Xunit;

// The welfare tab of the charge window, against the game server stand-in's activity award state.
public class WelfareTests : ClientTest
{
    void OpenWelfare()
    {
        Do("click DlgMain/_openMainButtons");
        WaitFor("[DlgMainMenu]");
        Do("click DlgMainMenu/_welfareButton");
        WaitFor("[DlgChargeMain]");
        Do("click DlgChargeMain/_gridViewTab/_uiGridBase/3");
    }

    [Fact]
    public void WelfareTabListsTheActivitiesWithTheTiersTheServerCounted()
    {
        Do("type DlgLogin/_account welfare");
        Do("type DlgLogin/_password secret");
        Do("click DlgLogin/_loginButton");
        WaitFor("[DlgCreateRole]");
        Do("type DlgCreateRole/_nameInput Welfarer");
        Do("click DlgCreateRole/_createBtn");
        WaitFor("[DlgSelectRole]");
        ServerRole("welfare").LoginDays = 2;
        ServerRole("welfare").WelfareClaimed[2] = 1;
        Do("click DlgSelectRole/_enterGame");
        WaitFor("[DlgMain]");
        OpenWelfare();
        string screen = WaitFor("DlgWelfare/WelfareScrollView/_uiGridBase/1/Name  label \"Level Gifts\"");
        Assert.Contains("DlgWelfare/WelfareScrollView/_uiGridBase/0/Name  label \"Login Gifts\"", screen);
        // two days in a row: the first day's gift was claimed, the second waits, the third is not reached
        UEWelfareActivity login = UEGlobal.GetWelfareMan().GetContiLoginActivity();
        Assert.Equal(1, login.GetAwardIndex());
        Assert.Equal(UEWelfare.BatchAwardState.Geted, login.GetAwardStateByIndex(0));
        Assert.Equal(UEWelfare.BatchAwardState.Ungeted, login.GetAwardStateByIndex(1));
        Assert.Equal(UEWelfare.BatchAwardState.Unfinished, login.GetAwardStateByIndex(2));
    }
}
