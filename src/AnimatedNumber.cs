/*
 * Rolls a text label through random numbers for one second before settling on a given value,
 * keeping a trailing percent sign if the label had one when Init ran.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedNumber : MonoBehaviour
{
    public const float rollDuration = 1f;

    public Text label;

    private string suffix;

    public void Init()
    {
        suffix = label.text.EndsWith("%") ? "%" : "";
    }

    public void SetRandom(int min, int max, int random)
    {
        StopAllCoroutines();
        StartCoroutine(Roll(min, max, random));
    }

    private IEnumerator Roll(int min, int max, int random)
    {
        for (float t = 0f; t < rollDuration; t += Time.deltaTime)
        {
            // The upper bound is max + 1 because the int upper bound of Range is exclusive.
            label.text = Random.Range(min, max + 1) + suffix;
            yield return null;
        }
        label.text = random + suffix;
    }
}
