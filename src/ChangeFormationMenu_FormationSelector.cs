/*
 * Offers every formation id of a game mode as an option, with the id as both label and value. It
 * starts on the team's current formation and forwards each value change as an OnFormationChange
 * event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangeFormationMenu_FormationSelector : MonoBehaviour
{
    public event Action<string> OnFormationChange;

    public OptionItemUIButton formationButton;

    public void Init(string formationId, string gameMode)
    {
        List<MultiButtonPair> options = new List<MultiButtonPair>();
        foreach (string id in FormationDatabase.RetrieveFormationIdList(gameMode))
        {
            options.Add(new MultiButtonPair(id, id));
        }
        formationButton.Init(LocalisationManager.Retrieve("formation").ToUpper(), options);
        formationButton.SetIndexByValue(formationId);
        formationButton.OnValueChanged += HandleOnValueChanged;
    }

    public string CurrentFormationId
    {
        // The options carry the ids as values, so the current value casts back to the id.
        get { return (string)formationButton.CurrentValue; }
    }

    public void SetMenuEnabled(bool isEnabled)
    {
        formationButton.SetActive(isEnabled);
    }

    private void HandleOnValueChanged(object value)
    {
        if (OnFormationChange != null) OnFormationChange((string)value);
    }
}
