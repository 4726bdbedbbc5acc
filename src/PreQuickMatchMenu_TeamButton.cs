/*
 * Shows one team on a button of the pre-quick-match menu, with its upper-cased name and its
 * emblem. It passes the base button's click and select events on as the team's config or its list
 * position. Init must run first, because it stores the data the handlers send and attaches them to
 * the base events.
 */
using System;
using UnityEngine.UI;

public class PreQuickMatchMenu_TeamButton : UIButton
{
    public event Action<TeamConfig> OnTeamButtonClick;
    public event Action<int> OnTeamButtonSelected;

    public TeamEmblem teamEmblem;

    private int index;
    private TeamConfig teamConfig;

    public void Init(int index, TeamConfig teamConfig)
    {
        this.index = index;
        this.teamConfig = teamConfig;
        SetText(teamConfig.name.ToUpper());
        teamEmblem.Init(teamConfig);

        // Each call to Init attaches these handlers again, so each extra call adds one more event
        // per click or select.
        onClick += HandleOnClick;
        OnSelected += HandleOnSelected;
    }

    public void SetNavigationRightButton(Selectable selectable)
    {
        // Navigation is a struct, so the copy is edited and then assigned back; changing the copy
        // alone would not affect the button. Explicit mode keeps the other directions that were
        // set on it.
        Navigation navigation = button.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnRight = selectable;
        button.navigation = navigation;
    }

    public void SetNavigationLeftButton(Selectable selectable)
    {
        Navigation navigation = button.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnLeft = selectable;
        button.navigation = navigation;
    }

    private void HandleOnClick()
    {
        if (OnTeamButtonClick != null) OnTeamButtonClick(teamConfig);
    }

    private void HandleOnSelected()
    {
        // Sends the index given to Init, not the config, so listeners can track which button has
        // the cursor.
        if (OnTeamButtonSelected != null) OnTeamButtonSelected(index);
    }
}
