/*
 * Shows a splash scene for just over four seconds and then loads nextScene. If the flag for the
 * current platform is off, it loads nextScene straight away in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PublisherSplash : MonoBehaviour
{
    public string nextScene;
    public bool showOnPC;
    public bool showOnSwitch;
    public bool showOnXBO;

    float timer;

    void Awake()
    {
        // PC uses showOnPC and Switch uses showOnSwitch; any other platform falls back to
        // showOnXBO.
        CheckLoadNextScene(BuildConfig.IsPC ? showOnPC : Application.platform == RuntimePlatform.Switch ? showOnSwitch : showOnXBO);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 4)
        {
            timer = 0;
            SceneManager.LoadScene(nextScene);
        }
    }

    void CheckLoadNextScene(bool show)
    {
        if (!show)
        {
            SceneManager.LoadScene(nextScene);
        }

    }
}
