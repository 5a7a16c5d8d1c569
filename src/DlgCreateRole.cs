/*
 * Lets the player choose a profession and a gender and previews the matching demo model. The
 * preview uses the skin, weapon and camera from the login config. Grid cells 0 to 4 map to
 * professions 1 to 5. mProf and mGender hold the choice, and SetProf is the one place that changes
 * them and pushes the preview through UELogin.OnSelectDemoPlayer. The create request is sent only
 * after the name is present, passes the bad-word check, and the profession is open.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// Create role: pick a profession and a gender, type a name; the name must pass the bad-name
/// check before the create request is sent.
/// </summary>
public class DlgCreateRole : DlgPanel
{
    public const int PROF_COUNT = 5;    // professions 1 to 5

    public DlgGridView _profGrid;
    public DlgButton _maleBtn;
    public DlgButton _femaleBtn;
    public UIInput _nameInput;
    public DlgButton _createBtn;
    public UILabel _profDesc;

    private int mProf = 1;
    /// <summary>
    /// A value of -1 means no gender has been chosen; SetProf turns it into the profession's
    /// default.
    /// </summary>
    private int mGender = -1;

    public override void OnInit()
    {
        base.OnInit();
        if (_createBtn != null)
        {
            _createBtn.SetOnClickCallback(OnCreateBtnClick);
        }
        if (_maleBtn != null)
        {
            _maleBtn.SetOnClickCallback(OnMaleBtnClick);
        }
        if (_femaleBtn != null)
        {
            _femaleBtn.SetOnClickCallback(OnFemaleBtnClick);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        if (_nameInput != null)
        {
            // The name is cleared on every showing, while the profession is kept from the last
            // time.
            _nameInput.value = string.Empty;
        }
        if (_profGrid != null)
        {
            _profGrid.Init(PROF_COUNT, OnCreateProfItem, OnSelectProfItem);
            // Cells count from 0, so profession mProf is at grid index mProf - 1.
            _profGrid.UpdateView(mProf - 1);
        }
        else
        {
            // Without a grid, the preview is set up directly from the stored choice.
            SetProf(mProf, mGender);
        }
    }

    public void OnCreateProfItem(DlgGridCell item, int index)
    {
        DlgCreateRoleCell cell = item as DlgCreateRoleCell;
        if (cell != null)
        {
            // Cells are set with gender -1, the profession's default.
            cell.SetProf(index + 1, -1);
        }
    }

    public void OnSelectProfItem(DlgGridCell item, int index)
    {
        // Choosing a profession resets the gender to that profession's default.
        SetProf(index + 1, -1);
    }

    void OnMaleBtnClick()
    {
        SetProf(mProf, 0);
    }

    void OnFemaleBtnClick()
    {
        SetProf(mProf, 1);
    }

    // a negative gender takes the profession's default
    private void SetProf(int prof, int gender)
    {
        mProf = prof;
        // Profession 4 defaults to 1, the value the female button sets; every other profession
        // defaults to 0. For example, profession 4 with gender -1 gives 1.
        mGender = gender < 0 ? (prof == 4 ? 1 : 0) : gender;
        if (_profDesc != null)
        {
            _profDesc.text = UEPlayerUtil.GetProfessionName(mProf);
        }

        DemoPlayerInfo info = new DemoPlayerInfo();
        // Each profession has two consecutive ids, 0 then 1 by gender. For example, profession 3
        // with gender 1 gives CREATE_WARRIOR_MALE + 5.
        info.pid = DemoPlayerID.CREATE_WARRIOR_MALE + (mProf - 1) * 2 + mGender;
        info.profession = mProf;
        info.gender = mGender;
        info.createrole = true;
        UELoginRoleConf conf = UELogin.Get().LoginConf;
        // Without a config or an entry, no skin, weapon or camera is set, but the demo player is
        // still selected below.
        UELoginRoleConf.CreateRoleInfo roleInfo = conf != null ? conf.GetCreateRoleInfo(mProf, mGender) : null;
        if (roleInfo != null)
        {
            info.skinId = roleInfo.skin;
            info.weaponId = roleInfo.weapon;
            // the camera turns to the profession's place in the scene
            UELoginCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsLogin() : null;
            if (camCtrl != null)
            {
                UELoginCamCtrl.WatchParam watch = new UELoginCamCtrl.WatchParam();
                watch.CamPos = roleInfo.camPos;
                watch.CamDir = roleInfo.camDir;
                camCtrl.StartWatch(watch);
            }
        }
        // The profession is passed as a 0-based index.
        UELogin.Get().OnSelectDemoPlayer(mProf - 1, info);
    }

    // a profession that the login config marks as not open cannot be created
    private bool IsProfOpen()
    {
        UELoginRoleConf conf = UELogin.Get().LoginConf;
        UELoginRoleConf.CreateRoleInfo roleInfo = conf != null ? conf.GetCreateRoleInfo(mProf, mGender) : null;
        // A profession with no config entry counts as open.
        return roleInfo == null || roleInfo.open == UELoginRoleConf.ROLE_OPEN.OPEN;
    }

    void OnCreateBtnClick()
    {
        string name = _nameInput != null ? _nameInput.value : string.Empty;
        if (string.IsNullOrEmpty(name))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("ROLE_NAME_EMPTY"), string.Empty);
            return;
        }
        // When CheckNameBadWords returns false, the name is rejected and nothing is sent.
        if (!UEGlobal.CheckNameBadWords(name))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("INVALID_NAME"), string.Empty);
            return;
        }
        if (!IsProfOpen())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("PROF_NOT_OPEN"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UELogMan.LogMsg("CreateRole: prof " + mProf + " gender " + mGender, LoggerFile.LF_DEFAULT);
        UEC2SDlv.CreateRole(name, mProf, mGender);
    }

    // back to role select, or to the login screen when the account has no role
    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();
        // The count of the account's roles decides which screen the back button returns to.
        if (UELogin.Get().GetRoleInfos().Count > 0)
        {
            UELogin.Get().SetLoginState(UELogin.LOGIN_STATE.SELECT_ROLE);
        }
        else
        {
            UEGlobal.BackToLogin();
        }
    }
}
