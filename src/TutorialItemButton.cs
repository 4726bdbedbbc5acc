/*
 * A lesson row in the tutorial list. It shows the lesson name, alternates its colour by row, runs
 * the given action on click, and shows a tick when the lesson is stored as complete.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialItemButton : UIButton
{
    // Fields to assign at the inspector.
    public Image background;
    public Color evenRowColor;
    public Color oddRowColor;
    public GameObject tick;
    //

    private string tutorialId;

    public bool isCompleted { get; private set; }

    public void Init(string itemName, string tutorialId, bool isEvenRow, Action onClickAction)
    {
        this.tutorialId = tutorialId;

        SetText(itemName);
        onClick += onClickAction;
        background.color = isEvenRow ? evenRowColor : oddRowColor;
        UpdateIsComplete();
    }

    public void UpdateIsComplete()
    {
        // Reads the bool saved under the lesson id, where Tutorial stores true when the lesson's
        // script completes.
        isCompleted = UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, tutorialId);
        tick.SetActive(isCompleted);
    }
}
