/*
 * Persistent singleton that wraps StandaloneSaveDataHandler. Loading is delayed by half a second
 * in a coroutine and its result is delivered through a callback, while save and delete run at
 * once.
 */
using System;
using System.Collections;
using UnityEngine;

public class SaveDataHandler : Singleton<SaveDataHandler>
{
    bool hasInitialised;

    void Awake()
    {
        // Because the object survives scene loads, a pending load coroutine keeps running across a
        // scene change.
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {

    }

    public void Initialise()
    {
        if (!hasInitialised)
        {
            hasInitialised = true;
        }
    }

    public void Deinitialise()
    {
        hasInitialised = false;
    }

    public void Load(string directory, string filename, Action<string> onLoadedAction)
    {
        StartCoroutine(LoadWithDelay(directory, filename, onLoadedAction));
    }

    /// <summary>
    /// The callback receives null when the file does not exist, since
    /// StandaloneSaveDataHandler.Load returns null in that case.
    /// </summary>
    IEnumerator LoadWithDelay(string directory, string filename, Action<string> onLoadedAction)
    {
        yield return new WaitForSeconds(0.5f);
        string data = StandaloneSaveDataHandler.Load(directory, filename);

        onLoadedAction(data);
    }

    public void Save(string data, string directory, string filename)
    {
        StandaloneSaveDataHandler.Save(data, directory, filename);
    }

    public void Delete(string directory, string filename)
    {
        StandaloneSaveDataHandler.Delete(directory, filename);
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool IsReady
    {
        get
        {
            return true;
        }
    }
}
