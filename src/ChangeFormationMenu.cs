/*
 * Hosts the formation editor for one team. Init builds a ChangeFormationMenuContainer from a
 * prefab, parents it under container, and listens to its field's gamepad cursor so the back button
 * is hidden while a player is picked up. A one-time tutorial conversation runs on the first visit,
 * and its flag is stored when the conversation ends. Pressing back writes the chosen formation id
 * and the players' slot order for this tournamentId to the save, saves it, and returns to the
 * previous menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeFormationMenu : UIMenu
{
    public Text title;
    public UIButton backButton;

    public GameObject changeFormationContainerPrefab;
    private ChangeFormationMenuContainer changeFormationContainer;
    public Transform container;
    private string tournamentId;

    private TeamConfig teamConfig;

    public void Init(string formationTitle, TeamConfig teamConfig, string tournamentId, string gameMode)
    {
        this.teamConfig = teamConfig;
        // Kept for the back handler, which builds its save keys from it.
        this.tournamentId = tournamentId;

        //Titles
        title.text = formationTitle.ToUpper();

        //Get converted players
        var teamPlayerList = TeamConfigDatabase.RetrieveTeamPlayerList(teamConfig, tournamentId);

        //Instantiate
        changeFormationContainer = Instantiate(changeFormationContainerPrefab).GetComponent<ChangeFormationMenuContainer>();
        //Init
        changeFormationContainer.Init(teamConfig, false, teamPlayerList, tournamentId, gameMode, true);

        //Set parent
        changeFormationContainer.transform.SetParent(container);
        // Reset after parenting so the container sits at the parent's origin at unit scale,
        // whatever its prefab transform was.
        changeFormationContainer.transform.localPosition = Vector3.zero;
        changeFormationContainer.transform.localScale = Vector3.one;

        // Picking a player with the pad hides back, and accepting a swap or cancelling shows it
        // again, so back cannot be pressed in the middle of a move.
        changeFormationContainer.field.gamePadCursor.OnSelect += HandleOnFieldGamePadSelect;
        changeFormationContainer.field.gamePadCursor.OnAccept += HandleOnFieldGamePadAccept;
        changeFormationContainer.field.gamePadCursor.OnCancel += HandleOnFieldGamePadCancel;

        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
        backButton.onClick += HandleOnBackButtonClick;

        //First Setup
        if (!UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownFormationTutorial))
        {
            //Show tutorial conversation if not yet shown.
            const string conversationGroup = "MenuTutorial";
            const string conversationId = "Tutorial_ChangeFormation";
            // Shown only while the save lacks the tutorial flag, which is set in
            // HandleOnConversationEnd rather than here.
            base.ShowConversation(conversationGroup, conversationId, "Tutorial", teamConfig, teamConfig);
        }
    }

    //Pads
    private void HandleOnFieldGamePadSelect(FormationMenuPlayer selectedPlayer)
    {
        backButton.SetActive(false);
    }

    private void HandleOnFieldGamePadAccept(FormationMenuPlayer heldPlayer, FormationMenuPlayer selectedPlayer)
    {
        backButton.SetActive(true);
    }

    private void HandleOnFieldGamePadCancel(FormationMenuPlayer heldPlayer, FormationMenuPlayer selectedPlayer)
    {
        backButton.SetActive(true);
    }

    //Pause shared button actions
    public override void SetMenuEnabled(bool isEnabled)
    {
        base.SetMenuEnabled(isEnabled);

        //Enable/disable parts
		changeFormationContainer.SetEnabled(isEnabled);

        backButton.SetActive(isEnabled);
    }

    protected override void HandleOnConversationEnd()
    {
        base.HandleOnConversationEnd();

        //First Setup
        UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.hasShownFormationTutorial, true, true);
    }

    /// <summary>
    /// The formation id key is tournamentId joined to the teamFormationId suffix, so each
    /// tournament keeps its own formation. Player configs come from FormationPlayerConfigList in
    /// pitch, bench, unnominated order. Both stores run before Save so they are written, and Back
    /// runs last.
    /// </summary>
    private void HandleOnBackButtonClick()
    {
        //Store formation
        UserDataStore.StoreValue(GameConfig.gameSaveId, tournamentId + UserDataIds.teamFormationId, changeFormationContainer.formationMenu.CurrentFormationId, false);

        //Store player configs
        UserDataStore.StoreUserTeamFormationData(GameConfig.gameSaveId, tournamentId, changeFormationContainer.field.FormationPlayerConfigList);

        //Save data
        UserDataStore.Save(GameConfig.gameSaveId);

        //Back
        App.Instance.Back();
    }

    protected override void HandleOnInputModeChange(InputMode inputMethod)
    {
        base.HandleOnInputModeChange(inputMethod);

        // Forwarded so the field can move pad selection onto its first slot.
        changeFormationContainer.OnInputMethodChange(inputMethod);
    }
}
