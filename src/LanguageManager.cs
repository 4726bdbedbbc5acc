/*
 * Holds the current language name across scenes, loaded from the settings store when Initialise is
 * called.
 */
using System;

public class LanguageManager : Singleton<LanguageManager>
{
    public string currentLanguage = "English";
    public event Action<string> OnChangeLanguage;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Initialise()
    {
        currentLanguage = Singleton<SettingsStore>.Instance.RetrieveSetting<string>(SettingsIds.language);
    }
}
