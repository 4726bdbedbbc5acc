/*
 * Lays out a scrolling vertical list of fixed-height items and keeps the selected item in view.
 * Subclasses fill itemList and then call InitList. InitList sizes the content to the item count
 * times ItemSize, places the items, hooks each item's selection to ScrollToItem and, in gamepad
 * mode, selects the first. Update scrolls with the right stick, and every scroll is clamped by
 * SetScrollPosition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class UIMenuList<T> : MonoBehaviour where T : UIMenuListItem
{
    public ScrollRect scrollRect;

    protected List<T> itemList = new List<T>();

    private InputController inputController;
    private bool isMenuEnabled = true;

    protected abstract float ItemSize { get; }

    protected virtual float padScrollSpeed
    {
        get { return 10f; }
    }

    public void InitList(InputController inputController)
    {
        InitList(inputController, true);
    }

    public void InitList(InputController inputController, bool setFirstItemSelected)
    {
        this.inputController = inputController;

        // For example, 8 items of size 40 give a content height of 320.
        scrollRect.content.sizeDelta = scrollRect.content.sizeDelta.SetY(itemList.Count * ItemSize);
        Custom.CustomLayout.CreateVerticalLayout(scrollRect.content, itemList, ItemSize, 0f);

        foreach (T item in itemList)
        {
            // Each lambda captures its own local copy of the item.
            T listItem = item;
            listItem.OnSelected += () => ScrollToItem(listItem);
        }

        if (setFirstItemSelected && itemList.Count > 0 && GUIManager.Instance.IsCurrentInputModeGamePad)
        {
            EventSystem.current.SetSelectedGameObject(itemList[0].gameObject);
        }
    }

    public void ClearList()
    {
        foreach (T item in itemList)
        {
            Destroy(item.gameObject);
        }
        itemList.Clear();
    }

    public virtual void SetMenuEnabled(bool isEnabled)
    {
        isMenuEnabled = isEnabled;
    }

    private void Update()
    {
        if (!isMenuEnabled || inputController == null) return;

        float axis = inputController.GetAxis(InputController.AxisName.RVertical);
        if (axis != 0f)
        {
            // An axis of 1 with speed 10 lowers the position by 10 each frame, toward the top of
            // the list.
            SetScrollPosition(scrollRect.content.anchoredPosition.y - axis * padScrollSpeed);
        }
    }

    private void ScrollToItem(T item)
    {
        float top = itemList.IndexOf(item) * ItemSize;
        float position = scrollRect.content.anchoredPosition.y;
        // With ItemSize 40, a viewport of 100 and position 0, item 3 spans 120 to 160. It lies
        // below the view, so the position becomes 60 and the item sits at the bottom edge. An item
        // above the view is aligned to the top.
        if (top < position)
        {
            SetScrollPosition(top);
        }
        else if (top + ItemSize > position + ViewportHeight)
        {
            SetScrollPosition(top + ItemSize - ViewportHeight);
        }
    }

    private void SetScrollPosition(float position)
    {
        // When the content is shorter than the viewport, Max pins the range to 0.
        float maxPosition = Mathf.Max(0f, scrollRect.content.sizeDelta.y - ViewportHeight);
        scrollRect.content.anchoredPosition = scrollRect.content.anchoredPosition.SetY(Mathf.Clamp(position, 0f, maxPosition));
    }

    private float ViewportHeight
    {
        get { return scrollRect.GetComponent<RectTransform>().sizeDelta.y; }
    }
}
