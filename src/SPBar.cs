/*
 * Fills a labelled bar with value over max; e.g. 30/120 gives 0.25, and a max of 0 or less leaves
 * it empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SPBar : MonoBehaviour
{
    public Text titleLabel;
    public Text valueLabel;
    public Image bar;

    public void Init(string title, int value, int max)
    {
        titleLabel.text = title;
        valueLabel.text = value + "/" + max;
        bar.fillAmount = max > 0 ? (float)value / max : 0f;
    }
}
