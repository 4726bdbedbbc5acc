/*
 * Builds a scrollable debug list with one row per item returned by the item database. Each row is
 * made from the prefab and initialised with its item data. The rows are then stacked vertically
 * inside the scroll view's content.
 */
using System.Collections.Generic;
using Custom;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class DebugItemListMenu : UIMenu
{
    private const float itemSize = 65f;

    public GameObject listItemPrefab;
    public UIButton backButton;
    public UnityEngine.UI.ScrollRect scrollRect;

    private List<ItemData> itemDataList;
    private List<DebugItemListMenu_ListItem> itemList;

    public void Init()
    {
        itemList = new List<DebugItemListMenu_ListItem>();

        itemDataList = ItemDatabase.RetrieveItemDataList();

        for (int i = 0; i < itemDataList.Count; i++)
        {
            DebugItemListMenu_ListItem item = Instantiate(listItemPrefab).GetComponent<DebugItemListMenu_ListItem>();
            item.init(itemDataList[i]);
            itemList.Add(item);
        }

        RectTransform contentRect = scrollRect.content.GetComponent<RectTransform>();
        // The content height fits every row at the fixed 65-unit step, so 10 items give a height
        // of 650 and the scroll range covers the whole list.
        float rectHeight = itemList.Count * itemSize;
        contentRect.sizeDelta = contentRect.sizeDelta.SetY(rectHeight);
        CustomLayout.CreateVerticalLayout<DebugItemListMenu_ListItem>(contentRect, itemList, itemSize, 0f);
    }

}
