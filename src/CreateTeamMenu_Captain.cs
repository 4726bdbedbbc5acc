/*
 * Wraps a character customisation panel as one wizard step. The panel supplies the captain's
 * names, hair, face and colours that `CreateTeamMenu` saves. On activation it copies the kit
 * step's kit id and three colours onto the panel's preview player. While the panel's keyboard is
 * open, both the parent wizard and the panel are disabled.
 */
using UnityEngine;

public class CreateTeamMenu_Captain : CreateTeamMenu_SubMenu
{
	public CustomiseCharacterPanel characterPanel;

	public override void Init(CreateTeamMenu createTeamMenu)
	{
		this.createTeamMenu = createTeamMenu;
		// The panel starts from the Toshima team config and the stored user captain.
		characterPanel.Init(TeamConfigDatabase.RetrieveTeamConfig(TeamId.Toshima), PlayersStore.UserCaptain);
	}

	public override void SetSubMenuActive(bool isActive)
	{
		// Kit values are copied into the preview only once `Init` has set `createTeamMenu`, so a
		// call before `Init` just toggles visibility.
		if (isActive && createTeamMenu != null)
		{
			characterPanel.menuPlayer.UpdateKit(createTeamMenu.kitMenu.TeamKitId);
			// Slots 0 to 2 match the kit colour getters `TeamKitColor01`, `TeamKitColor02` and
			// `TeamKitColor03` of the kit step.
			characterPanel.menuPlayer.updateKitColor(0, createTeamMenu.kitMenu.TeamKitColor01);
			characterPanel.menuPlayer.updateKitColor(1, createTeamMenu.kitMenu.TeamKitColor02);
			characterPanel.menuPlayer.updateKitColor(2, createTeamMenu.kitMenu.TeamKitColor03);
		}

		gameObject.SetActive(isActive);

		OnInputMethodChange(GUIManager.Instance.currentInputMode);
	}

	/// <summary>
	/// The keyboard subscription follows the enabled state, so keyboard events are handled only
	/// while this step's object is active.
	/// </summary>
	private void OnEnable()
	{
		characterPanel.OnShowKeyboard += HandleOnShowKeyboard;
	}

	private void OnDisable()
	{
		characterPanel.OnShowKeyboard -= HandleOnShowKeyboard;
	}

	/// <summary>
	/// When `show` is true, both the wizard and the panel are disabled; when it is false, both are
	/// re-enabled.
	/// </summary>
	private void HandleOnShowKeyboard(bool show)
	{
		createTeamMenu.SetMenuEnabled(!show);
		characterPanel.SetMenuEnabled(!show);
	}

	public override void OnInputMethodChange(InputMode inputMode)
	{
		characterPanel.HandleInputModeChange(inputMode);
	}

	public string CaptainFirstName
	{
		get
		{
			return characterPanel.CurrentFirstName;
		}
	}

	public string CaptainLastName
	{
		get
		{
			return characterPanel.CurrentLastName;
		}
	}

	public string CaptainHairId
	{
		get
		{
			return characterPanel.CurrentHairId;
		}
	}

	public string CaptainFaceId
	{
		get
		{
			return characterPanel.CurrentFaceId;
		}
	}

	public Color CaptainHairColor
	{
		get
		{
			return characterPanel.CurrentHairColor;
		}
	}

	public Color CaptainSkinColor
	{
		get
		{
			return characterPanel.CurrentSkinColor;
		}
	}

	public override bool IsDataValid
	{
		get
		{
			return characterPanel.IsDataValid();
		}
	}
}
