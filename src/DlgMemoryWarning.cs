using UnityEngine;

/// <summary>
/// Low memory warning: the device's memory, and lowering the graphics to the lowest level to save
/// memory, or going on as it is.
/// </summary>
public class DlgMemoryWarning : DlgPanel
{
    public UILabel MemoryLabel;
    public DlgButton LowerBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (LowerBtn != null)
        {
            LowerBtn.SetOnClickCallback(OnLowerClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (MemoryLabel != null)
        {
            MemoryLabel.text = SystemInfo.systemMemorySize + "MB";
        }
    }

    void OnLowerClick()
    {
        if (UEGlobal.GetConfig() != null)
        {
            UEGlobal.GetConfig().SetGeneralSettingLvl(0);
        }
        Close();
    }
}
