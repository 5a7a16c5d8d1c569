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

    [Fact]
    public void GemsGoIntoTheSocketsOfAPieceTheyFitAndComeOutBackToTheBag()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipStrengthen/_gemBtn");

        // the sword's two sockets take two Emerald I; a third finds them full
        Do("click DlgGemInlay/_gemGridView/_uiGrid/0");
        WaitFor("DlgGemInlay/_slotGridView/_uiGrid/0/_nameLabel  label \"Emerald I\"");
        Do("click DlgGemInlay/_gemGridView/_uiGrid/0");
        WaitFor("DlgGemInlay/_slotGridView/_uiGrid/1/_nameLabel  label \"Emerald I\"");
        Do("click DlgGemInlay/_gemGridView/_uiGrid/0");
        WaitFor("Every socket holds a gem.");
        Do("click DlgGemInlay/_slotGridView/_uiGrid/1");
        WaitFor("Gem removed.");
        Assert.Equal(5, role.CountItem(30021));
        Assert.Equal(49750, role.Money);

        // an emerald does not fit the helmet
        UEGSC2SGemInlay inlay = new UEGSC2SGemInlay();
        inlay.equip_location = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        inlay.equip_index = 1;
        inlay.gem_index = 0;
        inlay.slot = 0;
        UEGlobal.GetSession().SendGameData(inlay);
        WaitFor("That can't be done.");
        Assert.Equal(5, role.CountItem(30021));
    }

    [Fact]
    public void DecomposeBreaksTheTickedPiecesOfTheBagIntoTheirMaterials()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        Do("click DlgMain/BagBtn");
        Do("click DlgInventory/_decompseBtn");
        WaitFor("DlgEquipDecompose/_equipGridView/_uiGrid/1/_nameLabel  label \"Bronze Helmet\"");

        // the stones do not decompose: no tick
        Do("click DlgEquipDecompose/_equipGridView/_uiGrid/2");
        Do("click DlgEquipDecompose/_equipGridView/_uiGrid/0");
        Do("click DlgEquipDecompose/_equipGridView/_uiGrid/1");
        WaitFor("DlgEquipDecompose/_costLabel  label \"1000\"");
        Do("click DlgEquipDecompose/_decomposeBtn");
        string screen = WaitFor("You got [Bronze Ore] x4.");
        Assert.DoesNotContain("Bronze Sword", screen);
        Assert.Equal(9, role.CountItem(30011));
        Assert.Equal(49000, role.Money);

        // the server refuses a slot that holds no piece
        UEGSC2SDecomposeEquip cmd = new UEGSC2SDecomposeEquip();
        UEGSC2SDecomposeEquip.EQUIP stones = new UEGSC2SDecomposeEquip.EQUIP();
        stones.index = 2;
        stones.tid = 30041;
        cmd.equip_count = 1;
        cmd.equips = new UEGSC2SDecomposeEquip.EQUIP[] { stones };
        UEGlobal.GetSession().SendGameData(cmd);
        WaitFor("The decompose failed.");
        Assert.Equal(3, role.CountItem(30041));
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
