/*
 * A single colour editor that cycles through three kit colour slots. The left and right buttons
 * move `kitColorIndex` with wraparound and load the slot's current colour from `menuPlayer` into
 * the box. Edits are raised through `OnColorChanged` with the slot index; the listener applies
 * them to the preview, which is where `CurrentKitColor` reads them back. With a gamepad, the arrow
 * buttons show only while the colour box is selected.
 */
using System;
using UnityEngine;

public class CreateTeamMenu_KitColorBox : MonoBehaviour
{
	const int NumKitColors = 3;
	public RGBMenuBox kitColor;
	public UIButton leftButton;
	public UIButton rightButton;

	private int kitColorIndex;
	private bool isBoxActive;
	private MenuPlayer menuPlayer;
	public event Action<int, Color> OnColorChanged;

	/// <summary>
	/// `menuPlayer` must be set before `kitColor.Init`, because `CurrentKitColor` reads from it.
	/// `SetIndex(0)` then starts the box on the first slot.
	/// </summary>
	public void Init(MenuPlayer menuPlayer)
	{
		this.menuPlayer = menuPlayer;
		isBoxActive = false;
		kitColor.Init(LocalisationManager.Retrieve("kitColor").ToUpper(), CurrentKitColor);
		kitColor.rgbBox.onColorChanged += HandleOnKitColorChanged;
		kitColor.OnSelected += HandleOnKitColorSelected;
		kitColor.OnDeselected += HandleOnKitColorDeselected;
		leftButton.onClick += onKitColorLeftButtonClicked;
		rightButton.onClick += onKitColorRightButtonClicked;
		SetIndex(0);
	}

	/// <summary>
	/// Visits slots 0, 1 and 2 in turn and randomises each from `TeamColorList`, leaving the box on
	/// the third slot.
	/// </summary>
	public void SetRandomColor()
	{
		for (int i = 0; i < NumKitColors; i++)
		{
			SetIndex(i);
			kitColor.SetRandomColor(ColorPalette.TeamColorList);
		}
	}

	private void HandleOnKitColorChanged(Color color)
	{
		if (OnColorChanged != null)
		{
			OnColorChanged(kitColorIndex, color);
		}
	}

	private void HandleOnKitColorSelected()
	{
		isBoxActive = true;
		HandleInputModeChange(GUIManager.Instance.currentInputMode);
	}

	private void HandleOnKitColorDeselected()
	{
		isBoxActive = false;
		HandleInputModeChange(GUIManager.Instance.currentInputMode);
	}

	/// <summary>
	/// Wraps at both ends: index -1 becomes 2 and index 3 becomes 0. The title shows the slot
	/// number counted from 1, so index 0 is labelled with the number 1.
	/// </summary>
	private void SetIndex(int index)
	{
		kitColorIndex = index;

		if (kitColorIndex < 0)
		{
			kitColorIndex = NumKitColors - 1;
		}

		if (kitColorIndex > NumKitColors - 1)
		{
			kitColorIndex = 0;
		}

		string title = LocalisationManager.Retrieve("kitColor") + " " + (kitColorIndex + 1);
		kitColor.titleLabel.text = title.ToUpper();
		kitColor.rgbBox.SetValue(CurrentKitColor);
	}

	private void onKitColorLeftButtonClicked()
	{
		SetIndex(kitColorIndex - 1);
	}

	private void onKitColorRightButtonClicked()
	{
		SetIndex(kitColorIndex + 1);
	}

	/// <summary>
	/// With a gamepad, the arrows follow `isBoxActive`; with any other input mode they are always
	/// shown.
	/// </summary>
	public void HandleInputModeChange(InputMode inputMode)
	{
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

	private Color CurrentKitColor
	{
		get
		{
			return menuPlayer.kitSpriteList[kitColorIndex].color;
		}
	}
}
