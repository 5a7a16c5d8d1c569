using UnityEngine;

/// <summary>
/// The element power button of the HUD: its icon follows the host's profession and branch, its
/// glow shows while a buff that the buff-level table names is on the host, and its count shows
/// the level of that buff.
/// </summary>
public class DlgElementPowerShow : DlgChild
{
    public UISprite IconSprite;
    public GameObject BtnEffect;
    public UILabel LevelLabel;

    public void InitResData(int profession, int branch)
    {
        if (IconSprite != null)
        {
            UEUITools.SetSpriteName(IconSprite, "element_power_" + profession + "_" + branch, UEUITools.SpriteSetType.None);
        }
        UpdateShowData(0);
    }

    public void UpdateBtnEffectShow(bool show)
    {
        if (BtnEffect != null)
        {
            BtnEffect.SetActive(show);
        }
    }

    // level 0 takes the highest level of the host's shown buffs.
    public void UpdateShowData(int level)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEBuffLevelShowConfig config = UEGlobal.GetXmlConfigMan().GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow);
        if (level == 0 && host != null && host.LstBuffInfo != null && config != null)
        {
            for (int i = 0; i < host.LstBuffInfo.Count; i++)
            {
                BuffInfo info = host.LstBuffInfo[i];
                if (info != null && config.GetBuffBtnShowInfo(info.id) != null && info.level > level)
                {
                    level = info.level;
                }
            }
        }
        if (LevelLabel != null)
        {
            LevelLabel.text = level > 0 ? level.ToString() : string.Empty;
        }
    }
}
