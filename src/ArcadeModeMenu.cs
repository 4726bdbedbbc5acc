/*
 * Arcade mode entry menu. Init fills the title and four buttons with upper-cased localised text,
 * wires each button's click to an App navigation call (quick match, tournament load, league load
 * or back), and makes the quick match button the first selection. SetMenuEnabled toggles every
 * button together and then reapplies the current input mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcadeModeMenu : UIMenu
{
    public Text title;
    public UIButton playQuickMatchButton;
    public UIButton playTournamentButton;
    public UIButton playLeagueButton;
    public PadButton backButton;

    private OkMenu okMenu;

    public void Init()
    {
        title.text = LocalisationManager.Retrieve("arcadeMode").ToUpper();
        playQuickMatchButton.SetText(LocalisationManager.Retrieve("playQuickMatch").ToUpper());
        playTournamentButton.SetText(LocalisationManager.Retrieve("playTournament").ToUpper());
        playLeagueButton.SetText(LocalisationManager.Retrieve("playLeague").ToUpper());
        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());

        // Handlers are added with +=, so calling Init a second time would run each navigation
        // action twice per click.
        playQuickMatchButton.onClick += onPlayQuickMatchButtonClick;
        playTournamentButton.onClick += OnPlayTournamentButtonClick;
        playLeagueButton.onClick += OnPlayLeagueButtonClick;
        backButton.onClick += OnBackButtonClick;

        SetInitialSelectedUIElement(playQuickMatchButton.gameObject);
    }

    public override void SetMenuEnabled(bool isEnabled)
    {
        playQuickMatchButton.SetActive(isEnabled);
        playTournamentButton.SetActive(isEnabled);
        playLeagueButton.SetActive(isEnabled);
        backButton.SetActive(isEnabled);

        // Passes GUIManager's current mode so the menu reacts as if the input mode had just
        // changed.
        HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
    }

    private void onPlayQuickMatchButtonClick()
    {
        App.Instance.ShowQuickMatchMenu();
    }

    private void OnPlayTournamentButtonClick()
    {
        App.Instance.ShowTournamentLoadMenu();
    }

    private void OnPlayLeagueButtonClick()
    {
        App.Instance.ShowLeagueLoadMenu();
    }

    private void OnBackButtonClick()
    {
        App.Instance.Back();
    }
}
