/*
 * Small UI helpers. One gives a rough label width of half the font size per character, so 10
 * characters at size 20 give 100. The other tells whether the pointer is over UI.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UIUtil
{
    public static float CalculateLabelWidth(Text label, string text)
    {
        return text.Length * label.fontSize * 0.5f;
    }

    public static bool IsPointerOverGameObject()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
