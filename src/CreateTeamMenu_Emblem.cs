/*
 * Emblem step of the wizard. Four option boxes pick the top, center, bottom and base shapes from
 * fixed id lists, and a colour box picks the base colour; each change is pushed to `emblemBuilder`
 * for the preview. Every activation resets these to fixed default ids and grey, with the remaining
 * colours taken from the kit step. Top and bottom colours are never chosen here: their getters
 * read the kit step's first and third kit colours.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class CreateTeamMenu_Emblem : CreateTeamMenu_SubMenu
{
	public CreateTeamMenu_OptionBox top;
	public CreateTeamMenu_OptionBox center;
	public CreateTeamMenu_OptionBox bottom;
	public CreateTeamMenu_OptionBox emblem;
	public RGBMenuBox baseColor;
	public EmblemBuilder emblemBuilder;
	public UIButton randomizeButton;

	public override void Init(CreateTeamMenu createTeamMenu)
	{
		this.createTeamMenu = createTeamMenu;
		// Each box gets ten ids in order, for example "Top01" to "Top10", and its `CurrentItemId`
		// returns one of them.
		top.Init(new List<string>{"Top01", "Top02", "Top03", "Top04", "Top05", "Top06", "Top07", "Top08", "Top09", "Top10" }, LocalisationManager.Retrieve("top"));
		center.Init(new List<string>{"Center01", "Center02", "Center03", "Center04", "Center05", "Center06", "Center07", "Center08", "Center09", "Center10" }, LocalisationManager.Retrieve("center"));
		bottom.Init(new List<string>{"Bottom01", "Bottom02", "Bottom03", "Bottom04", "Bottom05", "Bottom06", "Bottom07", "Bottom08", "Bottom09", "Bottom10" }, LocalisationManager.Retrieve("bottom"));
		emblem.Init(new List<string>{"Base01", "Base02", "Base03", "Base04", "Base05", "Base06", "Base07", "Base08", "Base09", "Base10" }, LocalisationManager.Retrieve("base"));
		top.onOptionChanged += onTopChanged;
		center.onOptionChanged += onCenterChanged;
		bottom.onOptionChanged += onBottomChanged;
		emblem.onOptionChanged += onEmblemChanged;
		baseColor.Init(LocalisationManager.Retrieve("baseColor").ToUpper(), ColorPalette.grey);
		baseColor.rgbBox.onColorChanged += onBaseColorChanged;
		randomizeButton.SetText(LocalisationManager.Retrieve("randomize").ToUpper());
		randomizeButton.onClick += HandleOnRandomizeButtonClick;
	}
		
	public override void SetSubMenuActive(bool isActive)
	{
		if (isActive && createTeamMenu != null)
		{
			// Because the defaults are rebuilt on every activation, picks made on an earlier visit
			// to this step are replaced when the user comes back to it.
			EmblemData emblemData = CreateEmblemData();
			baseColor.rgbBox.SetValue(emblemData.baseColor);
			emblemBuilder.UpdateData(emblemData);
		}

		gameObject.SetActive(isActive);

		OnInputMethodChange(GUIManager.Instance.currentInputMode);
	}

	/// <summary>
	/// With a gamepad, focus starts on the top box; other input modes leave the selection alone.
	/// </summary>
	public override void OnInputMethodChange(InputMode inputMode)
	{
		if (inputMode == InputMode.Gamepad)
		{
			EventSystem.current.SetSelectedGameObject(top.gameObject);
		}
	}

	/// <summary>
	/// Builds the default emblem and moves the four option boxes to the same ids. `topColor02` uses
	/// kit colour 3, matching the `teamEmblemTopColor02` getter, so the preview agrees with what is
	/// saved.
	/// </summary>
	private EmblemData CreateEmblemData()
	{
		EmblemData emblemData = new EmblemData();
		emblemData.teamName = createTeamMenu.kitMenu.TeamName;
		emblemData.baseId = "Base10";
		emblemData.baseColor = ColorPalette.grey;
		emblemData.topId = "Top04";
		emblemData.topColor01 = createTeamMenu.kitMenu.TeamKitColor01;
		emblemData.topColor02 = createTeamMenu.kitMenu.TeamKitColor03;
		emblemData.centerId = "Center08";
		emblemData.bottomId = "Bottom08";
		emblemData.bottomColor = createTeamMenu.kitMenu.TeamKitColor01;

		top.SetId(emblemData.topId);
		center.SetId(emblemData.centerId);
		bottom.SetId(emblemData.bottomId);
		emblem.SetId(emblemData.baseId);

		return emblemData;
	}

	private void onTopChanged(string topId)
	{
		emblemBuilder.updateTop(topId);
	}

	private void onCenterChanged(string centerId)
	{
		emblemBuilder.updateCenter(centerId);
	}

	private void onBottomChanged(string bottomId)
	{
		emblemBuilder.updateBottom(bottomId);
	}

	private void onEmblemChanged(string emblemId)
	{
		emblemBuilder.updateBase(emblemId);
	}

	private void onBaseColorChanged(Color baseColor)
	{
		emblemBuilder.updateBaseColor(baseColor);
	}

	/// <summary>
	/// Only the shapes and the base colour are randomised; the base colour is drawn from
	/// `TeamEmblemColorList`. Top and bottom colours stay tied to the kit.
	/// </summary>
	private void HandleOnRandomizeButtonClick()
	{
		top.SetRandomIndex();
		center.SetRandomIndex();
		bottom.SetRandomIndex();
		emblem.SetRandomIndex();
		baseColor.SetRandomColor(ColorPalette.TeamEmblemColorList);
	}

	public string teamEmblemBaseId
	{
		get
		{
			return emblem.CurrentItemId;
		}
	}

	public Color teamEmblemBaseColor
	{
		get
		{
			return baseColor.rgbBox.color;
		}
	}

	public string teamEmblemTopId
	{
		get
		{
			return top.CurrentItemId;
		}
	}

	/// <summary>
	/// Holds no state of its own and returns kit colour 1, the same value `CreateEmblemData` uses
	/// for the preview.
	/// </summary>
	public Color teamEmblemTopColor01
	{
		get
		{
			return createTeamMenu.kitMenu.TeamKitColor01;
		}
	}

	public Color teamEmblemTopColor02
	{
		get
		{
			return createTeamMenu.kitMenu.TeamKitColor03;
		}
	}

	public string teamEmblemCenterId
	{
		get
		{
			return center.CurrentItemId;
		}
	}

	public string teamEmblemBottomId
	{
		get
		{
			return bottom.CurrentItemId;
		}
	}

	public Color teamEmblemBottomColor
	{
		get
		{
			return createTeamMenu.kitMenu.TeamKitColor01;
		}
	}

	/// <summary>
	/// Always valid, because every field has a default value.
	/// </summary>
	public override bool IsDataValid
	{
		get
		{
			return true;
		}
	}
}
