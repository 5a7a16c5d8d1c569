using UnityEngine;

/// <summary>
/// Graphics and sound settings: the graphics level's preset, music and sound switches with their
/// volumes; a change is applied and saved at once (UEConfig.SysSet). Switches the level forbids
/// stay off.
/// </summary>
public class DlgGameSetting : DlgPanel
{
    public DlgCheckBox MusicCheck;
    public DlgCheckBox SoundCheck;
    public UISlider MusicSlider;
    public UISlider SoundSlider;
    public DlgCheckBox[] LevelChecks;   // a box a graphics level (UESystemSettingConfig), the one in use checked

    private bool mUpdating = false;     // drawing the config fires no change

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (MusicCheck != null)
        {
            MusicCheck.SetOnCheckCallback(OnSwitchChecked);
        }
        if (SoundCheck != null)
        {
            SoundCheck.SetOnCheckCallback(OnSwitchChecked);
        }
        if (MusicSlider != null)
        {
            EventDelegate.Add(MusicSlider.onChange, OnSettingChanged);
        }
        if (SoundSlider != null)
        {
            EventDelegate.Add(SoundSlider.onChange, OnSettingChanged);
        }
        for (int i = 0; LevelChecks != null && i < LevelChecks.Length; i++)
        {
            int level = i;
            if (LevelChecks[i] != null)
            {
                LevelChecks[i].isClickSetCheck = false;
                LevelChecks[i].SetOnClickCallback(delegate() { OnLevelClick(level); });
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateSoundSetting();
        UpdateLevelSetting();
    }

    // Checks the box of the graphics level in use.
    void UpdateLevelSetting()
    {
        UEConfig config = UEGlobal.GetConfig();
        for (int i = 0; config != null && LevelChecks != null && i < LevelChecks.Length; i++)
        {
            if (LevelChecks[i] != null)
            {
                LevelChecks[i].SetChecked(config.SysSet.GeneralLevel == i, false);
            }
        }
    }

    // The level's preset applies; the music or sound it does not carry goes off.
    void OnLevelClick(int level)
    {
        UEConfig config = UEGlobal.GetConfig();
        if (config == null)
        {
            return;
        }
        config.SetGeneralSettingLvl(level);
        config.ApplyLevelSoundSetting();
        config.SaveSystemSetting();
        UpdateSoundSetting();
        UpdateLevelSetting();
    }

    // Draws the switches and volumes as the config holds them.
    public void UpdateSoundSetting()
    {
        UEConfig config = UEGlobal.GetConfig();
        if (config == null)
        {
            return;
        }
        mUpdating = true;
        if (MusicCheck != null)
        {
            MusicCheck.SetChecked(config.SysSet.MusicOpen, false);
            MusicCheck.SetEnable(config.SysSet.IsMusicOn);
        }
        if (SoundCheck != null)
        {
            SoundCheck.SetChecked(config.SysSet.SoundOpen, false);
            SoundCheck.SetEnable(config.SysSet.IsSoundOn);
        }
        if (MusicSlider != null)
        {
            MusicSlider.value = config.SysSet.MusicVolume;
        }
        if (SoundSlider != null)
        {
            SoundSlider.value = config.SysSet.SoundVolume;
        }
        mUpdating = false;
    }

    void OnSwitchChecked(bool isChecked)
    {
        OnSettingChanged();
    }

    void OnSettingChanged()
    {
        UEConfig config = UEGlobal.GetConfig();
        if (config == null || mUpdating)
        {
            return;
        }
        if (MusicCheck != null)
        {
            config.SysSet.MusicOpen = MusicCheck.IsChecked() && config.SysSet.IsMusicOn;
        }
        if (SoundCheck != null)
        {
            config.SysSet.SoundOpen = SoundCheck.IsChecked() && config.SysSet.IsSoundOn;
        }
        if (MusicSlider != null)
        {
            config.SysSet.MusicVolume = MusicSlider.value;
        }
        if (SoundSlider != null)
        {
            config.SysSet.SoundVolume = SoundSlider.value;
        }
        BelraVex.BelraVexRoot.SoundMan.SetMusicVolume(config.SysSet.MusicOpen ? config.SysSet.MusicVolume : 0);
        BelraVex.BelraVexRoot.SoundMan.SetSoundVolume(config.SysSet.SoundOpen ? config.SysSet.SoundVolume : 0);
        config.SaveSystemSetting();
    }
}
