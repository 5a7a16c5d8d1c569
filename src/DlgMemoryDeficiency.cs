using UnityEngine;

/// <summary>
/// Not enough memory to go on: the device's memory and the way out of the game.
/// </summary>
public class DlgMemoryDeficiency : DlgPanel
{
    public UILabel MemoryLabel;
    public DlgButton QuitBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (QuitBtn != null)
        {
            QuitBtn.SetOnClickCallback(OnQuitClick);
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

    void OnQuitClick()
    {
        Application.Quit();
    }
}
