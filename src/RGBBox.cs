/*
 * Combines three RGBBar channels into one colour: red, green and blue in bars 0 to 2. Init wires
 * every bar's OnChanged to this box. Each change repaints all three bar gradients and raises
 * onColorChanged with the combined colour.
 */
using System;
using UnityEngine;

public class RGBBox : MonoBehaviour {
	public RGBBar[] bars;

    public event Action<Color> onColorChanged;

	public void Init()
	{
		bars[0].init();
		bars[1].init();
		bars[2].init();

		bars[0].OnChanged += onChanged;
		bars[1].OnChanged += onChanged;
		bars[2].OnChanged += onChanged;

		updateBarColors();
	}

    public void SetValue(Color color)
    {
        bars[0].setValue(color.r);
        bars[1].setValue(color.g);
        bars[2].setValue(color.b);

        updateBarColors();
    }

	private void onChanged(float value)
	{
		updateBarColors();

        if (onColorChanged != null)
        {
            onColorChanged(color);
        }
	}

	private void updateBarColors()
	{
		// Each bar's gradient varies only its own channel from 0 to 1 and holds the other two at
		// their current values. For example, with g=0.2 and b=0.4, the red bar runs from
		// (0,0.2,0.4) to (1,0.2,0.4).
		Color color1 = new Color(0f, bars[1].colorValue, bars[2].colorValue);
		Color color2 = new Color(1f, bars[1].colorValue, bars[2].colorValue);
		Color color3 = new Color(bars[0].colorValue, 0f, bars[2].colorValue);
		Color color4 = new Color(bars[0].colorValue, 1f, bars[2].colorValue);
		Color color5 = new Color(bars[0].colorValue, bars[1].colorValue, 0f);
		Color color6 = new Color(bars[0].colorValue, bars[1].colorValue, 1f);

		bars[0].updateColor(color1, color2);
		bars[1].updateColor(color3, color4);
		bars[2].updateColor(color5, color6);
	}

	public Color color
	{
		get { return new Color(bars[0].colorValue, bars[1].colorValue, bars[2].colorValue); }
	}
}
