/*
 * Scrollable list of a player's abilities. Init rebuilds the items from UserPlayerAbility entries,
 * skipping basic abilities, and shows a "no abilities" label when none remain. ShowEmpty clears
 * the list and hides that label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeFormationMenu_AbilityList : UIMenuList<ChangeFormationMenu_AbilityItem>
{
    public Text noAbilitiesLabel;

    public GameObject abilityItemPrefab;

    #region IMPLEMENTATIONS

    protected override float ItemSize
    {
        get { return 30; }
    }

    #endregion

    protected override float padScrollSpeed
    {
        get
        {
            return 25f;
        }
    }

    public void Init(List<UserPlayerAbility> abilityList)
    {
        noAbilitiesLabel.text = LocalisationManager.Retrieve("noAbilities").ToUpper();

        ClearList();

        for (var i = 0; i < abilityList.Count; i++)
        {
            //Create player
            var userPlayerAbility = abilityList[i];
            var ability = AbilityDatabase.RetrieveAbilityData(userPlayerAbility.abilityId);
            // Basic abilities are not listed, so a player with only basic abilities gets an empty
            // list and the label.
            if (ability.IsBasic)
            {
                continue;
            }

            var abilityItem = Instantiate(abilityItemPrefab).GetComponent<ChangeFormationMenu_AbilityItem>();

            //Init player info
            abilityItem.Init(ability);

            //Add it to the list presence
            itemList.Add(abilityItem);
        }

        //Handle text states
        noAbilitiesLabel.gameObject.SetActive(itemList.Count <= 0);

        // Called after itemList is filled so InitList receives the final rows.
        InitList(GUIManager.Instance.inputController);
    }

    public void ShowEmpty()
    {
        // Unlike Init with an empty list, this leaves the label hidden.
        ClearList();

        //Hide text
        noAbilitiesLabel.gameObject.SetActive(false);
    }
}
