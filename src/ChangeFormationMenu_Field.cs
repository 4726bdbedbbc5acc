/*
 * Formation pitch editor. Init picks the seven- or eleven-a-side pitch, spawns one
 * FormationMenuPlayer per slot, and places each into a field, bench or unnominated position of the
 * current FormationLayout. formationPlayerList is ordered by slot, so entry i holds the player in
 * slot i. SwapPosition keeps that true when the mouse cursor drops a held player or the gamepad
 * cursor accepts. Both cursors are ticked from Update, hover and selection are re-raised as
 * PlayerConfig events, and FormationPlayerConfigList reads the players back in slot order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeFormationMenu_Field : MonoBehaviour
{
    /// <summary>
    /// Raised with the hovered or selected player's config and the currently held one, which is
    /// null when nothing is held.
    /// </summary>
    public event Action<PlayerConfig, PlayerConfig> OnPlayerEnter = null;
    public event Action<PlayerConfig, PlayerConfig> OnPlayerLeave = null;
    public event Action<FormationMenuPlayer, FormationMenuPlayer> OnSwap = null;

    public GameObject formationPlayerPrefab;
    public GameObject formationPlayerHeadPrefab;
    public PadButton benchButton;
    public PadButton reservesButton;
    public FormationMenuBench benchManager;
    public FormationMenuBench unnominatedManager;
    public FormationLayoutManager formationManager;
    private FormationLayout currentFormationLayout;
    public Text benchTitle;
    public Transform inFieldTransform;
    public Transform dragTransform;

    //Pitches
    public GameObject sevenASidePitch;
    public GameObject elevenASidePitch;

    //Cursors
    public FormationMenuCursor mouseCursor { get; private set; }
    public FormationMenuGamePadCursor gamePadCursor { get; private set; }

    private List<PlayerConfig> playerConfigList;
    private List<FormationMenuPlayer> formationPlayerList;
    private int playerCount;
    private string gameMode;
    private bool showUnnominated;

    #region FORMATION CHANGE UNDO
    /// <summary>
    /// The last swap's pair, kept so RevertLastSwap can call SwapPosition with them reversed; every
    /// swap, a revert included, overwrites them.
    /// </summary>
    FormationMenuPlayer lastFromPlayer;
    FormationMenuPlayer lastToPlayer;
    #endregion

    public void Init(List<PlayerConfig> playerConfigList, TeamConfig teamConfig, bool useAwayKit, FormationData formationData, string gameMode, bool showUnnominated)
    {
        this.gameMode = gameMode;
        this.showUnnominated = showUnnominated;
        this.playerConfigList = playerConfigList;

        //PITCH Init
        InitPitch();

        //BENCH Init
        benchManager.Init();
        unnominatedManager.Init();
        benchButton.SetText(LocalisationManager.Retrieve("bench").ToUpper());
        reservesButton.SetText(LocalisationManager.Retrieve("unnominated").ToUpper());

        //FORMATION Init
        formationManager.Init();
        currentFormationLayout = formationManager.RetrieveFormationLayout(formationData.id);

        //CURSORS Init
        mouseCursor = new FormationMenuCursor(inFieldTransform, dragTransform);
        // The mouse cursor is built before the players because each player receives it in Init.
        mouseCursor.OnDrop += HandleOnCursorDrop;

        //--
        formationPlayerList = new List<FormationMenuPlayer>();
        // NumActivePlayers needs playerCount from InitPitch and is clamped to
        // playerConfigList.Count, so playerConfigList[i] stays in range.
        for (int i = 0; i < NumActivePlayers; i++)
        {
            FormationMenuPlayer player = Instantiate(formationPlayerPrefab).GetComponent<FormationMenuPlayer>();
            player.transform.SetParent(inFieldTransform);
            player.transform.localScale = Vector3.one;
            player.Init(inFieldTransform, dragTransform, mouseCursor, i, teamConfig, useAwayKit, playerConfigList[i]);

            formationPlayerList.Add(player);

            player.OnMouseEnter += HandleOnPlayerMouseEnter;
            player.OnMouseLeave += HandleOnPlayerMouseLeave;
            player.OnSelected += HandleOnPlayerSelected;
            player.OnDeselected += HandleOnPlayerDeselected;
        }

        // Places each player into slot i of the layout without tweening, then shows the bench tab.
        // gamePadCursor is still null at this point, which UpdateBench checks for.
        UpdateFormation(formationData.id);
        HandleOnBenchButtonClicked();

        benchButton.onClick += HandleOnBenchButtonClicked;
        reservesButton.onClick += HandleOnReservesButtonClicked;

        //--
        gamePadCursor = new FormationMenuGamePadCursor(formationPlayerList, dragTransform, formationPlayerHeadPrefab);
        // Created last, once formationPlayerList is full, since the cursor is given that list.
        gamePadCursor.OnAccept += HandleOnGamePadCursorAccept;
    }

    //Init state
    private void InitPitch()
    {
		// Any mode other than SevenASide uses the eleven-a-side count and pitch.
		if (gameMode == GameMode.SevenASide)
		{
            playerCount = GameConfig.numPlayersInTeam_SevenASide;
            sevenASidePitch.SetActive(true);
            elevenASidePitch.SetActive(false);
        }
        else
        {
            playerCount = GameConfig.numPlayersInTeam_ElevenASide;
            sevenASidePitch.SetActive(false);
            elevenASidePitch.SetActive(true);
        }
    }

	// Update is called once per frame
	private void Update ()
    {
        // Both cursors exist only after Init, so Init must run before the first frame's Update.
        mouseCursor.Update();
        gamePadCursor.Update();
	}

    //Input
    public void OnInputMethodChange(InputMode inputMode)
    {
        // The argument is not read; the mode comes from GUIManager. With a gamepad, selection goes
        // to the player in slot 0.
        if (GUIManager.Instance.IsCurrentInputModeGamePad)
        {
            EventSystem.current.SetSelectedGameObject(formationPlayerList[0].gameObject);
        }
    }

    //Enabled
    public void SetEnabled(bool isEnabled)
    {
        mouseCursor.SetActive(isEnabled);
        gamePadCursor.SetActive(isEnabled);

        benchButton.SetActive(isEnabled);
        reservesButton.SetActive(isEnabled);

        // Enabling reapplies the input-mode selection; disabling clears the EventSystem selection
        // so no player stays selected while inactive.
        if (isEnabled)
        {
            OnInputMethodChange(GUIManager.Instance.currentInputMode);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    //Formation
    public void UpdateFormation(string formationId)
    {
        // The new layout is looked up and shown, then each slot's player is moved into it without
        // tweening.
        currentFormationLayout = formationManager.RetrieveFormationLayout(formationId);
        currentFormationLayout.gameObject.SetActive(true);

        //Format the formation
        for (int i = 0; i < NumActivePlayers; i++)
        {
            UpdatePlayerPosition(formationPlayerList[i], i, false);
        }

        UpdateNavigation();
    }

    private void UpdateNavigation()
    {
        // Each player's own links are refreshed first, then the edge links between the pitch and
        // the visible bench panel are set on top.
        for (int i = 0; i < NumActivePlayers; i++)
        {
            formationPlayerList[i].UpdateNavigation();
        }

        // Players in the field's enter slots link right to the visible panel's exit-slot player;
        // an empty slot on either side is skipped.
        for (int i = 0; i < currentFormationLayout.fieldEnterSlotList.Length; i++)
        {
            FormationMenuPlayer player = currentFormationLayout.fieldEnterSlotList[i].formationPlayer;
            FormationMenuPlayer otherPlayer = ActiveBenchPositionManager.benchExitSlot.formationPlayer;
            if (player != null && otherPlayer != null)
            {
                player.UpdateNavigationOnRight(otherPlayer.selectable);
            }
        }

        // In the same way, the panel's enter-slot players link left to the field's exit-slot
        // player.
        for (int i = 0; i < ActiveBenchPositionManager.benchEnterSlotList.Length; i++)
        {
            FormationMenuPlayer player = ActiveBenchPositionManager.benchEnterSlotList[i].formationPlayer;
            FormationMenuPlayer otherPlayer = currentFormationLayout.fieldExitSlot.formationPlayer;
            if (player != null && otherPlayer != null)
            {
                player.UpdateNavigationOnLeft(otherPlayer.selectable);
            }
        }
    }

    /// <summary>
    /// Maps a slot index to a layout position. Indexes below positionArray.Length are pitch
    /// positions, the next NumBenchPlayers indexes are bench slots, and the rest are unnominated
    /// slots. For example, with 11 pitch positions and 5 bench slots, index 13 is bench slot 2 and
    /// index 17 is unnominated slot 1.
    /// </summary>
    private void UpdatePlayerPosition(FormationMenuPlayer player, int positionIndex, bool tweenToPosition)
    {
        FormationLayoutPosition formationPosition = null;
        if (positionIndex < currentFormationLayout.positionArray.Length)
        {
            formationPosition = currentFormationLayout.positionArray[positionIndex];
        }
        else if (positionIndex < currentFormationLayout.positionArray.Length + GameConfig.NumBenchPlayers)
        {
            int benchPositionIndex = positionIndex - currentFormationLayout.positionArray.Length;
            formationPosition = benchManager.formationLayoutArray[benchPositionIndex];
        }
        else
        {
            int notNominatedPositionIndex = positionIndex - currentFormationLayout.positionArray.Length - GameConfig.NumBenchPlayers;
            formationPosition = unnominatedManager.formationLayoutArray[notNominatedPositionIndex];
        }

        // The index is updated before the move so the player's index and its list entry stay in
        // step.
        player.UpdateIndex(positionIndex);
        player.UpdateLayoutPosition(formationPosition, tweenToPosition);
    }

    //Switches
    private void HandleOnCursorDrop(FormationMenuPlayer player)
    {
        // A non-null player is the one the held player was dropped on. A null drop sends the held
        // player back to its own slot with a tween.
        if (player != null)
        {
            FormationMenuPlayer fromPlayer = player;
            FormationMenuPlayer toPlayer = mouseCursor.heldPlayer;
            SwapPosition(toPlayer, fromPlayer);

            fromPlayer.OnDeselectOrExit();
            toPlayer.OnDeselectOrExit();
        }
        else
        {
            UpdatePlayerPosition(mouseCursor.heldPlayer, mouseCursor.heldPlayer.index, true);
        }
    }

    private void HandleOnGamePadCursorAccept(FormationMenuPlayer heldPlayer, FormationMenuPlayer selectedPlayer)
    {
        SwapPosition(heldPlayer, selectedPlayer);
    }

    /// <summary>
    /// Indexes are read before anything changes because UpdatePlayerPosition overwrites them. For
    /// example, swapping the players in slots 2 and 12 puts each in the other's list entry, tweens
    /// each to the other's position, and leaves them with indexes 12 and 2.
    /// </summary>
    private void SwapPosition(FormationMenuPlayer fromPlayer, FormationMenuPlayer toPlayer)
    {
        //Cache players info
        int toPlayerIndex = toPlayer.index;
        int fromPlayerIndex = fromPlayer.index;

        //Update player cache
        formationPlayerList[fromPlayerIndex] = toPlayer;
        formationPlayerList[toPlayerIndex] = fromPlayer;

        //Update player layout
        UpdatePlayerPosition(fromPlayer, toPlayerIndex, true);
        UpdatePlayerPosition(toPlayer, fromPlayerIndex, true);

        UpdateNavigation();

        //--
        lastFromPlayer = fromPlayer;
        lastToPlayer = toPlayer;

        //--
        if (OnSwap != null)
        {
            OnSwap(fromPlayer, toPlayer);
        }
    }

    public void RevertLastSwap()
    {
        // Swapping the same pair again undoes the move and records it as the new last swap, so a
        // second call redoes the original swap.
        SwapPosition(lastToPlayer, lastFromPlayer);
    }

    //Events
    private void HandleOnPlayerMouseEnter(FormationMenuPlayer player)
    {
        if (OnPlayerEnter != null)
        {
            OnPlayerEnter(player.playerConfig, HeldPlayerConfig);
        }
    }

    private void HandleOnPlayerMouseLeave(FormationMenuPlayer player)
    {
        if (OnPlayerLeave != null)
        {
            OnPlayerLeave(player.playerConfig, HeldPlayerConfig);
        }
    }

    /// <summary>
    /// Pad selection raises the same OnPlayerEnter as mouse hover, and deselection raises the same
    /// OnPlayerLeave, so listeners need not know the input type.
    /// </summary>
    private void HandleOnPlayerSelected(FormationMenuPlayer player)
    {
        if (OnPlayerEnter != null)
        {
            OnPlayerEnter(player.playerConfig, HeldPlayerConfig);
        }
    }

    private void HandleOnPlayerDeselected(FormationMenuPlayer player)
    {
        if (OnPlayerLeave != null)
        {
            OnPlayerLeave(player.playerConfig, HeldPlayerConfig);
        }
    }

    //Bench
    private void HandleOnBenchButtonClicked()
    {
        // Both tab handlers set the title, show one panel, hide the other, then refresh. The panel
        // left active decides ActiveBenchPositionManager.
        benchTitle.text = LocalisationManager.Retrieve("bench").ToUpper();
        benchManager.gameObject.SetActive(true);
        unnominatedManager.gameObject.SetActive(false);

        UpdateBench();
    }

    private void HandleOnReservesButtonClicked()
    {
        benchTitle.text = LocalisationManager.Retrieve("unnominated").ToUpper();
        benchManager.gameObject.SetActive(false);
        unnominatedManager.gameObject.SetActive(true);

        UpdateBench();
    }

    private void UpdateBench()
    {
        UpdateNavigation();

        // With a gamepad, if the selected player sits in a bench or unnominated slot, that
        // selection is cleared and moved to the first slot of the panel now shown, if that slot
        // holds a player.
        if (GUIManager.Instance.currentInputMode == InputMode.Gamepad && gamePadCursor != null && gamePadCursor.selectedPlayer != null && IsPlayerInBenchOrUnnominated(gamePadCursor.selectedPlayer))
        {
            gamePadCursor.selectedPlayer.SetSelected(false);
            FormationMenuPlayer player = ActiveBenchPositionManager.formationLayoutArray[0].formationPlayer;
            if (player != null)
            {
                EventSystem.current.SetSelectedGameObject(player.gameObject);
            }
        }
    }

    //Getters+Helpers
    private bool IsPlayerInBenchOrUnnominated(FormationMenuPlayer player)
    {
        // Any index past the pitch positions counts, so bench and unnominated slots are treated
        // alike.
        return player.index >= currentFormationLayout.positionArray.Length;
    }

    private FormationMenuBench ActiveBenchPositionManager
    {
        get
        {
            // The bench panel is used when active; otherwise the unnominated panel is used.
            return benchManager.gameObject.activeSelf ? benchManager : unnominatedManager;
        }
    }

    //Public Getters
    public List<PlayerConfig> FormationPlayerConfigList
    {
        // Builds a new list on each read, in slot order: pitch positions first, then bench, then
        // unnominated.
        get
        {
            List<PlayerConfig> result = new List<PlayerConfig>();
            foreach (FormationMenuPlayer player in formationPlayerList)
            {
                result.Add(player.playerConfig);
            }

            return result;
        }
    }

    public float CursorPositionX
    {
        get
        {
            if (GUIManager.Instance.currentInputMode == InputMode.Gamepad)
            {
                return gamePadCursor.CurrentPositionX;
            }
            else
            {
                return mouseCursor.CurrentPositionX;
            }
        }
    }

    public int NumActivePlayers
    {
        get
        {
            // For example, if there were 11 pitch players, 5 bench and 3 unnominated, the total
            // would be 19, but a list of 16 configs caps it at 16.
            int numActivePlayers = playerCount + GameConfig.NumBenchPlayers;
            if (showUnnominated)
            {
                numActivePlayers += GameConfig.NumUnnominatedPlayers;
            }

            return Mathf.Clamp(numActivePlayers, 0, playerConfigList.Count);
        }
    }

    private PlayerConfig HeldPlayerConfig
    {
        get
        {
            if (GUIManager.Instance.currentInputMode == InputMode.Gamepad)
            {
                if (gamePadCursor.heldPlayer != null)
                {
                    return gamePadCursor.heldPlayer.playerConfig;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (mouseCursor.heldPlayer != null)
                {
                    return mouseCursor.heldPlayer.playerConfig;
                }
                else
                {
                    return null;
                }
            }
        }
    }

    private PlayerConfig HoverPlayerConfig
    {
        get
        {
            if (GUIManager.Instance.currentInputMode == InputMode.Gamepad)
            {
                if (gamePadCursor.selectedPlayer != null)
                {
                    return gamePadCursor.selectedPlayer.playerConfig;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (mouseCursor.hoverPlayer != null)
                {
                    return mouseCursor.hoverPlayer.playerConfig;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
