/*
 * Shared base for the ability pickers of the action menu. InitAbilities must run first. It stores
 * the board and the player, keeps the player's abilities of the asked type that are available now,
 * rebuilds one list item per ability, shows the menu and preselects the first ability. A click on
 * an item calls SelectAbility, which finds the ability by id and lets the subclass react through
 * OnAbilityChanged.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the PlayerActionMenu parts where the player uses one of his available abilities of a type;
/// they are listed as ListBoxItems (name, power, SP and AP) and a click on one chooses it.
/// </summary>
public abstract class ActionAbilityMenu : MonoBehaviour
{
	protected const float ItemSize = 30f;

	public GameObject abilityItemPrefab;
	public RectTransform abilityListContent;

	public AbilityData currentAbility { get; private set; }

	protected Board board;
	protected Player player;
	protected List<AbilityData> abilityList;

	private List<ListBoxItem> abilityItemList = new List<ListBoxItem>();

	protected void InitAbilities(Board board, Player player, string abilityType)
	{
		this.board = board;
		this.player = player;

		abilityList = new List<AbilityData>();
		foreach (UserPlayerAbility playerAbility in player.playerConfig.playerCondition.RetrieveAbilities(abilityType, false))
		{
			AbilityData abilityData = AbilityDatabase.RetrieveAbilityData(playerAbility.abilityId);
			if (player.IsSpecialAbilityAvailable(abilityData))
			{
				abilityList.Add(abilityData);
			}
		}

		// The old items are destroyed first, so opening the menu again does not stack up rows.
		ClearItems(abilityItemList);
		for (int i = 0; i < abilityList.Count; i++)
		{
			ListBoxItem abilityItem = Instantiate(abilityItemPrefab).GetComponent<ListBoxItem>();
			abilityItem.Init(player, abilityList[i], i);
			abilityItem.OnItemClick += SelectAbility;
			abilityItemList.Add(abilityItem);
		}
		Custom.CustomLayout.CreateVerticalLayout(abilityListContent, abilityItemList, ItemSize, 0f);

		gameObject.SetActive(true);
		// With no available ability this stays null; ActionAbilitiesMenu checks this before it
		// shows a cursor.
		currentAbility = abilityList.Count > 0 ? abilityList[0] : null;
	}

	public void SelectAbility(string abilityId)
	{
		// Find returns null for an id that is not in the list.
		currentAbility = abilityList.Find(abilityData => abilityData.id == abilityId);
		OnAbilityChanged();
	}

	protected abstract void OnAbilityChanged();

	protected static void ClearItems<T>(List<T> itemList) where T : Component
	{
		foreach (T item in itemList)
		{
			Destroy(item.gameObject);
		}
		itemList.Clear();
	}
}
