/*
 * Shows a sideways-scrolling team picker and reports the picked team or a close. Show creates one
 * button per team, spaced itemSize apart from the anchor, and links their left/right navigation.
 * It then plays "Show", and input listeners are attached only when that animation ends. Picking a
 * team or closing removes the listeners and plays "Hide". When that animation ends, onClick (with
 * the team) or OnClose is raised, then the buttons are destroyed and the picker is hidden. index
 * is the first visible item in a window of numVisibleItems, and it sets both the list's offset and
 * which arrows show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PreQuickMatchMenu_SelectTeam : MonoBehaviour {

    public event Action<TeamConfig> onClick;
    public event Action OnClose;

    public GameObject teamButtonPrefab;
    public Transform teamButtonAnchor;
    public Transform listHandler;
    public PadButton leftArrowButton;
    public PadButton rightArrowButton;
    public UIButton closeButton;

    /// <summary>
    /// Set by the owning menu before Show. Update reads it for Button2, which closes the picker.
    /// </summary>
    public InputController inputController { get; private set; }

    /// <summary>
    /// itemSize is both the spacing between buttons and the scroll step per index.
    /// </summary>
    private const int itemSize = 140;
    private const int numVisibleItems = 3;
    private int index;
    private int numItems;

    private List<PreQuickMatchMenu_TeamButton> buttonList;
    private TeamConfig currentTeamConfig;
    private CustomAnimationHandler animationHandler;
    /// <summary>
    /// True only between AddListeners and RemoveListeners. This keeps Update from closing the
    /// picker during the show or hide animation.
    /// </summary>
    private bool isListening;

    public void Show(List<TeamConfig> teamList) {
        buttonList = new List<PreQuickMatchMenu_TeamButton>();

        for (int i = 0; i < teamList.Count; i++) {
            PreQuickMatchMenu_TeamButton newButton = Instantiate(teamButtonPrefab).GetComponent<PreQuickMatchMenu_TeamButton>();
            newButton.transform.SetParent(this.listHandler);
            newButton.transform.localScale = Vector3.one;
            // Buttons sit itemSize apart along x from the anchor. For example, with the anchor at
            // x=10, the team at i=2 sits at 10 + 140*2 = 290.
            newButton.transform.localPosition = new Vector3(this.teamButtonAnchor.localPosition.x + itemSize * i, this.teamButtonAnchor.localPosition.y, this.teamButtonAnchor.localPosition.z);

            // Each button is linked to the one before it. This leaves the first button with no
            // left neighbour and the last with no right one.
            if (i > 0) {
                PreQuickMatchMenu_TeamButton prevButton = buttonList[i - 1];
                prevButton.SetNavigationRightButton(newButton.button);
                newButton.SetNavigationLeftButton(prevButton.button);
            }

            newButton.Init(i, teamList[i]);
            buttonList.Add(newButton);
        }

        this.numItems = teamList.Count;
        this.SetIndex(0, true);
        // Null means no team has been picked, so OnCloseAnimationEnd raises OnClose unless
        // HandleOnTeamClick sets a team first.
        this.currentTeamConfig = null;
        this.gameObject.SetActive(true);

        this.animationHandler = this.GetComponent<CustomAnimationHandler>();
        // Subscribed before Play so that the end of the animation is caught.
        animationHandler.OnAnimationEnd += this.OnOpenAnimationEnd;
        animationHandler.Play("Show");
    }

    private void OnOpenAnimationEnd(string animationName) {
        this.animationHandler.OnAnimationEnd -= this.OnOpenAnimationEnd;
        this.AddListeners();

        HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
        GUIManager.Instance.SetInputController(inputController);
    }

    public void SetInputController(InputController inputController) {
        this.inputController = inputController;
        leftArrowButton.SetInputController(inputController);
        rightArrowButton.SetInputController(inputController);
    }

    void Update() {
        if (GUIManager.Instance.IsCurrentInputModeGamePad && inputController != null && isListening) {
            if (inputController.GetButtonDown(InputController.ButtonName.Button2)) {
                this.OnCloseButtonClick();
            }
        }
    }

    private void onLeftArrowClick() {
        this.MoveList(-1, true);
    }

    private void onRightArrowClick() {
        this.MoveList(1, true);
    }

    private void OnCloseButtonClick() {
        animationHandler.OnAnimationEnd += OnCloseAnimationEnd;
        animationHandler.Play("Hide");
        this.RemoveListeners();
    }

    private void SetIndex(int newIndex, bool updateSelectedButton) {
        this.index = newIndex;

        // With 5 teams the largest index is 5 - 3 = 2. At index 0 only the right arrow shows, and
        // at index 2 only the left one does.
        this.leftArrowButton.gameObject.SetActive(index > 0);
        this.rightArrowButton.gameObject.SetActive(index < this.numItems - numVisibleItems);

        // Shifts the list left by index*itemSize. For example, index 2 moves it to x = -280,
        // bringing the third team to the anchor.
        listHandler.localPosition = new Vector3(-index * itemSize, 0.0f);

        if (updateSelectedButton) HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
    }

    private void MoveList(int direction, bool updateSelectedButton) {
        int newIndex = this.index + direction;
        // Keeps the window inside the list. For example, with 5 teams, index 2 plus 1 clamps to 2.
        newIndex = Mathf.Clamp(newIndex, 0, this.numItems - numVisibleItems);
        this.SetIndex(newIndex, updateSelectedButton);
    }

    /// <summary>
    /// Listeners are removed first so that no second click or close can start another Hide.
    /// </summary>
    private void HandleOnTeamClick(TeamConfig teamConfig) {
        this.RemoveListeners();
        this.currentTeamConfig = teamConfig;

        this.animationHandler.OnAnimationEnd += OnCloseAnimationEnd;
        animationHandler.Play("Hide");
    }

    /// <summary>
    /// Scrolls by one when gamepad focus leaves the visible window: index 1 shows items 1 to 3, so
    /// selecting item 4 moves to index 2. The false flag stops SetIndex from moving focus back to
    /// buttonList[index] and overriding the user's selection.
    /// </summary>
    private void HandleOnTeamSelected(int newIndex) {
        if (newIndex < this.index) { // should move list to the left
            this.MoveList(-1, false);
        } else if (newIndex >= this.index + numVisibleItems) {
            this.MoveList(1, false);
        }
    }

    /// <summary>
    /// Raises exactly one of onClick or OnClose. The buttons are destroyed only after that handler
    /// returns.
    /// </summary>
    private void OnCloseAnimationEnd(string animationName) {
        animationHandler.OnAnimationEnd -= OnCloseAnimationEnd;

        if (currentTeamConfig != null) {
            if (onClick != null) onClick(this.currentTeamConfig);
        }
        else {
            if (OnClose != null) OnClose();
        }

        this.Close();
        this.gameObject.SetActive(false);
    }

    private void Close() {
        for (int i = 0; i < buttonList.Count; i++) {
            Destroy(buttonList[i].gameObject);
        }

        this.buttonList.Clear();
    }

    private void AddListeners() {
        isListening = true;
        for (int i = 0; i < buttonList.Count; i++) {
            buttonList[i].OnTeamButtonClick += this.HandleOnTeamClick;
            buttonList[i].OnTeamButtonSelected += this.HandleOnTeamSelected;
        }

        this.closeButton.onClick += this.OnCloseButtonClick;
        this.leftArrowButton.onClick += this.onLeftArrowClick;
        this.rightArrowButton.onClick += this.onRightArrowClick;
        HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
        GUIManager.Instance.OnInputModeChange += this.HandleOnInputModeChange;
    }

    private void RemoveListeners() {
        isListening = false;
        for (int i = 0; i < buttonList.Count; i++) {
            buttonList[i].OnTeamButtonClick -= this.HandleOnTeamClick;
            buttonList[i].OnTeamButtonSelected -= this.HandleOnTeamSelected;
        }

        this.closeButton.onClick -= this.OnCloseButtonClick;
        this.leftArrowButton.onClick -= this.onLeftArrowClick;
        this.rightArrowButton.onClick -= this.onRightArrowClick;
        GUIManager.Instance.OnInputModeChange -= this.HandleOnInputModeChange;
        // Hands input back to GUIManager's default controller. The owner's close handlers then set
        // the controller again.
        GUIManager.Instance.SetInputController(GUIManager.Instance.inputController);
    }

    private void HandleOnInputModeChange(InputMode inputMode) {
        // With a gamepad, the close button is hidden (Button2 in Update closes instead) and the
        // leftmost visible team gets focus. With a mouse, the close button shows and nothing is
        // selected.
        if (inputMode == InputMode.Gamepad) {
            this.closeButton.gameObject.SetActive(false);
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(this.buttonList[index].gameObject);
        } else {
            this.closeButton.gameObject.SetActive(true);
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
