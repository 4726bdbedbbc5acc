/*
 * Shows a floating text value in a given colour. Every frame after animation, LateUpdate
 * overwrites only the label's alpha with the serialized alpha field, so animating that field fades
 * the text while keeping its colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FloatNumber : MonoBehaviour
{
    [SerializeField]
    public float alpha;

    public TextMeshPro numberLabel;

    public void Init(string value, Color color)
    {
        this.numberLabel.text = value;
        numberLabel.color = color;
    }

    void LateUpdate()
    {
        this.numberLabel.color = CustomColor.SetAlpha(this.numberLabel.color, this.alpha);
    }
}
