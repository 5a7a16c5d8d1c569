/*
 * Screenshot sharing panel; the share button is shown only when SDKMan reports that sharing is
 * available. Sharing captures the main camera, looks up the saved file, passes its path to
 * SDKMan.Share with empty strings for the other two arguments, and logs an error when no path is
 * found.
 */
using UnityEngine;
using BelraVex;

public class DlgSharePictures : DlgPanel
{
    public DlgButton QuitBtn;
    public DlgButton ShareBtn;

    public override void OnInit()
    {
        base.OnInit();
        if (QuitBtn != null)
        {
            QuitBtn.SetOnClickCallback(OnQuitClicked);
        }
        if (ShareBtn != null)
        {
            if (SDKMan.GetInstance().CanShare())
            {
                ShareBtn.gameObject.SetActive(true);
                ShareBtn.SetOnClickCallback(OnShareClicked);
            }
            else
            {
                ShareBtn.gameObject.SetActive(false);
            }
        }
    }

    private void OnQuitClicked()
    {
        Close();
    }

    private void OnShareClicked()
    {        
        // Captures first, then looks up the path with the same screenshot type, so the lookup
        // finds this capture.
        UEUITools.CaptureScreenByWay(UEConfig.ScreenShotType.SST_MAINCAMERA);
        string path;
        if (UEUITools.GetScreenShotPathByWay(UEConfig.ScreenShotType.SST_MAINCAMERA, out path))
        {
            SDKMan.GetInstance().Share(string.Empty, string.Empty, path);
        }
        else
        {
            UELogMan.LogError("Cannot Find the Screen Shot File path of " + UEConfig.ScreenShotType.SST_MAINCAMERA);
        }
    }
}
