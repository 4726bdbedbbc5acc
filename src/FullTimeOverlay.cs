/*
 * Full-time screen. Init writes the title, both team names, scores and emblems, labels the
 * continue button with localised text and selects that button. The first click removes its own
 * handler and runs the continue callback.
 */
using System;
using UnityEngine.UI;

public class FullTimeOverlay : UIMenu {
    public Text title;
    public Text p1TeamName;
    public Text p2TeamName;
    public Text p1TeamScore;
    public Text p2TeamScore;
    public TeamEmblem p1TeamEmblem;
    public TeamEmblem p2TeamEmblem;
    public PadButton continueButton;

    private Action onContinueAction;

    public void Init(Match match, string titleMessage, Action onContinueAction) {
        this.onContinueAction = onContinueAction;
        title.text = titleMessage.ToUpper();

        p1TeamName.text = match.p1Team.teamConfig.name.ToUpper();
        p2TeamName.text = match.p2Team.teamConfig.name.ToUpper();
        // Scores are read once here, so later changes to the match do not update the labels.
        p1TeamScore.text = match.p1Team.Score.ToString();
        p2TeamScore.text = match.p2Team.Score.ToString();
        p1TeamEmblem.Init(match.p1Team.teamConfig);
        p2TeamEmblem.Init(match.p2Team.teamConfig);

        continueButton.SetText(LocalisationManager.Retrieve("continue").ToUpper());
        continueButton.onClick += HandleOnContinueButtonClick;
        SetInitialSelectedUIElement(continueButton.gameObject);
    }

    private void HandleOnContinueButtonClick() {
        // Removing the handler first means a second press before the screen closes cannot run the
        // callback again.
        continueButton.onClick -= HandleOnContinueButtonClick;
        if (onContinueAction != null)
            onContinueAction();
    }
}
