/*
 * Runs the game's startup sequence as a coroutine started from Awake. Each manager is initialised
 * in turn and polled until its ready flag is set before the next one starts, so later managers can
 * rely on earlier ones. Localisation is loaded from LanguageManager's current language, and the
 * platform authentication result decides which scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Initialise : MonoBehaviour
{
    #region Methods

    void Awake()
    {
        StartCoroutine(InitialiseGame());
    }
    private IEnumerator InitialiseGame()
    {
        Singleton<PlatformManager>.Instance.Initialise();
        while (!Singleton<PlatformManager>.Instance.hasBeenInitialized)
        {
            // This polls about once per frame length. If a flag never becomes true, the coroutine
            // keeps waiting and no scene is loaded.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        Singleton<SaveDataHandler>.Instance.Initialise();
        while(!Singleton<SaveDataHandler>.Instance.IsReady)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        Singleton<SettingsStore>.Instance.Initialise();
        while(!Singleton<SettingsStore>.Instance.hasLoaded)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        Singleton<GameDataManager>.Instance.Initialise();
        while (!Singleton<GameDataManager>.Instance.hasLoaded)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // LanguageManager is not polled; LoadLanguage is called straight after Initialise returns.
        Singleton<LanguageManager>.Instance.Initialise();

        // Load the localisation files after the settings manager has been initialised and sets the current language.
        Singleton<LocalisationManager>.Instance.LoadLanguage(Singleton<LanguageManager>.Instance.currentLanguage);

        Singleton<TournamentDataManager>.Instance.Initialise();
        while (!Singleton<TournamentDataManager>.Instance.hasLoaded)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        Singleton<LeagueDataManager>.Instance.Initialise();
        while(!Singleton<LeagueDataManager>.Instance.hasLoaded)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Authentication is checked only after all the data managers have loaded, and failure
        // loads the error scene instead of Main.
        if (!Singleton<PlatformManager>.Instance.IsAuthenticated)
        {
            SceneManager.LoadScene("SteamInitialisationError");
        }
        else
        {
            SceneManager.LoadScene("Main");
        }
    }

    #endregion Methods
}
