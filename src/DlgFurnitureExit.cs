using UnityEngine;

/// <summary>
/// Shown while the host uses a furniture piece: a button to get up, and the stamina gain
/// animation when the piece gives stamina.
/// </summary>
public class DlgFurnitureExit : DlgPanel
{
    public DlgButton _exitBtn;
    public UIPlayTween _addVitalTween;

    public override void OnInit()
    {
        base.OnInit();
        _exitBtn.SetOnClickCallback(OnExitClick);
    }

    private void OnExitClick()
    {
        UESession session = UEGlobal.GetSession();
        if (session != null)
        {
            session.SendGameData(new UEGSC2SHomeInteractionEnd());
        }
        Close();
    }

    public void PlayAddVitalAction()
    {
        if (_addVitalTween != null)
        {
            _addVitalTween.resetOnPlay = true;
            _addVitalTween.Play(true);
        }
    }
}
