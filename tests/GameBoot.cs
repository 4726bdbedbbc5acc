using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does: a fresh stand-in, an empty save folder, then Initialise.</summary>
public static class GameBoot
{
    public static void Fresh()
    {
        Host.Reset();
        // A new folder per call, so no earlier save is read.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GanbareTests", Guid.NewGuid().ToString());
    }

    /// <summary>Boots (again) with what is saved so far and runs frames until Initialise has loaded a scene.</summary>
    public static string Boot()
    {
        // Reset again, so a second Boot in one test starts from a new host and keeps only the save
        // folder.
        Host.Reset();
        Host.Frame();
        new GameObject("Initialise").AddComponent<Initialise>();
        // Stops after 600 frames. A boot that never reaches Main returns the scene it stopped in,
        // for the caller to assert on.
        for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().name != "Main"; frame++)
        {
            Host.Frame();
        }
        return SceneManager.GetActiveScene().name;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }
}
