/// <summary>
/// The host's worn equipment, beside the bag, with a button to the equipment screens.
/// </summary>
public class DlgEquip : DlgEquipmentPanel
{
    public DlgButton _equipMainBtn;

    public override void OnInit()
    {
        base.OnInit();
        if (_equipMainBtn != null)
        {
            _equipMainBtn.SetOnClickCallback(OnEquipMainClick);
        }
    }

    private void OnEquipMainClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
        Close();
    }
}
