/*
 * One player card in the formation menu. Init fills in the head and name and links the card to the
 * shared mouse cursor. Pointer and selection events tint the name, record hover on the cursor and
 * raise events; a pointer press asks the cursor to hold the card. UpdateLayoutPosition claims a
 * slot and either jumps there or tweens toward it in Update, and the tween pauses while the cursor
 * drags this card. The navigation helpers switch the Selectable between automatic mode and
 * explicit left and right links.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FormationMenuPlayer : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    /// <summary>
    /// The fraction of the remaining distance covered per second, clamped to 1 per frame; at 60 fps
    /// each frame moves about a sixth of the way.
    /// </summary>
    private const float TweenSpeed = 10f;

    public event Action<FormationMenuPlayer> OnMouseEnter;
    public event Action<FormationMenuPlayer> OnMouseLeave;
    public event Action<FormationMenuPlayer> OnSelected;
    public event Action<FormationMenuPlayer> OnDeselected;

    public Selectable selectable;
    public PlayerHead_UI playerHead;
    public Text nameLabel;
    public GameObject selectedFrame;

    public int index { get; private set; }
    public PlayerConfig playerConfig { get; private set; }

    private FormationMenuCursor cursor;
    private Transform targetTransform;
    private bool inTween;

    public void Init(Transform inFieldTransform, Transform dragTransform, FormationMenuCursor cursor, int index, TeamConfig teamConfig, bool useAwayKit, PlayerConfig playerConfig)
    {
        this.cursor = cursor;
        this.index = index;
        this.playerConfig = playerConfig;
        playerHead.Init(teamConfig, playerConfig, useAwayKit);
        nameLabel.text = playerConfig.ShortName.ToUpper();
        SetSelected(false);
    }

    private void Update()
    {
        // While the mouse holds this card, the cursor positions it. inTween stays set during that
        // time, so the tween resumes once the card is dropped.
        if (!inTween || cursor.heldPlayer == this) return;
        transform.position = Vector3.Lerp(transform.position, targetTransform.position, Mathf.Clamp01(Time.deltaTime * TweenSpeed));
        // The tween stops once the card is within 0.1 units (squared distance 0.01), without
        // snapping the last bit.
        inTween = (transform.position - targetTransform.position).sqrMagnitude > 0.01f;
    }

    public void UpdateIndex(int index)
    {
        this.index = index;
    }

    public void UpdateLayoutPosition(FormationLayoutPosition layoutPosition, bool tweenToPosition)
    {
        // Only this slot is written; any slot the card held before keeps its reference until
        // something reassigns it.
        layoutPosition.formationPlayer = this;
        targetTransform = layoutPosition.transform;
        inTween = tweenToPosition;
        // Without a tween the card snaps to the slot immediately and inTween stays false.
        if (!tweenToPosition) transform.position = targetTransform.position;
    }

    public void UpdateNavigation()
    {
        // Assigning a whole new struct drops any explicit links set by the methods below.
        selectable.navigation = new Navigation { mode = Navigation.Mode.Automatic };
    }

    public void UpdateNavigationOnRight(Selectable other)
    {
        // Navigation is a struct, so it is copied, edited and written back. In Explicit mode only
        // the directions that have been set lead anywhere.
        Navigation navigation = selectable.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnRight = other;
        selectable.navigation = navigation;
    }

    public void UpdateNavigationOnLeft(Selectable other)
    {
        Navigation navigation = selectable.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnLeft = other;
        selectable.navigation = navigation;
    }

    public void SetSelected(bool isSelected)
    {
        selectedFrame.SetActive(isSelected);
    }

    public void OnDeselectOrExit()
    {
        // Shared by deselect and pointer exit; only the name tint is reset, and the selection
        // frame is handled by SetSelected.
        nameLabel.color = Color.white;
    }

    public void OnSelect(BaseEventData eventData)
    {
        nameLabel.color = ColorPalette.menuHighlight;
        if (OnSelected != null) OnSelected(this);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        OnDeselectOrExit();
        if (OnDeselected != null) OnDeselected(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        nameLabel.color = ColorPalette.menuHighlight;
        cursor.hoverPlayer = this;
        if (OnMouseEnter != null) OnMouseEnter(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnDeselectOrExit();
        // Clears hover only if it still points at this card, so a neighbour's enter event that
        // fired first is kept.
        if (cursor.hoverPlayer == this) cursor.hoverPlayer = null;
        if (OnMouseLeave != null) OnMouseLeave(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A mouse press starts a drag; the cursor ignores it in gamepad mode or while disabled.
        cursor.Hold(this);
    }
}
