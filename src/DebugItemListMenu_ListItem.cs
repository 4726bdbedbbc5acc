/*
 * One debug row that shows an item's name and the count held by the current save, with plus and
 * minus buttons that change the count. Every change is written to the user data store and saved
 * immediately.
 */
using System;
using Custom;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class DebugItemListMenu_ListItem : MonoBehaviour
{
    public Text itemNameLabel;
    public Text itemCountLabel;

    public UIButton plusButton;
    public UIButton minusButton;

    private int numItems;
    private ItemData itemData;

    /// <summary>
    /// Call this once per row, because each call subscribes the button handlers again with +=.
    /// </summary>
    public void init(ItemData itemData)
    {
        this.itemData = itemData;
        this.numItems = UserDataStore.RetrieveUserItemCount(GameConfig.gameSaveId, itemData.id);
        UpdateNumItems();

        plusButton.onClick += HandleOnPlusButtonClick;
        minusButton.onClick += HandleOnMinusButtonClick;
    }

    private void HandleOnPlusButtonClick()
    {
        numItems++;
        UpdateNumItems();
    }

    private void HandleOnMinusButtonClick()
    {
        numItems--;
        // The count floors at zero, so pressing minus at 0 still stores 0.
        if (numItems < 0)
        {
            numItems = 0;
        }
        UpdateNumItems();
    }

    /// <summary>
    /// This saves on every call, including the first one from init, so opening the list writes each
    /// current count back unchanged.
    /// </summary>
    private void UpdateNumItems()
    {
        itemNameLabel.text = itemData.name.ToUpper();
        itemCountLabel.text = numItems.ToString();
        UserDataStore.SetUserItemCount(GameConfig.gameSaveId, itemData.id, numItems);
        UserDataStore.Save(GameConfig.gameSaveId);
    }
}
