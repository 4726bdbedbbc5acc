/*
 * A selectable menu box that cycles through a list of string ids with left and right buttons. It
 * shows the current position as the type name plus a two-digit number. Init stores the list and
 * wires the buttons. Every index change goes through SetIndex, which wraps the index, refreshes
 * the label and raises onOptionChanged with the new id. Selection events and OnDisable switch the
 * highlight and, under gamepad input, whether the arrow buttons are shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreateTeamMenu_OptionBox : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public event Action<string> onOptionChanged;

    public Image background;

    public UIButton leftButton, rightButton;
    public Text titleLabel, valueLabel;

    /// <summary>
    /// Position in idList, kept within 0..Count-1 by SetIndex. The list must be non-empty for
    /// CurrentItemId and SetIndex to find an element.
    /// </summary>
    int idIndex;
    List<string> idList;
    string typeName;
    bool isBoxActive;

    public void Init(List<string> idList, string typeName)
    {
        this.idList = idList;
        this.typeName = typeName;
        isBoxActive = false;

        titleLabel.text = typeName.ToUpper();

        leftButton.onClick += HandleOnLeftButtonClicked;
        rightButton.onClick += HandleOnRightButtonClicked;

        UpdateOptionName();

        // Applies arrow visibility for the current input mode. Since isBoxActive is false here, a
        // gamepad user sees no arrows until the box is selected.
        HandleInputModeChange(GUIManager.Instance.currentInputMode);
    }      

    void OnDisable()
    {
        // Resets the highlight and arrows whenever the box is disabled, so a hidden box drops its
        // highlighted look.
        DoDeselect ();
    }

    public string CurrentItemId
    {
        get { return idList[idIndex]; }
    }

    public void SetRandomIndex()
    {
        // Unity's integer Range excludes the upper bound, so this yields 0..Count-1.
        int index = UnityEngine.Random.Range(0, idList.Count);
        SetIndex(index);
    }

    public void SetId(string newId)
    {
        // If newId is not in the list, the index is left as it is and no event fires.
        for (int i = 0; i < idList.Count; i++)
        {
            var id = idList[i];
            if (newId == id)
            {
                SetIndex(i);
                break;
            }
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        isBoxActive = true;
        HandleInputModeChange(GUIManager.Instance.currentInputMode);

        titleLabel.color = ColorPalette.menuHighlight;
        valueLabel.color = ColorPalette.menuHighlight;
        background.sprite = Singleton<UIMenuDatabase>.Instance.highlightedMenuBox;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        DoDeselect();
    }

    void DoDeselect()
    {
        isBoxActive = false;
        HandleInputModeChange(GUIManager.Instance.currentInputMode);

        titleLabel.color = Color.white;
        valueLabel.color = Color.white;
        background.sprite = Singleton<UIMenuDatabase>.Instance.normalMenuBox;
    }

    void UpdateOptionName()
    {
        // The shown number is one-based: index 0 with type name "Face" becomes "FACE 01". The "00"
        // format pads to two digits.
        int id = idIndex + 1;
        string name = typeName + " " + id.ToString("00");
        valueLabel.text = name.ToUpper();
    }

    void SetIndex(int index)
    {
        idIndex = index;
        // Wraps by one step only: -1 becomes the last index and Count becomes 0. Those are the
        // only out-of-range values the arrow handlers can pass.
        if (idIndex < 0)
        {
            idIndex = idList.Count - 1;
        }
        if (idIndex > idList.Count - 1)
        {
            idIndex = 0;
        }

        UpdateOptionName();

        string id = idList[idIndex];
        if (onOptionChanged != null)
        {
            onOptionChanged(id);
        }
    }

    void HandleOnLeftButtonClicked()
    {
        SetIndex(idIndex - 1);
    }

    void HandleOnRightButtonClicked()
    {
        SetIndex(idIndex + 1);
    }

    public void HandleInputModeChange(InputMode inputMode)
    {
        // With a gamepad the arrows show only on the selected box; with any other input they
        // always show.
        if (inputMode == InputMode.Gamepad)
        {
            leftButton.gameObject.SetActive(isBoxActive);
            rightButton.gameObject.SetActive(isBoxActive);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }
    }
}
