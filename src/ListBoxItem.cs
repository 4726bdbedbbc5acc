/*
 * A selectable ability row that shows the name and power of one ability and the player's SP and AP
 * values for it. It reports clicks, hover-in and hover-out to its owner as events carrying the
 * ability id. Text colour follows state: normal or disabled from SetActive, highlight on enter,
 * pressed on down, and white on exit and up. Every pointer handler does nothing while the item is
 * inactive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class ListBoxItem : UIMenuListItem
{
    //Callbacks
    public event Action<string> OnItemClick = null;
    public event Action<string> OnItemEnter = null;
    public event Action<string> OnItemLeave = null;

    public GameObject background;
    public Text itemName;
    public Text itemPlus;
    public Text itemPower;
    public Text itemPowerSign;
    public Text itemSp;
    public Text itemAp;

    public AbilityData abilityData { get; private set; }

    public void Init(Player player, AbilityData abilityData, int index)
    {
        this.abilityData = abilityData;

        // The background shows only on even indexes (0, 2, 4 and so on), striping alternate rows.
        background.SetActive(index % 2 == 0);

		// Zero or negative power shows "-" and hides the sign text; for example, power 5 shows 5
		// with the sign.
		if(abilityData.power > 0)
		{
			itemPower.text = abilityData.power.ToString();
			itemPowerSign.gameObject.SetActive(true);
		}
		else
		{
			itemPower.text = "-";
			itemPowerSign.gameObject.SetActive(false);
		}

        // Get the default sp and ap values.
        int sp = player.RetrieveAbilitySP(abilityData);
        int ap = player.RetrieveAbilityAP(abilityData);

        itemName.text = abilityData.name.ToUpper();
        itemSp.text = sp.ToString();
        itemAp.text = ap.ToString();

        // Added on each Init, so re-initialising the same item raises OnItemClick more than once
        // per click.
        onClick += onButtonClick;
    }

    private void onButtonClick()
    {
        // Play select sfx.
        Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.ButtonClick);

        //Pass back to the ListBox that this item has been clicked.
        if (OnItemClick != null)
        {
            OnItemClick(abilityData.id);
        }
    }

    public override void SetActive(bool isActive)
    {
        base.SetActive(isActive);

        ChangeColor(isActive ? normalTextColor : disabledTextColor);
    }

    public override void OnSelectOrEnter()
    {
        // Inactive items ignore hover, so they neither recolour nor raise OnItemEnter.
        if (!isActive)
        {
            return;
        }

        base.OnSelectOrEnter();

        ChangeColor(ColorPalette.menuHighlight);

        //Pass back to the ListBox that this item has been hovered over.
        if (OnItemEnter != null)
        {
            OnItemEnter(abilityData.id);
        }
    }

    public override void OnDeselectOrExit()
    {
        if (!isActive)
        {
            return;
        }

        ChangeColor(Color.white);

        //Pass back to the ListBox that this item has been hovered off.
        if (OnItemLeave != null)
        {
            OnItemLeave(abilityData.id);
        }
    }

    public override void OnDown()
    {
        if (!isActive)
        {
            return;
        }

        ChangeColor(ColorPalette.menuPressed);
    }

    public override void OnUp()
    {
        if (!isActive)
        {
            return;
        }

        ChangeColor(Color.white);
    }

    private void ChangeColor(Color color)
    {
        itemName.color = color;
        itemPlus.color = color;
        itemPower.color = color;
        itemSp.color = color;
        itemAp.color = color;
    }
}
