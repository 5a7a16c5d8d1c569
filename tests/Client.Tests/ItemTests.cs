using System;
using Xunit;

// The ITEM part at the Player against the stand-in: the bags, money and equipment of a new role
// (stubs/GameServer/settings.xml) and what the jobs change in them.
public class ItemTests : ClientTest
{
    // a new role's bag holds only the ITEM part's items of settings.xml, whatever the other parts add
    public ItemTests()
    {
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] / 1000 != 30; });
    }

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

    [Fact]
    public void UsingEquipmentWearsItAndOtherItemsStayWhileArrangeSortsAndUnlockOpensSlots()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        WaitFor("DlgInventory/_tabView/_uiGridBase/0/_count  label \"1/24\"");

        // the items bag: ore has no use; arranging sorts it by template
        Do("click DlgInventory/_tabView/_uiGridBase/2");
        WaitFor("_uiGridBase/0/_nameLabel  label \"Emerald I\"");
        Do("click DlgInventory/_girdView/_uiGridBase/1");
        Do("click DlgInventory/_useBtn");
        Do("click DlgInventory/_arrangeBtn");
        WaitFor("_uiGridBase/0/_nameLabel  label \"Bronze Ore\"");
        Assert.Equal(5, role.CountItem(30011));

        // two slots more for two of the three expanders; then three more than the one left is refused
        Do("click DlgInventory/_curPageView/_uiGrid/1");
        Do("click DlgInventory/_girdView/_uiGridBase/1");
        Do("click DlgInventoryUnlock/_sureBtn");
        WaitFor("DlgInventory/_tabView/_uiGridBase/2/_count  label \"3/26\"");
        Assert.Equal(1, UEGlobal.GetHostPackSet().GetItemNum(30031));
        UEGSC2SExpandPack expand = new UEGSC2SExpandPack();
        expand.where = (byte)IVTR_TYPE.IVTR_NORMAL_PACK;
        expand.count = 3;
        UEGlobal.GetSession().SendGameData(expand);
        RunFrames(10);
        Assert.Equal(26, role.Packs[(int)IVTR_TYPE.IVTR_NORMAL_PACK].Length);
        Assert.Equal(1, role.CountItem(30031));
    }

    [Fact]
    public void ReinforceRaisesAWornPieceForItsStonesAndMoneyAndRefusesWithoutThem()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        Do("click DlgEquip/_equipMainBtn");

        Do("click DlgEquipReinforce/_reinforceBtn");
        WaitFor("DlgEquipReinforce/_currentReinforceLv  label \"+1 / +5\"");
        Do("click DlgEquipReinforce/_equipGridView/_uiGrid/1");
        Do("click DlgEquipReinforce/_reinforceBtn");
        WaitFor("DlgEquipReinforce/_equipGridView/_uiGrid/1/_reinforce  label \"+1\"");
        Assert.Equal(48000, role.Money);

        // +1 to +2 costs two stones, one is left: the client refuses; the server refuses an empty slot
        Do("click DlgEquipReinforce/_equipGridView/_uiGrid/0");
        Do("click DlgEquipReinforce/_reinforceBtn");
        WaitFor("Not enough Bronze Reinforce Stone.");
        UEC2SCmd.UEGSC2SReinforce(5, 30001);
        WaitFor("The reinforce failed.");
        Assert.Equal(1, role.CountItem(30041));
        Assert.Equal(48000, role.Money);
        Assert.Equal(1, role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][0].ReinforceLevel);
    }

    [Fact]
    public void GemComposeMakesTheNextGemFromThreeAndBuysTheMissingOnesWithCash()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        Do("click DlgMain/BagBtn");
        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipStrengthen/_gemBtn");
        Do("click DlgGemMain/_gridViewTab/_uiGridBase/1");

        // six Emerald I make two Emerald II
        Do("click DlgGemCompose/GemFoldingView/_uiGridBase/1/_gemGridView/_uiGrid/0");
        Do("click DlgGemCompose/ComposeBtn");
        WaitFor("DlgGemCompose/MaterialGemView/_uiGrid/0/_num  label \"1/1\"");
        Do("click DlgGemCompose/ComposeBtn");
        WaitFor("DlgGemCompose/MaterialGemView/_uiGrid/0/_num  label \"0/1\"");
        Assert.Equal(2, role.CountItem(30022));
        Assert.Equal(48000, role.Money);

        // Emerald III from two Emerald II: refused, then made paying 15 bound diamonds for the third
        Do("click DlgGemCompose/GemFoldingView/_uiGridBase/1/_gemGridView/_uiGrid/1");
        Do("click DlgGemCompose/ComposeBtn");
        WaitFor("No gems to compose.");
        Do("click DlgGemCompose/CashBtn");
        Do("click DlgMsgBox/_btnOK");
        RunUntil(delegate() { return role.CountItem(30023) == 1; });
        Assert.Equal(0, role.CountItem(30022));
        Assert.Equal(285, role.BindCash);
        Assert.Equal(45000, role.Money);

        // a gem that makes nothing is refused by the server
        UEC2SCmd.GemCompose(30023, DlgGemCompose.GEM_COMPOSE_TYPE.Normal);
        WaitFor("That can't be done.");
        Assert.Equal(45000, role.Money);
    }

    // from the bag, the new role wears its sword and helmet
    void WearSwordAndHelmet()
    {
        Do("click DlgMain/BagBtn");
        WaitFor("_uiGridBase/1/_nameLabel  label \"Bronze Helmet\"");
        Do("click DlgInventory/_girdView/_uiGridBase/0");
        Do("click DlgInventory/_useBtn");
        WaitFor("DlgEquip/EquipView/_uiGrid/0/_nameLabel  label \"Bronze Sword\"");
        Do("click DlgInventory/_girdView/_uiGridBase/1");
        Do("click DlgInventory/_useBtn");
        WaitFor("DlgEquip/EquipView/_uiGrid/1/_nameLabel  label \"Bronze Helmet\"");
    }
}
