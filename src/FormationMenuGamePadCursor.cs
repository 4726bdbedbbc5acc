/*
 * Gamepad counterpart for picking and placing formation players, driven by the UI event system's
 * selection. Each Update finds which listed player is selected. Button1 on a player first holds
 * it: the player is highlighted, a head marker is shown and OnSelect is raised. A second Button1
 * releases the player and raises OnAccept with the held and target players. Button2 while holding
 * releases the player and raises OnCancel. While a player is held, the head marker follows the
 * current selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class FormationMenuGamePadCursor
{
    public event Action<FormationMenuPlayer, FormationMenuPlayer> OnAccept;
    public event Action<FormationMenuPlayer> OnSelect;
    public event Action<FormationMenuPlayer, FormationMenuPlayer> OnCancel;

    public FormationMenuPlayer heldPlayer { get; private set; }
    public FormationMenuPlayer selectedPlayer { get; private set; }

    /// <summary>
    /// The list is kept by reference, so players the owner adds or removes are seen on the next
    /// Update.
    /// </summary>
    private readonly List<FormationMenuPlayer> playerList;
    private readonly GameObject head;
    private bool isActive = true;

    public FormationMenuGamePadCursor(List<FormationMenuPlayer> playerList, Transform dragTransform, GameObject headPrefab)
    {
        this.playerList = playerList;
        // The marker is created once under the drag transform and stays hidden until a player is
        // held.
        head = UnityEngine.Object.Instantiate(headPrefab, dragTransform);
        head.SetActive(false);
    }

    public void Update()
    {
        // Does nothing unless the cursor is active and the input mode is gamepad, so mouse use
        // never changes the held state here.
        if (!isActive || !GUIManager.Instance.IsCurrentInputModeGamePad) return;

        GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
        // Null when the selected object is not one of the listed players; Button1 is then ignored.
        selectedPlayer = playerList.Find(player => player.gameObject == selectedObject);
        if (heldPlayer != null && selectedPlayer != null)
        {
            head.transform.position = selectedPlayer.transform.position;
        }

        InputController inputController = GUIManager.Instance.inputController;
        if (inputController.GetButtonDown(InputController.ButtonName.Button1) && selectedPlayer != null)
        {
            if (heldPlayer == null)
            {
                heldPlayer = selectedPlayer;
                heldPlayer.SetSelected(true);
                head.SetActive(true);
                if (OnSelect != null) OnSelect(heldPlayer);
            }
            else
            {
                FormationMenuPlayer player = Release();
                // Pressing Button1 twice on the same card passes that player as both the held and
                // the target argument.
                if (OnAccept != null) OnAccept(player, selectedPlayer);
            }
        }
        else if (inputController.GetButtonDown(InputController.ButtonName.Button2) && heldPlayer != null)
        {
            FormationMenuPlayer player = Release();
            // Cancelling needs no selection, so selectedPlayer can be null here.
            if (OnCancel != null) OnCancel(player, selectedPlayer);
        }
    }

    private FormationMenuPlayer Release()
    {
        // Clears the highlight, hides the marker and empties heldPlayer before the event is
        // raised, so handlers see no player held.
        FormationMenuPlayer player = heldPlayer;
        player.SetSelected(false);
        head.SetActive(false);
        heldPlayer = null;
        return player;
    }

    public void SetActive(bool isActive)
    {
        this.isActive = isActive;
    }

    public float CurrentPositionX
    {
        // Falls back to 0 when no listed player is selected.
        get { return selectedPlayer != null ? selectedPlayer.transform.position.x : 0f; }
    }
}
