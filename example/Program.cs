// The host's part of the start, and no more: Unity would load the boot scene, whose Initialise object
// boots the game, and then run frames. Here the GameObject with Initialise is made by hand and the
// stand-in's frames are run until Initialise has loaded a scene.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        new GameObject("Initialise").AddComponent<Initialise>();
        for (int frame = 0; frame < 3600 && string.IsNullOrEmpty(SceneManager.GetActiveScene().name); frame++)
        {
            Host.Frame();
        }

        for (int i = 1; i <= 3; i++)
        {
            string slot = "GameSave0" + i;
            Console.WriteLine("Save slot " + slot + ": " + (Singleton<GameDataManager>.Instance.CheckGameDataExists(slot) ? "in use" : "empty"));
        }
        Console.WriteLine("Settings loaded: " + Singleton<SettingsStore>.Instance.hasLoaded);
        Console.WriteLine("Language: " + Singleton<LanguageManager>.Instance.currentLanguage + " (\"" + LocalisationManager.Retrieve("savePower") + "\")");
        Console.WriteLine("League slots in use: " + Singleton<LeagueDataManager>.Instance.leagueDataDictionary.Count);
        Console.WriteLine("Tournament slots loaded: " + Singleton<TournamentDataManager>.Instance.hasLoaded);
        Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name);
        return SceneManager.GetActiveScene().name == "Main" ? 0 : 1;
    }
}
