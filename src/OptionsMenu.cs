/*
 * Options screen with two enum-backed settings and two mute toggles. Enum settings offer every
 * name of the enum as a localised option, start at the stored value and write the chosen name back
 * to the settings store on change. Mute toggles offer ON and OFF, start from the audio manager's
 * current mute flag and call its toggle on each click.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class OptionsMenu : UIMenu
{
    public Text title;
    public OptionItemUIButton difficultyButton;
    public OptionItemUIButton cameraButton;
    public OptionItemUIButton musicButton;
    public OptionItemUIButton soundEffectsButton;
    public PadButton backButton;

    public void Init()
    {
        title.text = LocalisationManager.Retrieve("options").ToUpper();
        InitSettingButton(difficultyButton, "difficulty", typeof(DifficultyMode), SettingsIds.difficultyMode);
        InitSettingButton(cameraButton, "camera", typeof(GameCameraType), SettingsIds.cameraType);
        InitMuteButton(musicButton, "music", AudioManager.Instance.muteMusic, AudioManager.Instance.ToggleMusicMute);
        InitMuteButton(soundEffectsButton, "soundEffects", AudioManager.Instance.muteSFX, AudioManager.Instance.ToggleSFXMute);
        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());

        backButton.onClick += OnBackButtonClick;

        SetInitialSelectedUIElement(difficultyButton.gameObject);
    }

    private void InitSettingButton(OptionItemUIButton button, string titleId, Type valueType, string settingId)
    {
        List<MultiButtonPair> options = new List<MultiButtonPair>();
        // Enum names serve both as localisation keys and as stored values, so renaming a member
        // changes both.
        foreach (string value in Enum.GetNames(valueType))
        {
            options.Add(new MultiButtonPair(LocalisationManager.Retrieve(value).ToUpper(), value));
        }

        button.Init(LocalisationManager.Retrieve(titleId).ToUpper(), options);
        // The stored string must match an enum name for the matching option to be picked.
        button.SetIndexByValue(Singleton<SettingsStore>.Instance.RetrieveSetting<string>(settingId));
        button.OnValueChanged += value => Singleton<SettingsStore>.Instance.StoreSetting(settingId, (string)value);
    }

    private void InitMuteButton(OptionItemUIButton button, string titleId, bool isMuted, Action toggleMute)
    {
        button.Init(LocalisationManager.Retrieve(titleId).ToUpper(), new List<MultiButtonPair>
        {
            new MultiButtonPair(LocalisationManager.Retrieve("on").ToUpper(), true),
            new MultiButtonPair(LocalisationManager.Retrieve("off").ToUpper(), false)
        });
        // The option value means sound on, so it is the inverse of the mute flag: muted selects
        // OFF.
        button.SetIndexByValue(!isMuted);
        button.onClick += toggleMute;
    }

    private void OnBackButtonClick()
    {
        App.Instance.Back();
    }
}
