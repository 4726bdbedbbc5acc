/*
 * Wraps a Unity Button so that clicks reach onClick only while the button is marked active.
 * Keyboard or gamepad selection and pointer hover are folded into one pair of virtual hooks,
 * OnSelectOrEnter and OnDeselectOrExit. Awake wires the Button's click to onButtonClick.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIButton : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    public event Action onClick;
    public event Action OnSelected;

    public Text ButtonText;
    public Color normalTextColor = Color.white;
    public Color highlightedTextColor = ColorPalette.menuHighlight;
    public Color disabledTextColor = Color.grey;

    public bool isActive { get; private set; } = true;

    protected virtual void Awake()
    {
        button.onClick.AddListener(onButtonClick);
    }

    public Button button
    {
        // Looked up on each access. RequireComponent keeps a Button on the object.
        get { return GetComponent<Button>(); }
    }

    public string Text
    {
        get { return ButtonText.text; }
    }

    public void SetText(string text)
    {
        ButtonText.text = text;
    }

    public virtual void SetActive(bool isActive)
    {
        this.isActive = isActive;
        button.interactable = isActive;
    }

    public virtual void onButtonClick()
    {
        // onButtonClick is public, so a direct call while inactive is dropped here as well as by
        // the non-interactable Button.
        if (!isActive) return;
        if (onClick != null) onClick();
    }

    public virtual void OnSelectOrEnter()
    {
        if (OnSelected != null) OnSelected();
    }

    /// <summary>
    /// Empty in the base, for subclasses to fill.
    /// </summary>
    public virtual void OnDeselectOrExit()
    {
    }

    void ISelectHandler.OnSelect(BaseEventData eventData)
    {
        OnSelectOrEnter();
    }

    void IDeselectHandler.OnDeselect(BaseEventData eventData)
    {
        OnDeselectOrExit();
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        OnSelectOrEnter();
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        OnDeselectOrExit();
    }
}
