/*
 * Mouse drag-and-drop for formation players. Hold reparents the pressed player under a drag
 * transform. Update, which its owner must call each frame, keeps that player under the mouse. On
 * left-button release, Update moves the player back under the field transform and raises OnDrop
 * with the target. hoverPlayer is written by the players' pointer events.
 */
using System;
using UnityEngine;

public class FormationMenuCursor
{
    public event Action<FormationMenuPlayer> OnDrop;

    public FormationMenuPlayer heldPlayer { get; private set; }
    public FormationMenuPlayer hoverPlayer;

    private readonly Transform inFieldTransform;
    private readonly Transform dragTransform;
    private bool isActive = true;

    public FormationMenuCursor(Transform inFieldTransform, Transform dragTransform)
    {
        this.inFieldTransform = inFieldTransform;
        this.dragTransform = dragTransform;
    }

    public void Hold(FormationMenuPlayer player)
    {
        // Holding is ignored while the cursor is disabled or while the gamepad is the current
        // input mode.
        if (!isActive || GUIManager.Instance.IsCurrentInputModeGamePad) return;
        heldPlayer = player;
        heldPlayer.transform.SetParent(dragTransform);
    }

    public void Update()
    {
        if (heldPlayer == null) return;

        heldPlayer.transform.position = Input.mousePosition;
        if (Input.GetMouseButtonUp(0))
        {
            FormationMenuPlayer droppedPlayer = heldPlayer;
            heldPlayer.transform.SetParent(inFieldTransform);
            // Dropping onto no player, or onto the held player itself, reports null; otherwise
            // OnDrop receives the player under the pointer.
            if (OnDrop != null) OnDrop(hoverPlayer != droppedPlayer ? hoverPlayer : null);
            heldPlayer = null;
        }
    }

    public void SetActive(bool isActive)
    {
        this.isActive = isActive;
    }

    /// <summary>
    /// The horizontal mouse position in screen pixels.
    /// </summary>
    public float CurrentPositionX
    {
        get { return Input.mousePosition.x; }
    }
}
