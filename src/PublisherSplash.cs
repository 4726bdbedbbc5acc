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
        CheckLoadNextScene(showOnPC);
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
