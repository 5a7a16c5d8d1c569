/*
 * Lets the host pick a compose level, then an equipment of that level, and shows what composing it
 * needs. OnShow loads the levels from the forge manager and selects the first. Selecting a level
 * reloads mEquips, clears the pick and re-inits the equipment grid. Every pick runs Refresh, which
 * asks CheckComposeCondition for the material list and three enough-flags. mMaterials is shared
 * between Refresh, the material cells and the compose click; the click rechecks before sending the
 * chosen item ids.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Equipment compose: the equipment of the host's profession at each compose level it reached;
/// picking one shows its materials (alternatives when the main ones are short) and money, and
/// composes it.
/// </summary>
public class DlgEquipCompose : DlgPanel
{
    public DlgSimpleGridView _levelGridView;
    public DlgSimpleGridView _equipGridView;
    public DlgSimpleGridView _materialGridView;
    public UILabel _nameLabel;
    public UILabel _costLabel;
    public DlgButton _composeBtn;

    /// <summary>
    /// Compose levels from GetComposeMatchTypes; level cell i shows mLevels[i].
    /// </summary>
    private List<UEEqiupForgeMan.EQUIP_LEVEL_ID> mLevels = new List<UEEqiupForgeMan.EQUIP_LEVEL_ID>();
    private List<EQUIPMENT_ESSENCE> mEquips = new List<EQUIPMENT_ESSENCE>();
    private List<UEEqiupForgeMan.COMPOSE_MATERIAL> mMaterials = new List<UEEqiupForgeMan.COMPOSE_MATERIAL>();
    private EQUIPMENT_ESSENCE mSelected = null;

    public override void OnInit()
    {
        base.OnInit();
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        _materialGridView.Init(OnCreateMaterialCell);
        _composeBtn.SetOnClickCallback(OnComposeClick);
    }

    public override void OnShow()
    {
        base.OnShow();
        mLevels = UEEqiupForgeMan.GetInstance().GetComposeMatchTypes();
        _levelGridView.Init(OnCreateLevelCell, OnSelectLevelCell);
        // Selects cell 0 when there is any level, and passes -1 when the list is empty.
        _levelGridView.UpdateView(mLevels.Count > 0 ? 0 : -1);
    }

    private void OnCreateLevelCell(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (label != null)
        {
            label.text = index < mLevels.Count ? string.Format(UEGlobal.GetString("EQUIP_COMPOSE_LEVEL"), mLevels[index].level) : string.Empty;
        }
    }

    private void OnSelectLevelCell(DlgGridCell cell, int index)
    {
        // A null list from the manager, or an index past the levels, becomes an empty list so that
        // the Count checks in the cell callbacks still work.
        mEquips = index < mLevels.Count ? UEEqiupForgeMan.GetInstance().GetProfessionEquip(mLevels[index]) : null;
        if (mEquips == null)
        {
            mEquips = new List<EQUIPMENT_ESSENCE>();
        }
        // The old pick belongs to the previous level, so it is dropped before the grid picks
        // again.
        mSelected = null;
        // a simple grid fills its cells when it is inited
        _equipGridView.Init(OnCreateEquipCell, OnSelectEquipCell);
        _equipGridView.UpdateView(mEquips.Count > 0 ? 0 : -1);
        Refresh();
    }

    private void OnCreateEquipCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item == null)
        {
            return;
        }
        if (index < mEquips.Count)
            item.SetItem(mEquips[index].id);
        else
            item.SetItem(index, DlgInventoryItem.State.Empty);
    }

    private void OnSelectEquipCell(DlgGridCell cell, int index)
    {
        mSelected = index < mEquips.Count ? mEquips[index] : null;
        Refresh();
    }

    private void OnCreateMaterialCell(DlgGridCell cell, int index)
    {
        DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
        if (item == null)
        {
            return;
        }
        if (index < mMaterials.Count)
            item.SetItem(UEDataUtil.GetIvrtInfo((uint)mMaterials[index].itemId), mMaterials[index].needNum);
        else
            item.SetItem(index, DlgInventoryItem.State.Empty);
    }

    public void Refresh()
    {
        bool mainEnough = false, altEnough = false, moneyEnough = false;
        // Cleared first so that an empty pick shows no materials. CheckComposeCondition then
        // refills it through the ref argument.
        mMaterials.Clear();
        if (mSelected != null)
        {
            UEEqiupForgeMan.GetInstance().CheckComposeCondition(mSelected, true, false, ref mMaterials, ref mainEnough, ref altEnough, ref moneyEnough);
        }
        if (_nameLabel != null)
            _nameLabel.text = mSelected != null ? UEDataUtil.GetItemName(mSelected.id) : string.Empty;
        if (_costLabel != null)
            _costLabel.text = mSelected != null ? mSelected.money_compose.ToString() : string.Empty;
        // Compose is allowed when either the main or the alternative materials suffice and the
        // money suffices too.
        _composeBtn.SetEnable(mSelected != null && (mainEnough || altEnough) && moneyEnough, true);
        // Re-inits the material grid so its cells redraw from the new mMaterials.
        _materialGridView.Init(OnCreateMaterialCell);
    }

    private void OnComposeClick()
    {
        UESession session = UEGlobal.GetSession();
        if (mSelected == null || session == null)
        {
            return;
        }
        bool mainEnough = false, altEnough = false, moneyEnough = false;
        // Checks again at click time, with the third argument true, because the bag may have
        // changed since Refresh. The result overwrites mMaterials.
        UEEqiupForgeMan.GetInstance().CheckComposeCondition(mSelected, true, true, ref mMaterials, ref mainEnough, ref altEnough, ref moneyEnough);
        if (!(mainEnough || altEnough) || !moneyEnough)
        {
            return;
        }
        // The materials spent: the main ones, or the alternatives where the main are short
        List<uint> items = new List<uint>();
        for (int i = 0; i < mMaterials.Count; i++)
        {
            UEEqiupForgeMan.COMPOSE_MATERIAL mat = mMaterials[i];
            // With enough main materials, only the non-alternative entries are sent. Otherwise
            // every alternative is sent, plus any main entry the host holds enough of. Example:
            // main A is short, alternative B is present, and main C is held 3 of 2 needed; B and C
            // go, A does not.
            bool use = mainEnough ? !mat.isAlternative : (mat.isAlternative || mat.haveNum >= mat.needNum);
            if (use)
            {
                items.Add((uint)mat.itemId);
            }
        }
        UEGSC2SComposeEquip cmd = new UEGSC2SComposeEquip();
        cmd.equip_tid = mSelected.id;
        // The count sent always matches the length of the items array that follows.
        cmd.item_count = (byte)items.Count;
        cmd.items = items.ToArray();
        session.SendGameData(cmd);
    }
}
