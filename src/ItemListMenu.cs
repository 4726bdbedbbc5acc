/*
 * Shows a player's owned items of one type (boots, gloves or accessories) and lets the user equip
 * or unequip them, with the player's parameter readout kept current. Init stores the team and
 * player, wires three type buttons to ShowItemList and opens on boots. ShowItemList rebuilds the
 * whole list from save data each time: it destroys the previous objects, then adds a button per
 * owned item and an ability row for items that have one. It then hands their transforms to the
 * vertical list. A click toggles equip state in ItemStore, saves, refreshes the player's condition
 * and rebuilds the list for the stored item type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemListMenu : UIMenu
{
    public Text title;
    public Text playerNameLabel;
    public Text paramsLabel;
    public StringDataButton bootsButton;
    public StringDataButton glovesButton;
    public StringDataButton accessoriesButton;
    public VerticalList itemList;
    public GameObject itemButtonPrefab;
    public GameObject abilityTpItemPrefab;
    public PadButton backButton;

    /// <summary>
    /// Every object made for the current list, item buttons and ability rows alike, kept so the
    /// next rebuild can destroy them.
    /// </summary>
    private readonly List<GameObject> itemObjectList = new List<GameObject>();
    private TeamConfig teamConfig;
    private PlayerConfig playerConfig;
    /// <summary>
    /// The item type shown now; OnItemButtonClick uses it both to equip and to rebuild the same
    /// list.
    /// </summary>
    private string itemType;

    public void Init(TeamConfig teamConfig, PlayerConfig playerConfig)
    {
        this.teamConfig = teamConfig;
        this.playerConfig = playerConfig;

        title.text = LocalisationManager.Retrieve("items").ToUpper();
        playerNameLabel.text = playerConfig.FullName.ToUpper();

        InitItemTypeButton(bootsButton, ItemTypeId.boots);
        InitItemTypeButton(glovesButton, ItemTypeId.gloves);
        InitItemTypeButton(accessoriesButton, ItemTypeId.accessories);

        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
        backButton.onClick += App.Instance.Back;

        // Boots is the type shown when the menu first opens.
        ShowItemList(ItemTypeId.boots);

        SetInitialSelectedUIElement(bootsButton.gameObject);
    }

    private void InitItemTypeButton(StringDataButton button, string itemType)
    {
        button.SetText(LocalisationManager.Retrieve(itemType).ToUpper());
        button.SetData(itemType);
        // SetData stores the type string, so a click hands it straight to ShowItemList as its
        // argument.
        button.onClick += ShowItemList;
    }

    private void ShowItemList(string itemType)
    {
        this.itemType = itemType;

        // Old objects go before the rebuild; without this, switching types would stack one list on
        // another.
        foreach (GameObject itemObject in itemObjectList)
        {
            Destroy(itemObject);
        }
        itemObjectList.Clear();

        // Fetched once per rebuild to mark which row is this player's equipped item.
        ItemData equippedItem = ItemStore.RetrieveEquippedItem(GameConfig.gameSaveId, playerConfig.id, itemType);
        foreach (UserItemEquipData userItemData in UserDataStore.RetrieveItemDataListByType(GameConfig.gameSaveId, itemType))
        {
            ItemData itemData = userItemData.itemData;
            bool isEquipped = equippedItem != null && equippedItem.id == itemData.id;

            StringDataButton itemButton = Instantiate(itemButtonPrefab).GetComponent<StringDataButton>();
            // For an item owned three times with one copy in use, the label reads the item name,
            // then x3, then (1 and the localised in-use word).
            itemButton.SetText(itemData.name.ToUpper() + " x" + userItemData.count + " (" + userItemData.inUseCount + " " + LocalisationManager.Retrieve("inUse").ToUpper() + ")");
            itemButton.ButtonText.color = isEquipped ? itemButton.highlightedTextColor : itemButton.normalTextColor;
            itemButton.SetData(itemData.id);
            // A row stays clickable if it is this player's equipped item, so it can be unequipped,
            // or if a copy is free; with count 2 and inUseCount 2, an unequipped row is disabled.
            itemButton.SetActive(isEquipped || userItemData.inUseCount < userItemData.count);
            itemButton.onClick += OnItemButtonClick;
            itemObjectList.Add(itemButton.gameObject);

            // Items with an ability get an extra row right after their button, built from the
            // item's value1.
            if (itemData.HasAbility)
            {
                AbilityTpMenuItem abilityTpItem = Instantiate(abilityTpItemPrefab).GetComponent<AbilityTpMenuItem>();
                abilityTpItem.Init(playerConfig.id, itemData.value1);
                itemObjectList.Add(abilityTpItem.gameObject);
            }
        }

        // The list takes every object in creation order, ability rows included.
        itemList.init(itemObjectList.ConvertAll(itemObject => itemObject.transform));
        // Parameters are refreshed on every rebuild, so they show the equip change just made.
        UpdateParams();
    }

    /// <summary>
    /// Lists every parameter id in ParameterProgression.LinearFunction with the player's value, one
    /// per line, worked out from the team's level, max level and stat modifier.
    /// </summary>
    private void UpdateParams()
    {
        PlayerCondition playerCondition = playerConfig.playerCondition;
        List<string> paramList = new List<string>();
        foreach (string paramId in ParameterProgression.LinearFunction.Keys)
        {
            int value = playerCondition.RetrieveParam(paramId, teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier);
            paramList.Add(LocalisationManager.Retrieve(paramId).ToUpper() + " " + value);
        }
        paramsLabel.text = string.Join("\n", paramList);
    }

    /// <summary>
    /// Clicking the equipped item unequips it; any other item replaces the equipped one of the same
    /// type, and the save is then written.
    /// </summary>
    private void OnItemButtonClick(string itemId)
    {
        ItemData equippedItem = ItemStore.RetrieveEquippedItem(GameConfig.gameSaveId, playerConfig.id, itemType);
        if (equippedItem != null && equippedItem.id == itemId)
        {
            ItemStore.UnequipItem(GameConfig.gameSaveId, playerConfig.id, itemType);
        }
        else
        {
            ItemStore.EquipItem(GameConfig.gameSaveId, playerConfig.id, itemId, itemType);
        }
        ItemStore.Save(GameConfig.gameSaveId);

        // Must run before the rebuild, because UpdateParams reads its values from playerCondition.
        playerConfig.playerCondition.UpdateUserEquippedItems();
        ShowItemList(itemType);
    }
}
