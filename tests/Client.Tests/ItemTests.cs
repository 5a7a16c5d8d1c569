using System;
using Xunit;

// The bags, money and equipment at the Player against the stand-in: those of a new role
// (stubs/GameServer/settings.xml) and what the tests change in them.
public class ItemTests : ClientTest
{
    // a new role's bag holds only the 30xxx items of settings.xml (equipment, ore, expanders, stones), whatever
    // else the settings add, in 24 slots a pack
    public ItemTests()
    {
        mServer.Settings.BagItems.RemoveAll(delegate(int[] item) { return item[0] / 1000 != 30; });
        // The pack counts the tests wait for, such as "3/24" and "2/24", assume this size.
        mServer.Settings.BagSize = 24;
    }

    [Fact]
    public void TheBagsAndMoneyOfANewRoleArriveOnEntering()
    {
        EnterWorld("tester", "Hero");
        Do("click DlgMain/BagBtn");

        // The first wait only shows that the bag has arrived; the Contains checks below read the
        // screen the second wait returned.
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
        // Waiting on the equipment tab's count makes sure both wearings reached the bag before the
        // test switches to the items tab.
        WaitFor("DlgInventory/_tabView/_uiGridBase/0/_count  label \"2/24\"");

        // the items bag: ore has no use; arranging sorts it by template
        Do("click DlgInventory/_tabView/_uiGridBase/2");
        WaitFor("_uiGridBase/0/_nameLabel  label \"Emerald I\"");
        Do("click DlgInventory/_girdView/_uiGridBase/1");
        Do("click DlgInventory/_useBtn");
        Do("click DlgInventory/_arrangeBtn");
        // Arranging orders by template, so Bronze Ore (30011) comes before Emerald I (30021).
        WaitFor("_uiGridBase/0/_nameLabel  label \"Bronze Ore\"");
        // Using the ore consumed nothing: all five are still on the server.
        Assert.Equal(5, role.CountItem(30011));

        // two slots more for two of the three expanders; then three more than the one left is refused
        Do("click DlgInventory/_curPageView/_uiGrid/1");
        Do("click DlgInventory/_girdView/_uiGridBase/1");
        // Confirming the unlock spends two of the three expanders (30031), so the count goes from
        // 3/24 to 3/26 and one expander is left.
        Do("click DlgInventoryUnlock/_sureBtn");
        WaitFor("DlgInventory/_tabView/_uiGridBase/2/_count  label \"3/26\"");
        Assert.Equal(1, UEGlobal.GetHostPackSet().GetItemNum(30031));
        // This raw command asks for three slots while only one expander is left; the pack stays at
        // 26 and the expander is not taken.
        UEGSC2SExpandPack expand = new UEGSC2SExpandPack();
        expand.where = (byte)IVTR_TYPE.IVTR_NORMAL_PACK;
        expand.count = 3;
        UEGlobal.GetSession().SendGameData(expand);
        RunFrames(10);
        // A pack's array length is its slot count, so this reads the bag size the server kept.
        Assert.Equal(26, role.Packs[(int)IVTR_TYPE.IVTR_NORMAL_PACK].Length);
        Assert.Equal(1, role.CountItem(30031));
    }

    [Fact]
    public void UsingAPieceOnTheBagsSecondPageWearsThatPieceNotTheOneAtItsPlaceOnTheFirst()
    {
        // 48 slots make two pages; 21 helmets more fill the first, the last one is the second page's first cell
        mServer.Settings.BagSize = 48;
        // These helmets are added after the constructor's filter, since 30002 / 1000 = 30 would
        // pass it anyway.
        mServer.Settings.BagItems.Add(new int[] { 30002, 21 });
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenBag();
        // This shows the second page, so the grid's cell 0 below stands for pack slot 24, not slot
        // 0.
        Do("click DlgInventory/_curPageView/_uiGrid/1");
        WaitFor("DlgInventory/_girdView/_uiGridBase/0/_nameLabel  label \"Bronze Helmet\"");
        Do("click DlgInventory/_girdView/_uiGridBase/0");
        Do("click DlgInventory/_useBtn");
        WaitFor("DlgEquip/EquipView/_uiGrid/1/_nameLabel  label \"Bronze Helmet\"");
        // Slot 24 being empty shows that the piece from the second page was worn.
        Assert.Null(role.Packs[(int)IVTR_TYPE.IVTR_EQUIP_PACK][24]);
        // The sword is still in slot 0, so the first page's cell 0 was not the one used.
        Assert.Equal(30001u, role.Packs[(int)IVTR_TYPE.IVTR_EQUIP_PACK][0].Tid);
    }

    [Fact]
    public void ReinforceRaisesAWornPieceForItsStonesAndMoneyAndRefusesWithoutThem()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        Do("click DlgEquip/_equipMainBtn");

        // The first reinforce acts on the default selection, the sword, before the helmet in cell
        // 1 is chosen.
        Do("click DlgEquipReinforce/_reinforceBtn");
        WaitFor("DlgEquipReinforce/_currentReinforceLv  label \"+1 / +5\"");
        Do("click DlgEquipReinforce/_equipGridView/_uiGrid/1");
        Do("click DlgEquipReinforce/_reinforceBtn");
        WaitFor("DlgEquipReinforce/_equipGridView/_uiGrid/1/_reinforce  label \"+1\"");
        // Two reinforces brought the money from 50000 to 48000. Each took one stone, so one of the
        // three remains.
        Assert.Equal(48000, role.Money);

        // +1 to +2 costs two stones, one is left: the client refuses; the server refuses an empty slot
        Do("click DlgEquipReinforce/_equipGridView/_uiGrid/0");
        Do("click DlgEquipReinforce/_reinforceBtn");
        WaitFor("Not enough Bronze Reinforce Stone.");
        // Raw request the dialog would not send; the checks below show the failure changed no
        // stone, no money and no level.
        UEC2SCmd.UEGSC2SReinforce(5, 30001);
        WaitFor("The reinforce failed.");
        Assert.Equal(1, role.CountItem(30041));
        Assert.Equal(48000, role.Money);
        Assert.Equal(1, role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][0].ReinforceLevel);
    }

    [Fact]
    public void GemComposeMakesTheNextGemFromThreeAndBuysTheMissingOnesWithCash()
    {
        mServer.Settings.BagItems.Add(new int[] { 4001, 4 });
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenBag();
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
        // The two composes cost 2000 between them, bringing the money from 50000 to 48000.
        Assert.Equal(48000, role.Money);

        // Emerald III from two Emerald II: refused, then made paying 15 bound diamonds for the third
        Do("click DlgGemCompose/GemFoldingView/_uiGridBase/1/_gemGridView/_uiGrid/1");
        Do("click DlgGemCompose/ComposeBtn");
        WaitFor("No gems to compose.");
        // Paying for the missing third Emerald II costs bound cash, 300 to 285, and the compose
        // costs 3000 money, 48000 to 45000.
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

        // a Ruby II takes three Ruby I too (Ruby I's compose_need_essence): four make one, the one left makes none
        Do("click DlgGemCompose/GemFoldingView/_uiGridBase/0/_gemGridView/_uiGrid/0");
        Do("click DlgGemCompose/ComposeBtn");
        RunUntil(delegate() { return UEGlobal.GetHostPackSet().GetItemNum(4002) == 1; });
        Assert.Equal(1, UEGlobal.GetHostPackSet().GetItemNum(4001));
        Do("click DlgGemCompose/ComposeBtn");
        RunFrames(30);
        Assert.Equal(1, role.CountItem(4001));
        Assert.Equal(44000, role.Money);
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
        // Six emeralds, two socketed, one taken back: 6 - 2 + 1 = 5 in the bag.
        Assert.Equal(5, role.CountItem(30021));
        Assert.Equal(49750, role.Money);

        // an emerald does not fit the helmet
        UEGSC2SGemInlay inlay = new UEGSC2SGemInlay();
        inlay.equip_location = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        // Equipment slot 1 holds the helmet that WearSwordAndHelmet put there.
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
        OpenBag();
        Do("click DlgInventory/_decompseBtn");
        WaitFor("DlgEquipDecompose/_equipGridView/_uiGrid/1/_nameLabel  label \"Bronze Helmet\"");

        // the stones do not decompose: no tick
        Do("click DlgEquipDecompose/_equipGridView/_uiGrid/2");
        Do("click DlgEquipDecompose/_equipGridView/_uiGrid/0");
        Do("click DlgEquipDecompose/_equipGridView/_uiGrid/1");
        WaitFor("DlgEquipDecompose/_costLabel  label \"1000\"");
        Do("click DlgEquipDecompose/_decomposeBtn");
        string screen = WaitFor("You got [Bronze Ore] x4.");
        Assert.DoesNotContain("_uiGrid/0/_nameLabel  label \"Bronze Sword\"", screen);
        // The four ore gained join the five already held: 5 + 4 = 9.
        Assert.Equal(9, role.CountItem(30011));
        Assert.Equal(49000, role.Money);

        // the server refuses a slot that holds no piece
        UEGSC2SDecomposeEquip cmd = new UEGSC2SDecomposeEquip();
        // Names bag slot 2 with the stones' template, a slot that holds no piece; all three stones
        // survive.
        UEGSC2SDecomposeEquip.EQUIP stones = new UEGSC2SDecomposeEquip.EQUIP();
        stones.index = 2;
        stones.tid = 30041;
        cmd.equip_count = 1;
        cmd.equips = new UEGSC2SDecomposeEquip.EQUIP[] { stones };
        UEGlobal.GetSession().SendGameData(cmd);
        WaitFor("The decompose failed.");
        Assert.Equal(3, role.CountItem(30041));
    }

    [Fact]
    public void TheWornEquipmentShowsBesideTheBagAndOpensTheEquipmentScreens()
    {
        EnterWorld("tester", "Hero");
        WearSwordAndHelmet();

        // Selects the worn helmet so that the hover shows its defence line.
        Do("click DlgEquip/EquipView/_uiGrid/1");
        Do("click DlgEquip/InventoryBtn");
        string screen = WaitFor("DlgEquipHover/_nameLabel");
        Assert.Contains("Defence 20", screen);
        Assert.Contains("DlgEquip/SelectNameLabel", screen);
        Do("click DlgEquip/_equipMainBtn");
        screen = WaitFor("[DlgEquipReinforce]");
        Assert.Contains("DlgEquipMain/_gridViewTab/_uiGridBase/5", screen);
        Assert.Contains("label \"Forge\"", screen);
    }

    [Fact]
    public void PolishRollsAnAttributeLineOfAWornPieceAgainForItsMoney()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipMain/_gridViewTab/_uiGridBase/4");
        // The expected text has no closing quote, so the wait matches any preview line that starts
        // with "Damage +15".
        WaitFor("DlgEquipPolish/_previewLabel  label \"Damage +15");

        string[] lines = { "Damage +15", "Defence +10", "HP +60", "Dodge +8" };
        Do("click DlgEquipPolish/_polishBtn");
        WaitFor("Polished!");
        uint sword = role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][0].Addons[0];
        // The sword's first addon id minus 30941 indexes the lines array: addon 30941 expects
        // "Damage +15", and 30944 expects "Dodge +8".
        WaitFor("DlgEquipPolish/_propLabel  label \"" + lines[sword - 30941]);
        Do("click DlgEquipPolish/_equipGridView/_uiGrid/1");
        Do("click DlgEquipPolish/_polishBtn");
        // Two polishes took 600 in total, bringing the money from 50000 to 49400.
        RunUntil(delegate() { return role.Money == 49400; });

        // a line the piece does not have
        UEGCMD.UEGSC2SRefineEquip refine = new UEGCMD.UEGSC2SRefineEquip();
        refine.packType = (sbyte)IVTR_TYPE.IVTR_EQUIPMENT;
        refine.index = 0;
        // Index 3 names an attribute line the sword lacks, so the server refuses it and the money
        // stays the same.
        refine.refineIndex = 3;
        UEGlobal.GetSession().SendGameData(refine);
        WaitFor("That can't be done.");
        Assert.Equal(49400, role.Money);
    }

    [Fact]
    public void UpgradeRaisesAWornPieceForItsLevelsMaterialsAndMoney()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipMain/_gridViewTab/_uiGridBase/1");
        WaitFor("DlgEquipUpgrade/_ratioLabel  label \"100%\"");

        Do("click DlgEquipUpgrade/_upgradeBtn");
        WaitFor("DlgEquipUpgrade/_levelLabel  label \"1\"");
        // the material cell counts the ore left once the bag has changed
        WaitFor("DlgEquipUpgrade/_materialGridView/_uiGrid/0/TotalNumLabel  label \"3\"");
        Do("click DlgEquipUpgrade/_equipGridView/_uiGrid/1");
        Do("click DlgEquipUpgrade/_upgradeBtn");
        WaitFor("Upgraded!");
        RunUntil(delegate() { return role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][1].UpgradeLevel == 1; });
        Assert.Equal(1, role.CountItem(30011));
        Assert.Equal(48000, role.Money);

        // two ore for the sword's next level, one is left: refused by the client, and by the server
        Do("click DlgEquipUpgrade/_equipGridView/_uiGrid/0");
        // With one ore left the client sends nothing; the raw command after it checks the server's
        // own refusal.
        Do("click DlgEquipUpgrade/_upgradeBtn");
        UEGSC2SUpgradeEquip upgrade = new UEGSC2SUpgradeEquip();
        upgrade.inventory_type = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        upgrade.equip_index = 0;
        upgrade.equip_id = 30001;
        UEGlobal.GetSession().SendGameData(upgrade);
        RunFrames(20);
        Assert.Equal(1, role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][0].UpgradeLevel);
        Assert.Equal(1, role.CountItem(30011));
        Assert.Equal(48000, role.Money);
    }

    [Fact]
    public void InheritGivesAWornPieceTheReinforceOfTheSameKindOfPieceInTheBag()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipReinforce/_reinforceBtn");
        WaitFor("DlgEquipReinforce/_currentReinforceLv  label \"+1 / +5\"");
        // the bag's second sword is worn; the +1 one goes to its slot
        Do("click DlgMain/BagBtn");
        // Wearing the bag's second sword swaps it with the worn +1 sword, which lands in the bag's
        // equipment slot 3.
        Do("click DlgInventory/_girdView/_uiGridBase/3");
        Do("click DlgInventory/_useBtn");
        // Polls the client's copy of slot 3 until the swapped sword with reinforce 1 has arrived.
        RunUntil(delegate()
        {
            UEIvtrEquip inBag = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK).GetItem(3, false) as UEIvtrEquip;
            return inBag != null && inBag.EquipProp.reinforceLv == 1;
        });

        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipMain/_gridViewTab/_uiGridBase/3");
        WaitFor("DlgEquipInherit/_assistGridView/_uiGrid/3/_reinforce  label \"+1\"");
        Do("click DlgEquipInherit/_assistGridView/_uiGrid/3");
        Do("click DlgEquipInherit/_inheritBtn");
        WaitFor("Inherited!");
        WaitFor("DlgEquipInherit/_equipGridView/_uiGrid/0/_reinforce  label \"+1\"");
        // Inheriting uses up the material piece, so bag slot 3 is emptied.
        Assert.Null(role.Packs[(int)IVTR_TYPE.IVTR_EQUIP_PACK][3]);

        // the helmet can't take a sword's reinforce
        UEGSC2SMergeEquip merge = new UEGSC2SMergeEquip();
        // Asks for the worn helmet to take the reinforce of the worn sword; the server refuses and
        // the sword keeps +1.
        merge.equip_index = 1;
        merge.equip_id = 30002;
        merge.material_index = 0;
        merge.material_id = 30001;
        merge.slot = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        UEGlobal.GetSession().SendGameData(merge);
        WaitFor("That can't be done.");
        Assert.Equal(1, role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][0].ReinforceLevel);
    }

    [Fact]
    public void RecastRollsAllLinesAgainAndTheConfirmKeepsOrDropsThem()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        WearSwordAndHelmet();
        ServerIvtrItem sword = role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][0];
        ServerIvtrItem helmet = role.Packs[(int)IVTR_TYPE.IVTR_EQUIPMENT][1];
        uint helmetLine = helmet.Addons[0];
        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipMain/_gridViewTab/_uiGridBase/2");
        WaitFor("DlgEquipRecast/_costLabel  label \"1500\"");

        Do("click DlgEquipRecast/_recastBtn");
        WaitFor("[DlgEquipRecastConfirm]");
        // RecastAddons holds the rolled lines until they are confirmed; saving copies them into
        // Addons and cancelling drops them, and either way the field becomes null.
        uint swordLine = sword.RecastAddons[0];
        Do("click DlgEquipRecastConfirm/_saveBtn");
        RunUntil(delegate() { return sword.RecastAddons == null; });
        Assert.Equal(swordLine, sword.Addons[0]);

        Do("click DlgEquipRecast/_equipGridView/_uiGrid/1");
        Do("click DlgEquipRecast/_recastBtn");
        WaitFor("[DlgEquipRecastConfirm]");
        Do("click DlgEquipRecastConfirm/_cancelBtn");
        RunUntil(delegate() { return helmet.RecastAddons == null; });
        Assert.Equal(helmetLine, helmet.Addons[0]);
        // Two recasts at the 1500 shown cost 3000 money and two ore.
        Assert.Equal(47000, role.Money);
        Assert.Equal(3, role.CountItem(30011));

        // no recast waits: the confirm leaves the helmet as it is
        UEGSC2SConfirmCastingEquip confirm = new UEGSC2SConfirmCastingEquip();
        confirm.inventory_type = (byte)IVTR_TYPE.IVTR_EQUIPMENT;
        confirm.equip_index = 1;
        confirm.equip_id = 30002;
        confirm.isSave = true;
        UEGlobal.GetSession().SendGameData(confirm);
        RunFrames(10);
        Assert.Equal(helmetLine, helmet.Addons[0]);
    }

    [Fact]
    public void ComposeMakesAPieceOfTheLevelFromItsMaterialsAndMoney()
    {
        EnterWorld("tester", "Hero");
        ServerRole role = ServerRole("tester");
        OpenBag();
        Do("click DlgEquip/_equipMainBtn");
        Do("click DlgEquipMain/_gridViewTab/_uiGridBase/5");
        WaitFor("DlgEquipCompose/_nameLabel  label \"Bronze Sword\"");
        WaitFor("DlgEquipCompose/_levelGridView/_uiGrid/1/_level  label \"Level 5\"");

        Do("click DlgEquipCompose/_composeBtn");
        WaitFor("You got [Bronze Sword].");
        WaitFor("DlgEquipCompose/_materialGridView/_uiGrid/0/TotalNumLabel  label \"3\"");
        Do("click DlgEquipCompose/_equipGridView/_uiGrid/1");
        Do("click DlgEquipCompose/_composeBtn");
        WaitFor("You got [Bronze Helmet].");
        // One compose each: the sword count goes from 2 to 3 and the helmet count from 1 to 2.
        // They used four of the five ore and 1600 money.
        Assert.Equal(3, role.CountItem(30001));
        Assert.Equal(2, role.CountItem(30002));
        Assert.Equal(1, role.CountItem(30011));
        Assert.Equal(48400, role.Money);

        // one ore is left: the client holds the next level's sword back, the server refuses what is no piece
        Do("click DlgEquipCompose/_levelGridView/_uiGrid/1");
        WaitFor("DlgEquipCompose/_nameLabel  label \"Iron Sword\"");
        // The level 5 Iron Sword needs more ore than the one left, so its compose button is
        // disabled.
        WaitFor("DlgEquipCompose/_composeBtn  button (disabled)");
        UEGSC2SComposeEquip compose = new UEGSC2SComposeEquip();
        // The stones' template is not a piece, and the empty material list gives the server
        // nothing to consume.
        compose.equip_tid = 30041;
        compose.items = new uint[0];
        UEGlobal.GetSession().SendGameData(compose);
        WaitFor("The compose failed.");
        Assert.Equal(48400, role.Money);
    }

    // the bag, once its pieces have come
    void OpenBag()
    {
        Do("click DlgMain/BagBtn");
        // Waiting for the helmet in slot 1 shows that the bag's pieces have come, so the clicks
        // that follow find them.
        WaitFor("_uiGridBase/1/_nameLabel  label \"Bronze Helmet\"");
    }

    // from the bag, the new role wears its sword and helmet
    void WearSwordAndHelmet()
    {
        OpenBag();
        Do("click DlgInventory/_girdView/_uiGridBase/0");
        Do("click DlgInventory/_useBtn");
        // Each wear is awaited before the next selection, so that the helmet's cell index is read
        // from the updated bag.
        WaitFor("DlgEquip/EquipView/_uiGrid/0/_nameLabel  label \"Bronze Sword\"");
        Do("click DlgInventory/_girdView/_uiGridBase/1");
        Do("click DlgInventory/_useBtn");
        WaitFor("DlgEquip/EquipView/_uiGrid/1/_nameLabel  label \"Bronze Helmet\"");
    }
}
