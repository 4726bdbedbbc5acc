/*
 * A selectable menu box that steps through ColorPalette.SkinColorList with left and right buttons.
 * It mirrors the choice in a SkinPalette and raises OnSkinColorChanged. Init finds the given color
 * in the list, and every change goes through SetIndex, which wraps the index, moves the palette
 * and fires the event. Selection events recolor the title and background. Under gamepad input, the
 * arrows show only while the box is selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreateTeamMenu_SkinColor : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public event Action<Color> OnSkinColorChanged;

    public Image background;

    public UIButton leftButton;
    public UIButton rightButton;

    public Text titleLabel;

    public SkinPalette skinPalette;

    int colorIndex;
    bool isBoxActive;

    public void Init(Color skinColor)
    {
        colorIndex = 0;
        isBoxActive = false;

        // The palette is initialised before the color search because SetIndex below moves it.
        skinPalette.Init();

        for (int i = 0; i < ColorPalette.SkinColorList.Count; i++)
        {
            var color = ColorPalette.SkinColorList[i];
            // Uses exact Color equality. If no entry matches, colorIndex stays 0 and neither the
            // palette nor the event is updated.
            if (skinColor == color)
            {
                // This raises OnSkinColorChanged, but only to handlers attached before Init.
                SetIndex(i);
                break;
            }
        }

        titleLabel.text = LocalisationManager.Retrieve("skinColor").ToUpper();

        leftButton.onClick += HandleOnLeftButtonClicked;
        rightButton.onClick += HandleOnRightButtonClicked;
    }

    public Color CurrentSkinColor
    {
        get { return ColorPalette.SkinColorList[colorIndex]; }
    }

    public void SetRandomIndex()
    {
        int index = UnityEngine.Random.Range(0, ColorPalette.SkinColorList.Count);
        SetIndex(index);
    }

    public void OnSelect(BaseEventData eventData)
    {
        isBoxActive = true;
        HandleInputModeChange(GUIManager.Instance.currentInputMode);

        titleLabel.color = ColorPalette.menuHighlight;
        background.sprite = Singleton<UIMenuDatabase>.Instance.highlightedMenuBox;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isBoxActive = false;
        HandleInputModeChange(GUIManager.Instance.currentInputMode);

        titleLabel.color = Color.white;
        background.sprite = Singleton<UIMenuDatabase>.Instance.normalMenuBox;
    }

    void SetIndex(int index)
    {
        colorIndex = index;
        // One-step wrap for the arrows: -1 goes to the last color and Count goes to 0.
        if (colorIndex < 0)
        {
            colorIndex = ColorPalette.SkinColorList.Count - 1;
        }
        if (colorIndex > ColorPalette.SkinColorList.Count - 1)
        {
            colorIndex = 0;
        }

        skinPalette.SetIndex(colorIndex);
        if (OnSkinColorChanged != null)
        {
            OnSkinColorChanged(CurrentSkinColor);
        }
    }

    void HandleOnLeftButtonClicked()
    {
        SetIndex(colorIndex - 1);
    }

    void HandleOnRightButtonClicked()
    {
        SetIndex(colorIndex + 1);
    }

    public void HandleInputModeChange(InputMode inputMode)
    {
        // With a gamepad the arrows follow isBoxActive; with any other input they always show.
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
