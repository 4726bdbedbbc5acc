/*
 * Controls one colour-channel slider, showing its value as a 0–1 fraction, a 0–255 label and an
 * arrow over a 250-unit bar. setValue keeps the slider, arrow and label in step, and onValueChange
 * does the same and then raises OnChanged. Selecting or deselecting recolours the bar and notifies
 * listeners only while a gamepad is the input mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RGBBar : MonoBehaviour {
	public Text titleLabel;
	public Text valueLabel;

	public GameObject bar;

	public Slider slider;
	public Image background;
	public Transform arrow;

	const int minValue = 0;
	const int maxValue = 255;
	const float sizex = 250;

	float barScaleX;
	float barScaleY;
	float normValue;
	int value1;
	int value2;

	public event Action OnSelected;
	public event Action OnDeselected;
	public event Action<float> OnChanged;
	
	// Public
	public void init()
	{
		normValue = 0.5f;

		float displayValue = Mathf.FloorToInt(normValue * maxValue);

		valueLabel.text = displayValue.ToString();

		arrow.localPosition = new Vector3(-125f+sizex*normValue , arrow.localPosition.y, arrow.localPosition.z);
	}
	
	public void updateColor(Color color1, Color color2)
	{
		ColorPalette.setHorizontalGradient(bar, color1, color2);
	}
	
	public float colorValue
	{
		get {  return normValue; }
	}
	
	public void setValue(float value)
	{
		normValue = value;

		slider.normalizedValue = normValue;

		// The arrow's x runs from -125 at 0 to +125 at 1. For example, 0.5 gives -125 + 125 = 0,
		// the middle of the bar.
		arrow.localPosition = new Vector3(-125f + sizex*normValue, arrow.localPosition.y, arrow.localPosition.z);

		// The label shows normValue × 255 rounded down. For example, 0.5 gives 127.5, which shows
		// as 127, and 1 shows as 255.
		float displayValue = Mathf.FloorToInt(normValue * maxValue);

		valueLabel.text = displayValue.ToString();
	}

	// Event handling

	public void onValueChange(float value)
	{
		setValue(value);

		if (OnChanged != null)
		{
			OnChanged (value);
		}
	}

	public void OnSelect()
	{
		if (GUIManager.Instance.IsCurrentInputModeGamePad)
		{
			titleLabel.color = ColorPalette.menuHighlight;
			valueLabel.color = ColorPalette.menuHighlight;
			background.color = ColorPalette.menuHighlight;

			if (OnSelected != null)
			{
				OnSelected ();
			}
		}
	}

	public void OnDeselect()
	{
		if (GUIManager.Instance.IsCurrentInputModeGamePad)
		{
			titleLabel.color = Color.white;
			valueLabel.color = Color.white;
			background.color = Color.white;

			if (OnDeselected != null)
			{
				OnDeselected ();
			}
		}
	}
}
