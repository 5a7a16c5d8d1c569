using UnityEngine;

/// <summary>
/// Observing another player: their name, level and profession (UEObserveMan), with their
/// properties against the host's (DlgObservePlayerProp, opened with this window).
/// </summary>
public class DlgObserveMain : DlgPanel
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UISprite ProfSprite;

    public override void OnShow()
    {
        base.OnShow();
        UEObserveMan man = UEObserveMan.Get();
        if (NameLabel != null)
        {
            NameLabel.text = man.Name;
        }
        if (man.DemoInfo != null)
        {
            if (LevelLabel != null)
            {
                LevelLabel.text = man.DemoInfo.level.ToString();
            }
            if (ProfSprite != null)
            {
                UEUITools.SetSpriteName(ProfSprite, UEPlayerUtil.GetProfIcon(man.DemoInfo.prof), UEUITools.SpriteSetType.None);
            }
        }
        UEGlobal.GetUIMan().OpenDialog<DlgObservePlayerProp>(false);
    }
}
