/*
 * Keeps user settings as string pairs. They load once from a saved settings file and are written
 * back whole on each change. Reads fall back to built-in defaults. Initialise starts the load, and
 * hasLoaded turns true when its callback runs.
 */
using System;
using System.Collections.Generic;
using System.Json;

public class SettingsStore : Singleton<SettingsStore>
{
    public bool hasLoaded { get; private set; }
    private Dictionary<string, string> settings = new Dictionary<string, string>();
    private static readonly Dictionary<string, string> defaultSettings = new Dictionary<string, string>
    {
        { SettingsIds.language, "English" },
        { SettingsIds.difficultyMode, DifficultyMode.Normal.ToString() },
        { SettingsIds.cameraType, "Auto" }
    };
    private bool hasInitialised;

    void Awake()
    {
        // Keeps the store alive across scene loads, so the loaded settings persist.
        DontDestroyOnLoad(this);
    }

    public void Initialise()
    {
        if (!hasInitialised)
        {
            // Set before the load starts, so repeated Initialise calls never load twice.
            hasInitialised = true;

            Singleton<SaveDataHandler>.Instance.Load("Data", "Settings.settings", delegate (string data)
            {
                if (!string.IsNullOrEmpty(data))
                {
                    // Replaces the whole in-memory dictionary, including any value stored before
                    // the load finished. Empty data keeps the current one.
                    settings = (Dictionary<string, string>)JsonSerializer.Deserialize(typeof(Dictionary<string, string>), data);
                }

                hasLoaded = true;
            });
        }
    }

    public T RetrieveSetting<T>(string id)
    {
        string value;
        if (!settings.TryGetValue(id, out value))
        {
            // An id with no default throws KeyNotFoundException here.
            value = defaultSettings[id];
        }

        return (T)Convert.ChangeType(value, typeof(T));
    }

    public void StoreSetting(string id, string value)
    {
        settings[id] = value;
        // Every store serialises and saves the full dictionary, not just the changed entry.
        Singleton<SaveDataHandler>.Instance.Save(JsonSerializer.Serialize(typeof(Dictionary<string, string>), settings), "Data", "Settings.settings");
    }
}
