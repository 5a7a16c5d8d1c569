/*
 * Previews a weapon or horcrux model in a 3D viewport dialog, together with its enhancement effect
 * for a given level. RefreshUIByWeapon and RefreshUIByHorcrux work out one or two model paths and
 * pass them to SetWeaponModelPath, which requests the assets. The load callbacks instantiate the
 * models and parent them under a root chosen by profession. ShowEffect looks up the enhancement
 * setting for the level, requests its two textures and raises _waitForLoadEffect. Tick applies the
 * effect once the textures and the needed models are all present, and Close releases every asset
 * callback still registered.
 */
using System;
using UnityEngine;
using BelraVex;
using static UEWeaponEnhanceConf;

public class DlgWeaponPreivew : Dlg3DViewPort
{
    /// <summary>
    /// Drag surface; SetRotateOnDrag attaches a SpinWithMouse to it, aimed at the model root that
    /// matches the profession.
    /// </summary>
    public GameObject _rotateCollider;
    /// <summary>
    /// Parent roots for the instantiated models. Single-weapon professions use _modelRoot_single
    /// and PT_SIYU uses _modelRoot_Dancer. Double-weapon professions put the main model under
    /// _modelRoot_right and the second under _modelRoot_left, and their spin target is
    /// _modelDoubleRoot.
    /// </summary>
    public Transform _modelRoot_single;
    public Transform _modelRoot_Dancer;
    public Transform _modelDoubleRoot;
    public Transform _modelRoot_left;
    public Transform _modelRoot_right;

    /// <summary>
    /// _weapon1 holds the model loaded from _weaponResPathR and _weapon2 the one loaded from
    /// _weaponResPathL; each stays null until its load callback produces a GameObject.
    /// </summary>
    private GameObject _weapon1 = null;
    private GameObject _weapon2 = null;

    /// <summary>
    /// Setting one of these ids clears the other, so switching back to the previously shown weapon
    /// or horcrux is treated as a change and reloads.
    /// </summary>
    private uint _weaponTid = 0;
    private uint mHorcruxId = 0;
    /// <summary>
    /// Level last passed to ShowEffect; it starts at 0, so ShowEffect(0) does nothing until some
    /// other level has been shown.
    /// </summary>
    private int _effectLV = 0;

    /// <summary>
    /// Effect instances filled in by HandelWeaponEnhanceData through its ref parameters; ShowEffect
    /// destroys both before building a new level.
    /// </summary>
    UEEffect _weaponEnhanceEffect1 = null;
    UEEffect _weaponEnhanceEffect2 = null;

    /// <summary>
    /// Each texture stays null from the moment a new name is requested until its callback delivers
    /// a non-null asset, which is what IsWeaponEnhanceTexResReady checks.
    /// </summary>
    Texture _weaponEffectTex = null;
    Texture _weaponDistortTex = null;

    /// <summary>
    /// Resource names currently requested, kept so the same callback can be released when the name
    /// changes or the dialog closes.
    /// </summary>
    string _weaponEffectTexResName = string.Empty;
    string _weaponDistortTexResName = string.Empty;

    string _weaponResPathL = string.Empty;
    string _weaponResPathR = string.Empty;

    /// <summary>
    /// Assigned only in ShowEffect, and _waitForLoadEffect is set true only right after it is
    /// non-null; Tick and IsWeaponEnhanceTexResReady rely on that.
    /// </summary>
    WeaponEnhanceSetting _settingData = null;

    bool _waitForLoadEffect = false;
    /// <summary>
    /// Read from the host player in OnInit and overridable through SetProfession and SetGender;
    /// gender 0 selects the male model data and any other value selects the female.
    /// </summary>
    int profession = 0;
    int gender = 0;

    public DlgWeaponPreivew()
    {
    }

    public override void OnInit()
    {
        base.OnInit();

        // SetRotateOnDrag runs only when a host player exists and uses the profession read here,
        // so a later SetProfession does not re-aim the spin target.
        UEHostPlayer main_player = UEGlobal.GetHostPlayer();
        if (main_player != null)
        {
            profession = main_player.Profession;
            gender = main_player.Gender;
            SetRotateOnDrag();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        InitViewPort();
        // The mask is 513 (bits 0 and 9), so the viewport camera draws only those two layers while
        // the dialog is enabled.
        DlgRoot.Instance.Camera3DViewport.cullingMask = (1 << 9 | 1 << 0);//hide other layers
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        DlgRoot.Instance.Reset3DViewCam();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    protected override void Tick()
    {
        base.Tick();
        // Polls every frame while an effect is pending and clears the flag once the effect has
        // been applied, so it is applied one time per ShowEffect change.
        if (_waitForLoadEffect)
        {
            bool effectRes = IsWeaponEnhanceTexResReady();
            if (effectRes)
            {
                // A single-weapon profession needs only _weapon1, while a double-weapon profession
                // waits until both models exist.
                if (!UEPlayerUtil.DoHaveDoubleWeapon(profession))
                {
                    if (_weapon1 != null)
                    {
                        if (_settingData != null)
                        {
                            UEPlayerUtil.HandelWeaponEnhanceData(_weapon1, profession, _weaponEffectTex, _weaponDistortTex, _settingData, _effectLV, ref _weaponEnhanceEffect1, ref _weaponEnhanceEffect2);
                            _waitForLoadEffect = false;
                        }
                    }
                }

                else
                {
                    if ((_weapon1 != null) && (_weapon2 != null))
                    {
                        if (_settingData != null)
                        {
                            UEPlayerUtil.HandelWeaponEnhanceData(_weapon1, profession, _weaponEffectTex, _weaponDistortTex, _settingData, _effectLV, ref _weaponEnhanceEffect1, ref _weaponEnhanceEffect2);
                            // The second model gets the same setting, with the two effect
                            // references passed in the opposite order.
                            UEPlayerUtil.HandelWeaponEnhanceData(_weapon2, profession, _weaponEffectTex, _weaponDistortTex, _settingData, _effectLV, ref _weaponEnhanceEffect2, ref _weaponEnhanceEffect1);
                            _waitForLoadEffect = false;
                        }
                    }
                }
            }
        }
    }

    public void SetProfession(int prof)
    {
        profession = prof;
    }

    public void SetGender(int gender)
    {
        this.gender = gender;
    }

    /// <summary>
    /// When the weapon changes, the effect is first reset to level 0 so the following
    /// ShowEffect(lv) is not skipped by its same-level check. Example: weapon A at level 5 switched
    /// to weapon B at level 5 runs ShowEffect(0) then ShowEffect(5). This raises _waitForLoadEffect
    /// again and lets Tick apply the effect to B's new model. With the same tid, only
    /// ShowEffect(lv) runs.
    /// </summary>
    public void RefreshUIByWeapon(uint weaponTid, int lv)
    {
        if (_weaponTid != weaponTid)
        {
            ShowEffect(0);
            mHorcruxId = 0;
            ShowWeapon(weaponTid);
        }

        ShowEffect(lv);
    }

    public void RefreshUIByHorcrux(uint horcruxId, int lv)
    {
        // Uses the same reset pattern as RefreshUIByWeapon, but the paths come from the horcrux
        // manager. If that manager is missing, both paths stay empty and both model slots are
        // cleared.
        if (mHorcruxId != horcruxId)
        {
            ShowEffect(0);
            mHorcruxId = horcruxId;
            _weaponTid = 0;

            string modelPath_male = string.Empty;
            string modelPath_female = string.Empty;
            UEHostHorcrux horcruxMan = UEGlobal.GetHostHorcruxMan();
            if (horcruxMan != null)
            {
                horcruxMan.GetHostModelPath(mHorcruxId, ref modelPath_male, ref modelPath_female);
            }

            // The male path becomes the left model and the female path the right one;
            // single-weapon professions drop the left path, so only the right slot loads.
            bool doubleWeapon = UEPlayerUtil.DoHaveDoubleWeapon(profession);
            if (!doubleWeapon)
            {
                modelPath_male = string.Empty;
            }

            SetWeaponModelPath(modelPath_male, modelPath_female);
        }

        ShowEffect(lv);
    }

    void ShowWeapon(uint weaponTid)
    {
        // A repeated id returns early without reloading. If no essence is found, the id is still
        // recorded and the previous models stay in place.
        if (_weaponTid == weaponTid)
        {
            return;
        }

        _weaponTid = weaponTid;
        EQUIPMENT_ESSENCE equipEss = UEDataUtil.GetEquipEssence(_weaponTid);
        if (equipEss != null)
        {
            // The main (right) model path is chosen by gender. Double-weapon professions also
            // resolve a left model; otherwise pathL stays empty and SetWeaponModelPath clears the
            // left slot.
            uint pathID = gender == 0 ? equipEss.file_model_male : equipEss.file_model_female;
            string path = UEGlobal.GetDataMan().GetPathByID(pathID);

            string pathL = string.Empty;
            if (UEPlayerUtil.DoHaveDoubleWeapon(profession))
            {
                uint pathL_ID = gender == 0 ? equipEss.file_model_male_l : equipEss.file_model_female_l;
                pathL = UEGlobal.GetDataMan().GetPathByID(pathL_ID);
            }

            SetWeaponModelPath(pathL, path);
        }
    }

    /// <summary>
    /// Handles each side on its own, and only when its path differs from the stored one. The steps
    /// are: destroy the old instance, release the callback on the old path, store the new path,
    /// then request it. The path is stored even when it is empty or CanLoadUIModel refuses, so a
    /// repeat call with the same path requests nothing.
    /// </summary>
    void SetWeaponModelPath(string modelPathL, string modelPathR)
    {
        if (modelPathR != _weaponResPathR)
        {
            if (_weapon1 != null)
            {
                UEMonoTools.Destroy(_weapon1);
                _weapon1 = null;
            }

            if (!string.IsNullOrEmpty(_weaponResPathR))
            {
                BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponResPathR, GetWeaponObjCallBackR);
            }

            _weaponResPathR = modelPathR;
            if (!string.IsNullOrEmpty(_weaponResPathR) && UEGlobal.CanLoadUIModel(UEConfig.UIModelID.WEPON_FLASH))
            {
                BelraVexRoot.ResMgr.GetAsset(_weaponResPathR, GetWeaponObjCallBackR);
            }
        }

        if (modelPathL != _weaponResPathL)
        {
            if (_weapon2 != null)
            {
                UEMonoTools.Destroy(_weapon2);
                _weapon2 = null;
            }

            if (!string.IsNullOrEmpty(_weaponResPathL))
            {
                BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponResPathL, GetWeaponObjCallBackL);
            }

            _weaponResPathL = modelPathL;
            if (!string.IsNullOrEmpty(_weaponResPathL) && UEGlobal.CanLoadUIModel(UEConfig.UIModelID.WEPON_FLASH))
            {
                BelraVexRoot.ResMgr.GetAsset(_weaponResPathL, GetWeaponObjCallBackL);
            }
        }
    }

    /// <summary>
    /// The left model always goes under _modelRoot_left, whatever the profession. A null or
    /// non-GameObject result leaves _weapon2 null, so a double-weapon effect keeps waiting in Tick.
    /// </summary>
    void GetWeaponObjCallBackL(string resName, System.Object res)
    {
        _weapon2 = UEMonoTools.Instantiate(res as UnityEngine.Object) as GameObject;
        if (_weapon2 != null)
        {
            if (_modelRoot_left != null)
            {
                SetWeaponObj(_weapon2, _modelRoot_left.transform);
            }
        }
    }

    /// <summary>
    /// Picks the parent by profession: double weapon goes to _modelRoot_right, PT_SIYU to
    /// _modelRoot_Dancer, and all others to _modelRoot_single. If the chosen root is null, the
    /// instance stays unparented.
    /// </summary>
    void GetWeaponObjCallBackR(string resName, System.Object res)
    {
        _weapon1 = UEMonoTools.Instantiate(res as UnityEngine.Object) as GameObject;
        if (_weapon1 != null)
        {
            if (UEPlayerUtil.DoHaveDoubleWeapon(profession))
            {
                if (_modelRoot_right != null)
                {
                    SetWeaponObj(_weapon1, _modelRoot_right.transform);
                }
            }

            else if (profession == (int)UEPlayerDef.PROFESSION_TYPE.PT_SIYU)
            {
                if (_modelRoot_Dancer != null)
                {
                    SetWeaponObj(_weapon1, _modelRoot_Dancer.transform);
                }
            }

            else
            {
                if (_modelRoot_single != null)
                {
                    SetWeaponObj(_weapon1, _modelRoot_single.transform);
                }
            }
        }
    }

    /// <summary>
    /// Zeroes the local transform so the model sits at the root's origin with the root's rotation
    /// and scale; the root's placement decides the final pose.
    /// </summary>
    void SetWeaponObj(GameObject weapon, Transform root)
    {
        weapon.transform.parent = root;
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
        weapon.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// A change of level destroys both effect instances and looks up the setting for the new level.
    /// For each texture whose resource name changed, it releases the old callback, clears the
    /// cached texture and requests the new one; unchanged names keep their loaded texture. With a
    /// null setting nothing is left pending, so no effect is rebuilt.
    /// </summary>
    void ShowEffect(int lv)
    {
        if (_effectLV == lv)
        {
            return;
        }

        _effectLV = lv;
        if (_weaponEnhanceEffect1 != null)
        {
            _weaponEnhanceEffect1.Destroy();
            _weaponEnhanceEffect1 = null;
        }

        if (_weaponEnhanceEffect2 != null)
        {
            _weaponEnhanceEffect2.Destroy();
            _weaponEnhanceEffect2 = null;
        }

        _settingData = UEGlobal.GetWeaponEnhanceSetting(profession, _effectLV);
        if (_settingData != null)
        {
            // Resource names are a fixed prefix followed by the setting's texture name.
            string weaponEffectTexResName = "Texture&TexForWeapon&" + _settingData.effectTex;
            string weaponDistortTexResName = "Texture&TexForWeapon&" + _settingData.distortTex;

            if (!_weaponEffectTexResName.Equals(weaponEffectTexResName))
            {
                if (!string.IsNullOrEmpty(_weaponEffectTexResName))
                {
                    BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponEffectTexResName, GetWeaponEffectTexCallBack);
                    _weaponEffectTexResName = string.Empty;
                }

                // Clearing the texture before the request makes IsWeaponEnhanceTexResReady report
                // not ready until the new texture arrives.
                _weaponEffectTex = null;
                _weaponEffectTexResName = weaponEffectTexResName;
                BelraVexRoot.ResMgr.GetAsset(_weaponEffectTexResName, GetWeaponEffectTexCallBack);
            }

            if (!_weaponDistortTexResName.Equals(weaponDistortTexResName))
            {
                if (!string.IsNullOrEmpty(_weaponDistortTexResName))
                {
                    BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponDistortTexResName, GetWeaponDistortTexCallBack);
                    _weaponDistortTexResName = string.Empty;
                }

                _weaponDistortTex = null;
                _weaponDistortTexResName = weaponDistortTexResName;
                BelraVexRoot.ResMgr.GetAsset(_weaponDistortTexResName, GetWeaponDistortTexCallBack);
            }

            // Set even when neither texture name changed, so Tick reapplies the effect using the
            // cached textures.
            _waitForLoadEffect = true;
        }

        else
        {
            _waitForLoadEffect = false;
        }
    }

    public void SetRotateOnDrag()
    {
        // Removes MeshCollider components under this dialog. A missing BoxCollider on
        // _rotateCollider is only logged, and the spin is still attached.
        UEMonoTools.RemoveComponentsInChildren<MeshCollider>(gameObject, false, true);

        if (_rotateCollider != null && _rotateCollider.GetComponent<BoxCollider>() == null)
        {
            UELogMan.LogError("_rotateCollider.GetComponent<BoxCollider>() == null", LoggerFile.LF_DEFAULT);
        }

        if (_rotateCollider != null)
        {
            // The spin target follows the same profession rule as the model parenting, except that
            // double-weapon professions turn _modelDoubleRoot.
            var sp = _rotateCollider.GetOrAddComponent<SpinWithMouse>();
            if (UEPlayerUtil.DoHaveDoubleWeapon(profession))
            {
                sp.target = _modelDoubleRoot.transform;
            }

            else if (profession == (int)UEPlayerDef.PROFESSION_TYPE.PT_SIYU)
            {
                sp.target = _modelRoot_Dancer.transform;
            }

            else
            {
                sp.target = _modelRoot_single.transform;
            }
        }
    }

    /// <summary>
    /// A null result is ignored, so the texture stays null and Tick keeps waiting.
    /// </summary>
    void GetWeaponEffectTexCallBack(string resName, System.Object res)
    {
        if (res != null)
        {
            _weaponEffectTex = res as Texture;
        }
    }

    void GetWeaponDistortTexCallBack(string resName, System.Object res)
    {
        if (res != null)
        {
            _weaponDistortTex = res as Texture;
        }
    }

    /// <summary>
    /// A texture counts as ready when the setting names none or when its loaded texture is present,
    /// and the result is true only when both are ready. _settingData must be non-null here, which
    /// Tick guarantees through _waitForLoadEffect.
    /// </summary>
    bool IsWeaponEnhanceTexResReady()
    {
        bool effectOK = false;
        bool distortOK = false;

        if (string.IsNullOrEmpty(_settingData.effectTex))
        {
            effectOK = true;
        }

        else
        {
            if (_weaponEffectTex != null)
            {
                effectOK = true;
            }
        }

        if (string.IsNullOrEmpty(_settingData.distortTex))
        {
            distortOK = true;
        }

        else
        {
            if (_weaponDistortTex != null)
            {
                distortOK = true;
            }
        }

        return (effectOK && distortOK);
    }

    /// <summary>
    /// Destroys the effect instances, then releases each callback still registered on a texture
    /// name or model path and empties those names.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (_weaponEnhanceEffect1 != null)
        {
            _weaponEnhanceEffect1.Destroy();
        }

        if (_weaponEnhanceEffect2 != null)
        {
            _weaponEnhanceEffect2.Destroy();
        }

        if (!string.IsNullOrEmpty(_weaponEffectTexResName))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponEffectTexResName, GetWeaponEffectTexCallBack);
            _weaponEffectTexResName = string.Empty;
        }

        if (!string.IsNullOrEmpty(_weaponDistortTexResName))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponDistortTexResName, GetWeaponDistortTexCallBack);
            _weaponDistortTexResName = string.Empty;
        }

        if (!string.IsNullOrEmpty(_weaponResPathL))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponResPathL, GetWeaponObjCallBackL);
            _weaponResPathL = string.Empty;
        }

        if (!string.IsNullOrEmpty(_weaponResPathR))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponResPathR, GetWeaponObjCallBackR);
            _weaponResPathR = string.Empty;
        }

        DlgRoot.Instance.Reset3DViewCam();
    }
}
