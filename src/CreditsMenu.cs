/*
 * Fills the credits screen with localised uppercase labels, then scrolls the credits list upward.
 * Update waits two seconds after Init, moves the list up by speed units per second until it
 * reaches maxListPosY, and then holds it there. The back button returns to the previous menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsMenu : UIMenu
{
    public Text title;
    public Text gameByLabel;
    public Text musicLabel;
    public Text japaneseLocalisationLabel;
    public Text italianLocalisationLabel;
    public Text frenchLocalisationLabel;
    public Text thanksTitle;

    public PadButton backButton;

    public RectTransform listTransform;
    public float maxListPosY = 350f;
    public float speed = 10f;

    /// <summary>
    /// Seconds elapsed since Init, counted only until it passes two.
    /// </summary>
    float initTime;

    public void Init()
    {
        title.text = LocalisationManager.Retrieve("credits").ToUpper();
        gameByLabel.text = LocalisationManager.Retrieve("gameBy").ToUpper();
        musicLabel.text = LocalisationManager.Retrieve("music").ToUpper();
        japaneseLocalisationLabel.text = LocalisationManager.Retrieve("japaneseLocalisation").ToUpper();
        italianLocalisationLabel.text = LocalisationManager.Retrieve("italianLocalisation").ToUpper();
        frenchLocalisationLabel.text = LocalisationManager.Retrieve("frenchLocalisation").ToUpper();
        thanksTitle.text = LocalisationManager.Retrieve("thanks").ToUpper();

        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
        backButton.onClick += OnBackButtonClick;

        initTime = 0f;
        // Forces the list's layout to be computed now rather than at the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(listTransform);
    }

    void Update()
    {
        if (initTime < 2f)
        {
            initTime += Time.deltaTime;
        }
        else if (listTransform.anchoredPosition.y < maxListPosY)
        {
            // Frame-rate independent: with speed 10 at 0.02 seconds per frame, the list rises 0.2
            // units.
            float offset = Time.deltaTime * speed;
            listTransform.anchoredPosition = CustomVector.AddY(listTransform.anchoredPosition, offset);
        }
        else
        {
            // Snaps to exactly maxListPosY, since the last step can overshoot it.
            listTransform.anchoredPosition = CustomVector.SetY(listTransform.anchoredPosition, maxListPosY);
        }
    }

    void OnBackButtonClick()
    {
        Singleton<App>.Instance.Back();
    }
}
