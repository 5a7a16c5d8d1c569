using UnityEngine;

/// <summary>
/// Graphics and sound settings: music and sound switches with their volumes; a change is applied
/// and saved at once (UEConfig.SysSet). Switches the device's level forbids stay off.
/// </summary>
public class DlgGameSetting : DlgPanel
{
    public DlgCheckBox MusicCheck;
    public DlgCheckBox SoundCheck;
    public UISlider MusicSlider;
    public UISlider SoundSlider;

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
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateSoundSetting();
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
