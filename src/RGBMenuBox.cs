/*
 * Wraps an RGBBox in a titled menu panel. Init sets the upper-case title, initialises the box with
 * a starting colour and listens to every bar's select and deselect events. Selecting any bar
 * highlights the title and background sprite and re-raises OnSelected. Deselecting restores them
 * and raises OnDeselected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RGBMenuBox : MonoBehaviour
{
    public Image background;
    public Text titleLabel;

    public RGBBox rgbBox;

    public event Action OnSelected;
    public event Action OnDeselected;

    public void Init(string title, Color color)
    {
        titleLabel.text = title.ToUpper();

        rgbBox.Init();
        rgbBox.SetValue(color);

        for (int i = 0; i < rgbBox.bars.Length; i++)
        {
            rgbBox.bars[i].OnSelected += HandleOnBarSelected;
            rgbBox.bars[i].OnDeselected += HandleOnBarDeselected;
        }
    }

    public void SetRandomColor(List<Color> colorList)
    {
        // The integer Random.Range excludes its upper bound, so index stays between 0 and Count-1.
        // An empty list gives index 0, and the lookup then throws.
        int index = UnityEngine.Random.Range(0, colorList.Count);
        Color randomColor = colorList[index];
        rgbBox.SetValue(randomColor);
    }

    private void HandleOnBarSelected()
    {
        titleLabel.color = ColorPalette.menuHighlight;
        background.sprite = Singleton<UIMenuDatabase>.Instance.highlightedMenuBox;

        if (OnSelected != null)
        {
            OnSelected();
        }
    }

    private void HandleOnBarDeselected()
    {
        titleLabel.color = Color.white;
        background.sprite = Singleton<UIMenuDatabase>.Instance.normalMenuBox;

        if (OnDeselected != null)
        {
            OnDeselected();
        }
    }
}
