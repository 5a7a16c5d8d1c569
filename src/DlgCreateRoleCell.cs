/*
 * Shows one selectable profession in a role-creation grid. SetProf stores a profession and gender,
 * then uses them to fill the up and down name sprites, the profession label and the head icon.
 * GetProfNameSprite and GetHeadIcon read the stored Prof and Gender, so they return empty strings
 * until SetProf has run.
 */
using UnityEngine;

public class DlgCreateRoleCell : DlgGridCell
{
    public UILabel _roleName;
    public UISprite _icon;
    public UISprite _nameUp;
    public UISprite _nameDown;
    public UILabel _profName;

    public int Prof { get; private set; }

    public int Gender { get; private set; }

    public void SetProf(int prof, int gender)
    {
        Prof = prof;
        Gender = gender;
        // A negative gender means none was given. Profession 4 then defaults to gender 1 and any
        // other profession to 0, and the icon lookup below uses that value.
        if (gender < 0)
        {
            Gender = prof == 4 ? 1 : 0;
        }

        if (_nameUp != null)
        {
            UEUITools.SetSpriteName(_nameUp, GetProfNameSprite(true), UEUITools.SpriteSetType.None);  
        }
        if (_nameDown != null)
        {
            UEUITools.SetSpriteName(_nameDown, GetProfNameSprite(false), UEUITools.SpriteSetType.None);  
        }
        if (_profName != null)
        {
            _profName.text = UEPlayerUtil.GetProfessionName(Prof);
        }

        // Unlike the other widgets, _icon is used without a null check, so it must be assigned in
        // the prefab.
        UEUITools.SetSpriteName(_icon, UEPlayerUtil.GetHeadIcon(Prof, Gender), UEUITools.SpriteSetType.None);
    }

    /// <summary>
    /// Professions 1 to 5 each map to a fixed pair of sprite names, and isUp picks one of the pair.
    /// Any other value, including the default 0, gives an empty string.
    /// </summary>
    public string GetProfNameSprite(bool isUp = true)
    {
        switch (Prof)
        {
            case 1:
                return isUp ? "create_ZS_btn_up" : "create_ZS_btn_down";
            case 2:
                return isUp ? "create_SM_btn_up" : "create_SM_btn_down";
            case 3:
                return isUp ? "create_FS_btn_up" : "create_FS_btn_down";
            case 4:
                return isUp ? "create_WN_btn_up" : "create_WN_btn_down";
            case 5:
                return isUp ? "create_YX_btn_up" : "create_YX_btn_down";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Looks up the creation entry for the stored Prof and Gender in the LoginRole config and
    /// returns its icon. It returns an empty string when the config or the entry is missing.
    /// SetProf does not use this; it calls UEPlayerUtil.GetHeadIcon instead.
    /// </summary>
    public string GetHeadIcon()
    {
        UELoginRoleConf roleConf = UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole);
        if (roleConf != null)
        {
            UELoginRoleConf.CreateRoleInfo roleInfo = roleConf.GetCreateRoleInfo(Prof, Gender);
            if (roleInfo != null)
            {
                return roleInfo.icon;
            }
        }
        return string.Empty;
    }
}
