/// <summary>
/// A thin static front over GameDataManager for equipped items. Equipping and unequipping change
/// only the in-memory slot, since both pass forceSave as false, so Save must be called afterwards
/// to persist them. RetrieveEquippedItem turns the stored item id into ItemData through
/// ItemDatabase, or returns null when nothing of that type is equipped.
/// </summary>
public class ItemStore
{
    public static void EquipItem(string gameSaveId, string playerId, string itemId, string itemTypeId)
    {
        Singleton<GameDataManager>.Instance.UpdatePlayerItemData(gameSaveId, playerId, itemTypeId, itemId, false);
    }

    public static void UnequipItem(string gameSaveId, string playerId, string itemType)
    {
        Singleton<GameDataManager>.Instance.DeletePlayerItemData(gameSaveId, playerId, itemType, false);
    }

    public static ItemData RetrieveEquippedItem(string gameSaveId, string playerId, string itemType)
    {
        string itemId = Singleton<GameDataManager>.Instance.RetrievePlayerItemData(gameSaveId, playerId, itemType);
        if (string.IsNullOrEmpty(itemId))
        {
            return null;
        }

        return ItemDatabase.RetrieveItemData(itemId);
    }

    public static void Save(string gameSaveId)
    {
        Singleton<GameDataManager>.Instance.Save(gameSaveId);
    }
}
