/*
 * Lets a team set its field players' penalty-kick order before a shoot-out. Init copies and
 * reverses the team's field players, spawns one item per player and stacks the items in the scroll
 * content. Clicking two items swaps them in both parallel lists, and selecting an item shows that
 * player's stats. Pressing continue starts the outro, and OnOutroEnd passes the final order to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PKPlayerListOverlay : UIMenu {
    private const float ItemSize = 65f;

    public GameObject playerItemPrefab;
    public UnityEngine.UI.Text title;
    public TeamEmblem teamEmblem;
    public UnityEngine.UI.Text teamNameLabel;
    public UnityEngine.UI.Text descLabel;
    public PKPlayerListOverlay_Stats stats;
    public ScrollRect scrollRect;
    public Transform playerItemContainer;
    /// <summary>
    /// playerList and playerItemList are kept parallel: slot i of each refers to the same player,
    /// and each item's index equals its slot.
    /// </summary>
    private List<Player> playerList;
    private List<PKPlayerListOverlay_PlayerItem> playerItemList;
    /// <summary>
    /// Index of the item picked as the first half of a swap, or -1 when nothing is picked.
    /// </summary>
    private int currentItemIndex;
    public PadButton continueButton;

    private Team team;

    // events
    private Action<List<Player>> onEndAction;

    public void Init(Team team, Action<List<Player>> onEndAction) {
        this.team = team;
        this.onEndAction = onEndAction;

        this.title.text = LocalisationManager.Retrieve("pkPlayerList").ToUpper();
        this.descLabel.text = LocalisationManager.Retrieve("pkDescription").ToUpper();
        this.continueButton.SetText(LocalisationManager.Retrieve("continue").ToUpper());

        teamEmblem.Init(team.teamConfig);
        this.teamNameLabel.text = team.teamConfig.name.ToUpper();

        // get fieldPlayerList
        this.playerList = new List<Player>(team.FieldPlayerList);
        // Reversing puts the last field player first, so the default order starts from the end of
        // the team's list.
        this.playerList.Reverse();
        this.currentItemIndex = -1;

        // populate items
        this.playerItemList = new List<PKPlayerListOverlay_PlayerItem>();
        for (int i = 0; i < this.playerList.Count; i++) {
            Player player = this.playerList[i];

            PKPlayerListOverlay_PlayerItem playerItem = Instantiate<GameObject>(this.playerItemPrefab).GetComponent<PKPlayerListOverlay_PlayerItem>();
            playerItem.Init(i, player);
            this.playerItemList.Add(playerItem);

            playerItem.OnClick += this.HandleOnPlayerItemClick;
            playerItem.OnSelected += this.HandleOnPlayerItemSelected;
        }

        // Content height is one ItemSize per item. For example, 11 players give 11 * 65 = 715.
        float height = this.playerItemList.Count * PKPlayerListOverlay.ItemSize;
        this.scrollRect.content.sizeDelta = this.scrollRect.content.sizeDelta.SetY(height);
        Custom.CustomLayout.CreateVerticalLayout(this.scrollRect.content, this.playerItemList, PKPlayerListOverlay.ItemSize, 0f);

        // button
        this.continueButton.onClick += this.OnContinueButtonClick;

        // input mode
        this.SetInputController(team.teamController.inputController);

        // Indexing item 0 requires at least one field player, so an empty team throws here.
        this.initialSelectedUIElement = this.playerItemList[0].button.gameObject;
        this.HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
    }

    // (initialization)
    public override void SetInputController(InputController inputController) {
        this.continueButton.SetInputController(inputController);
        GUIManager.Instance.SetInputController(inputController);
    }

    private void OnContinueButtonClick() {
        // Unsubscribing first means further presses cannot start the outro again.
        this.continueButton.onClick -= this.OnContinueButtonClick;
        this.Outro();
    }

    /// <summary>
    /// Two clicks make a swap: the first click marks an item, a second click on the same item
    /// cancels, and a second click on another item swaps the two. For example, clicking 2 then 5
    /// deselects item 2, the players in slots 2 and 5 change places, and nothing stays marked.
    /// </summary>
    private void HandleOnPlayerItemClick(int itemIndex) {
        if (this.currentItemIndex == -1) { // nothing selected, select new item
            this.currentItemIndex = itemIndex;
            this.playerItemList[itemIndex].SetSelected(true);
        }
        else if (this.currentItemIndex == itemIndex) { // active item was selecetd, deselect
            this.playerItemList[itemIndex].SetSelected(false);
            this.currentItemIndex = -1;
        }
        else { // swap items
            // deselect current
            this.playerItemList[this.currentItemIndex].SetSelected(false);
            // swap items
            this.SwapItems(this.currentItemIndex, itemIndex);
            // reset
            this.currentItemIndex = -1;
        }
    }

    /// <summary>
    /// Both lists are swapped together, and UpdateData rewrites each moved item's index and number
    /// label. Without that, an item would keep reporting its old slot when clicked. The layout is
    /// rebuilt so the items are drawn in their new slots.
    /// </summary>
    private void SwapItems(int index1, int index2) {
        // player
        Player playerCache = this.playerList[index1];
        this.playerList[index1] = this.playerList[index2];
        this.playerList[index2] = playerCache;

        // item
        PKPlayerListOverlay_PlayerItem playerItemCache = this.playerItemList[index1];
        this.playerItemList[index1] = this.playerItemList[index2];
        this.playerItemList[index2] = playerItemCache;
        this.playerItemList[index2].UpdateData(index2, this.playerList[index2]);
        this.playerItemList[index1].UpdateData(index1, this.playerList[index1]);

        Custom.CustomLayout.CreateVerticalLayout(this.scrollRect.content, this.playerItemList, PKPlayerListOverlay.ItemSize, 0f);
    }

    private void HandleOnPlayerItemSelected(PlayerConfig playerConfig) {
        this.stats.UpdateData(this.team.teamConfig, playerConfig);
    }

    /// <summary>
    /// The returned order is the item order, which matches playerList after any swaps.
    /// </summary>
    protected override void OnOutroEnd() {
        if (this.onEndAction != null)
            this.onEndAction(this.playerItemList.Select(p => p.player).ToList());
    }
}
