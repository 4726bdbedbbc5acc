/*
 * One row of the penalty order list. It shows its 1-based slot and the player's name and position,
 * pulses the slot number while picked, and forwards a button click as its current slot index and a
 * button selection as the player's config.
 */
using System;
using Custom;
using UnityEngine;

public class PKPlayerListOverlay_PlayerItem : MonoBehaviour {
    public int index { get; private set; }
    public Player player { get; private set; }

    public CanvasGroup indexCanvasGroup;
    public UnityEngine.UI.Text indexLabel;
    public UIButton button;
    private bool isSelected;
    private SineAnimator sineAnimator;

    // events
    public event Action<int> OnClick;
    public event Action<PlayerConfig> OnSelected;

    public void Init(int index, Player player) {
        this.UpdateData(index, player);
        this.sineAnimator = new SineAnimator(10f);

        // button
        this.button.onClick += this.HandleOnButtonClick;
        this.button.OnSelected += this.HandleOnButtonSelected;
    }

    public void UpdateData(int index, Player player) {
        this.index = index;
        this.player = player;

        // Slots are shown 1-based, so index 0 is labelled 1. The button text is the full name
        // followed by the position in brackets, in upper case.
        int displayIndex = index + 1;
        string playerName = player.playerConfig.FullName + " (" + player.playerConfig.position + ")";

        this.indexLabel.text = displayIndex.ToString();
        this.button.SetText(playerName.ToUpper());
    }

    /// <summary>
    /// Both selecting and deselecting restart the pulse and set the number to full opacity, so a
    /// deselected row never stays faded.
    /// </summary>
    public void SetSelected(bool isSelected) {
        this.isSelected = isSelected;
        this.sineAnimator.Reset();
        this.indexCanvasGroup.alpha = 1f;
    }

    private void Update() {
        if (this.isSelected)
            this.indexCanvasGroup.alpha = this.sineAnimator.UpdateTime(Time.deltaTime);
    }

    /// <summary>
    /// Reads index at click time, so after UpdateData the new slot is reported.
    /// </summary>
    private void HandleOnButtonClick() {
        if (this.OnClick != null)
            this.OnClick(this.index);
    }

    private void HandleOnButtonSelected() {
        if (this.OnSelected != null)
            this.OnSelected(this.player.playerConfig);
    }
}
