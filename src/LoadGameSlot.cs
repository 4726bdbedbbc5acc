/*
 * A save slot row with load and delete buttons that reports each click by its slot index.
 */
using System;
using UnityEngine;

public class LoadGameSlot : MonoBehaviour
{
    public LoadCompetitionButton LoadButton;
    public UIButton DeleteButton;

    public event Action<int> OnLoadButtonClick;
    public event Action<int> OnDeleteButtonClick;

    private int index;

    public void Init(int index, CompetitionType competitionType)
    {
        this.index = index;
        LoadButton.Init(index, competitionType);
        // Delete is shown only when the load button reports an existing save rather than a new
        // game.
        DeleteButton.gameObject.SetActive(!LoadButton.isNewGame);

        // Removing before adding keeps exactly one subscription even when Init runs again on the
        // same slot.
        LoadButton.onClick -= HandleOnLoadButtonClick;
        LoadButton.onClick += HandleOnLoadButtonClick;
        DeleteButton.onClick -= HandleOnDeleteButtonClick;
        DeleteButton.onClick += HandleOnDeleteButtonClick;
    }

    private void HandleOnLoadButtonClick()
    {
        if (OnLoadButtonClick != null) OnLoadButtonClick(index);
    }

    private void HandleOnDeleteButtonClick()
    {
        if (OnDeleteButtonClick != null) OnDeleteButtonClick(index);
    }
}
