/*
 * Runs the in-match HUD: both teams' names, scores and emblems, the clock, and buttons for ending
 * the turn, opening the team menu, rotating, zooming and centring the camera, and doubling game
 * speed. Init must be called with the Game first, since the update methods and side-picking
 * properties all read game.match.currentTeam, and it wires the button, camera and GUIManager
 * events. The Current and Opponent properties route the active team to the left (p1) or right (p2)
 * widgets. isEndTurnButtonActive records whether turn controls are shown, and later zoom and
 * input-mode events consult it before changing button visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scorecard : ScorecardBase {

    public Text timeLabel;
    public Text halfLabel;
    public Text teamP1Name;
    public Text teamP1Score;
    public Text teamP2Name;
    public Text teamP2Score;

    public PadButton endTurnButton;
	public PadButton optionsButton;
    
	public TeamEmblem p1TeamEmblem;
	public TeamEmblem p2TeamEmblem;

    public Scorecard_BallIndicator p1BallIndicator;
    public Scorecard_BallIndicator p2BallIndicator;

    public Scorecard_AIThinkHandler p1AIThinkHandler;
	public Scorecard_AIThinkHandler p2AIThinkHandler;

    public PadButton cameraLeftButton;
    public PadButton cameraRightButton;

    public PadButton ballButton;
    public PadButton zoomButton;
    public PadButton zoomLongButton;

    public PadButton speedUpButton;

	private Game game;

	private CheckMenu checkMenu;
    private TeamMenu teamMenu;

    public System.Action onEndTurnButtonClick;

    public GameObject fadeBackground;

    [Header("Zoom")]
    public Image[] zoomImages;
    public Sprite zoomPlusSprite;
    public Sprite zoomMinusSprite;

    [Header("Speed Up")]
    public Image[] speedUpImages;
    public Sprite speedUp_run;
    public Sprite speedUp_stop;

    /// <summary>
    /// Remembers the last SetEndTurnButtonActive value so the zoom and input-mode handlers can tell
    /// whether the turn buttons should currently be visible.
    /// </summary>
    private bool isEndTurnButtonActive;
    /// <summary>
    /// Wheel-driven zoom level kept within 0..1; the zoom button snaps it to 0 or 1 to stay in step
    /// with the camera.
    /// </summary>
    private float currentZoomValue;
    /// <summary>
    /// isCurrentTurnSpedUp drives Time.timeScale now; isMatchSpedUp keeps the player's choice
    /// across turns so it can be restored when the speed button reappears.
    /// </summary>
    private bool isCurrentTurnSpedUp;
    private bool isMatchSpedUp;

    private void Update() {
        // Return ends the turn straight away through onEndTurnButtonClick, skipping the
        // confirmation menu that clicking the button opens, and only while the end-turn button is
        // active.
        if(Input.GetKeyDown(KeyCode.Return)) {
            if(endTurnButton.isActive && onEndTurnButtonClick != null) {
                onEndTurnButtonClick();
            }
        }
        // Wheel zoom works only while the zoom button is both shown and active.
        if(zoomButton.gameObject.activeInHierarchy && zoomButton.isActive) {
            CalculateMouseWheelZoom();
        }
    }

    private void CalculateMouseWheelZoom() {
        // The scroll axis is negated, so scrolling one way lowers the value. Example: at 0.3, an
        // axis reading of 0.1 gives 0.2, and the clamp stops repeated scrolling at 0 or 1; the
        // camera is told only when the wheel actually moved.
        float mouseWheelValue = -Input.GetAxis("Mouse ScrollWheel");        
        if(mouseWheelValue != 0) {
            currentZoomValue = Mathf.Clamp(currentZoomValue + mouseWheelValue, 0, 1); 
            game.gameCamera.SetGradualZoom(currentZoomValue);
        }
    }

    public void Init(Game game){
		// game must be set first, because UpdateTeamSides, UpdateTime and UpdateZoomImage all read
		// it.
		this.game = game;

        UpdateTeamSides();
        UpdateTime();

        p1PowerItem.Init();
        p2PowerItem.Init();

        p1AIThinkHandler.SetLabelText(LocalisationManager.Retrieve("thinking").ToUpper());
        p2AIThinkHandler.SetLabelText(LocalisationManager.Retrieve("thinking").ToUpper());

        p1BallIndicator.SetActive(false);
        p2BallIndicator.SetActive(false);

        p1AIThinkHandler.gameObject.SetActive(false);
        p2AIThinkHandler.gameObject.SetActive(false);
        
        endTurnButton.SetText(LocalisationManager.Retrieve("endTurn").ToUpper());
        optionsButton.SetText(LocalisationManager.Retrieve("options").ToUpper());

		// Turn-dependent buttons start hidden or inactive; SetEndTurnButtonActive and
		// SetSpeedUpButtonActive turn them on later.
		endTurnButton.SetActive(false);
		optionsButton.SetActive(false);
        endTurnButton.onClick += HandleOnEndTurnButtonClicked;
        optionsButton.onClick += HandleOnTeamMenuButtonClicked;

        cameraLeftButton.SetText("<");
        cameraRightButton.SetText(">"); 

        cameraLeftButton.gameObject.SetActive(false);
        cameraRightButton.gameObject.SetActive(false);
        cameraLeftButton.onClick += HandleOnCameraLeftButtonClicked;
        cameraRightButton.onClick += HandleOnCameraRightButtonClicked;

        speedUpButton.gameObject.SetActive(false);

        // zoomButton and zoomLongButton share one handler; SetZoomAndBallButtonActive chooses
        // which of them is visible.
        ballButton.onClick += HandleOnBallButtonClicked;
        zoomButton.onClick += HandleOnZoomButtonClicked;
        zoomLongButton.onClick += HandleOnZoomButtonClicked;
        speedUpButton.onClick += HandleOnSpeedUpButtonClicked;

        // Each call to Init adds these handlers again, so it is expected to run once per
        // scorecard.
        game.gameCamera.OnMove += HandleOnGameCameraMove;
        game.gameCamera.OnChangeZoom += HandleOnGameCameraChangeZoom;
        GUIManager.Instance.OnGamepadTypeChange += HandleOnGamepadTypeChange;
        GUIManager.Instance.OnInputModeChange += HandleOnInputMethodChange;

        UpdateZoomImage();
        SetZoomAndBallButtonActive(false);
    }

    public void UpdateTeamSides(){
    	// The current team's text goes to its own side's widget and the opponent's to the other,
    	// so each side always shows the team on that side. Example: with the current team on the
    	// right, its name lands in teamP2Name and the opponent's in teamP1Name.
    	CurrentTeamNameLabel.text = game.match.currentTeam.teamConfig.name.ToUpper();
        OpponentTeamNameLabel.text = game.match.currentTeam.opponentTeam.teamConfig.name.ToUpper();

        CurrentTeamEmblem.Init(game.match.currentTeam.teamConfig);
		OpponentTeamEmblem.Init(game.match.currentTeam.opponentTeam.teamConfig);

        UpdateScore();
    }

    public void UpdateScore() {
        CurrentTeamScoreLabel.text = game.match.currentTeam.Score.ToString();
        OpponentTeamScoreLabel.text = game.match.currentTeam.opponentTeam.Score.ToString();
    }

    public void UpdateTime() {
        timeLabel.text = GameConfig.RetrieveMatchTime(game.match);
        halfLabel.text = GameConfig.RetrieveMatchHalfName(game.match);
    }

    public void SetEndTurnButtonActive(bool isActive){
        isEndTurnButtonActive = isActive;
		endTurnButton.SetActive(isActive);
		optionsButton.SetActive(isActive);
        // Camera rotation arrows stay hidden while zoomed in even when the turn controls are
        // shown; HandleOnGameCameraChangeZoom keeps them in step afterwards.
        cameraLeftButton.gameObject.SetActive(isActive && !game.gameCamera.inZoom);
        cameraRightButton.gameObject.SetActive(isActive && !game.gameCamera.inZoom);

        SetZoomAndBallButtonActive(isActive);

        fadeBackground.SetActive(isActive);
        // The buttons are rebound to the current team's input controller on each call, so the team
        // whose turn it is drives them.
        SetInputController(game.match.currentTeam.teamController.inputController);
	}

    public void SetSpeedUpButtonActive(bool isActive) {
        speedUpButton.gameObject.SetActive(isActive);

        // Hiding the button drops back to normal speed for the turn but leaves isMatchSpedUp
        // untouched, so showing it again restores the player's last choice.
        if(!isActive) {
            UpdateIsTurnSpedUp(false, false);
        } else {
            UpdateIsTurnSpedUp(isMatchSpedUp, false);
        }
    }

    private void UpdateIsTurnSpedUp(bool isSpedUp, bool updateIsMatchSpedUp) {
        isCurrentTurnSpedUp = isSpedUp;
        if(updateIsMatchSpedUp) {
            isMatchSpedUp = isCurrentTurnSpedUp;
        }
        for(int i=0; i<speedUpImages.Length; i++) {
            speedUpImages[i].sprite = isCurrentTurnSpedUp ? speedUp_stop : speedUp_run;
        }
        // Time.timeScale is global in Unity, so the value 2 speeds up every time-scaled update in
        // the game, not just this HUD.
        Time.timeScale = isCurrentTurnSpedUp ? 2f : 1f;
    }

    public override void SetInputController(InputController inputController){
        base.SetInputController(inputController);
        endTurnButton.SetInputController(inputController);
        optionsButton.SetInputController(inputController);
        
        cameraLeftButton.SetInputController(inputController);
        cameraRightButton.SetInputController(inputController);

        ballButton.SetInputController(inputController);
        zoomButton.SetInputController(inputController);
        zoomLongButton.SetInputController(inputController);
    }

    public void SetAIThinkHandlerActive(bool isActive){
        CurrentTeamAIThinkHandler.gameObject.SetActive(isActive);
	}

    /// <summary>
    /// Picks the left (p1) handler when the current team is on the left and the right (p2) one
    /// otherwise; the label and emblem properties below follow the same rule, each Opponent
    /// property returning the other side.
    /// </summary>
    public Scorecard_AIThinkHandler CurrentTeamAIThinkHandler{
		get{
			if(game.match.currentTeam.isTeamOnLeft){
                return p1AIThinkHandler;
            }
            return p2AIThinkHandler;
		}
	}

    public Text CurrentTeamNameLabel
    {
        get
        {
            if (game.match.currentTeam.isTeamOnLeft)
            {
                return teamP1Name;
            }
            return teamP2Name;
        }
    }

    public Text OpponentTeamNameLabel
    {
        get
        {
            if (game.match.currentTeam.isTeamOnLeft)
            {
                return teamP2Name;
            }
            return teamP1Name;
        }
    }

    public Text CurrentTeamScoreLabel {
        get {
            if(game.match.currentTeam.isTeamOnLeft) {
                return teamP1Score;
            }
            return teamP2Score;
        }
    }

    public Text OpponentTeamScoreLabel {
        get {
            if(game.match.currentTeam.isTeamOnLeft) {
                return teamP2Score;
            }
            return teamP1Score;
        }
    }

    public TeamEmblem CurrentTeamEmblem {
        get {
            if (game.match.currentTeam.isTeamOnLeft) {
                return p1TeamEmblem;
            }
            return p2TeamEmblem;
        }
    }

    public TeamEmblem OpponentTeamEmblem {
        get {
            if(game.match.currentTeam.isTeamOnLeft) {
                return p2TeamEmblem;
            }
            return p1TeamEmblem;   
        }
    }

    private void HandleOnCameraLeftButtonClicked() {
        game.gameCamera.ChangeCameraRotationIndex(-1);
    }

    private void HandleOnCameraRightButtonClicked() {
        game.gameCamera.ChangeCameraRotationIndex(1);
    }

    private void HandleOnBallButtonClicked() {
        game.gameCamera.SetInZoom(false);
        game.gameCamera.MoveToIndex(game.ball.Index, true);
    }

    private void HandleOnZoomButtonClicked() {
        game.gameCamera.ToggleInZoom();
        // After toggling, the wheel value is snapped to the camera's new state, 1 when zoomed in
        // and 0 otherwise, so later wheel input continues from there.
        if(!game.gameCamera.inZoom) {
            currentZoomValue = 0;
        } else {
            currentZoomValue = 1;
        }
    }

    private void HandleOnSpeedUpButtonClicked() {
        // Passing true also stores the choice in isMatchSpedUp, so it survives the button being
        // hidden and shown again.
        UpdateIsTurnSpedUp(!isCurrentTurnSpedUp, true);
    }

    private void UpdateZoomImage() {
        for(int i=0; i<zoomImages.Length; i++) {
            // The plus sprite is shown while the camera is in zoom and the minus sprite while it
            // is not.
            zoomImages[i].sprite = game.gameCamera.inZoom ? zoomPlusSprite : zoomMinusSprite;
        }
    }

    private void HandleOnTeamMenuButtonClicked() {
        teamMenu = Instantiate(Singleton<GameUIMenuDatabase>.Instance.teamMenuPrefab).GetComponent<TeamMenu>();
        teamMenu.Init(game, game.match.currentTeam.teamController, true);
        teamMenu.OnCancel += HandleOnTeamMenuCancel;

        // While the team menu is open the team's controller is switched off and the camera locked;
        // HandleOnTeamMenuCancel restores both.
        game.match.currentTeam.teamController.SetActive(false);
        game.gameCamera.SetLocked(true);
    }

    private void HandleOnTeamMenuCancel() {
        teamMenu.OnCancel -= HandleOnTeamMenuCancel;
        Destroy(teamMenu.gameObject);

        game.match.currentTeam.teamController.SetActive(true);
        game.gameCamera.SetLocked(false);
    }

	private void HandleOnEndTurnButtonClicked(){
        checkMenu = Instantiate(Singleton<GameUIMenuDatabase>.Instance.checkMenuPrefab).GetComponent<CheckMenu>();
        checkMenu.Show(LocalisationManager.Retrieve("wantToEndTurn"));
        checkMenu.SetInputController(game.match.currentTeam.teamController.inputController);
        checkMenu.OnYesClick += HandleOnEndTurnCheckMenuYes;
        checkMenu.OnNoClick += HandleOnEndTurnCheckMenuNo;

        game.match.currentTeam.teamController.SetActive(false);
        game.gameCamera.SetLocked(true);
	}

    /// <summary>
    /// Yes does not re-enable the team controller or unlock the camera; they stay as
    /// HandleOnEndTurnButtonClicked left them when onEndTurnButtonClick is raised.
    /// </summary>
    private void HandleOnEndTurnCheckMenuYes(){
        checkMenu.OnYesClick -= HandleOnEndTurnCheckMenuYes;
        checkMenu.OnNoClick -= HandleOnEndTurnCheckMenuNo;
        Destroy(checkMenu.gameObject);

        if(onEndTurnButtonClick != null){
            onEndTurnButtonClick();
        }        
    }

    /// <summary>
    /// No undoes what HandleOnEndTurnButtonClicked did, handing control back to the current team.
    /// </summary>
    private void HandleOnEndTurnCheckMenuNo(){
        checkMenu.OnYesClick -= HandleOnEndTurnCheckMenuYes;
        checkMenu.OnNoClick -= HandleOnEndTurnCheckMenuNo;
        Destroy(checkMenu.gameObject);

        game.match.currentTeam.teamController.SetActive(true);
        game.gameCamera.SetLocked(false);
    }

    private void HandleOnGameCameraMove(Vector3 position) {
        // A viewport x below 0 means the ball is off the left edge of the screen and above 1 means
        // off the right, so each side's indicator lights only when the ball lies beyond that edge;
        // both stay off while it is in view.
        Vector3 view = game.gameCamera.cachedCamera.WorldToViewportPoint(game.board.ball.transform.position);
        p1BallIndicator.SetActive((view.x < 0));
        p2BallIndicator.SetActive((view.x > 1));
    }

    private void HandleOnGameCameraChangeZoom(bool inZoom) {
        // Arrows show only when the turn controls are on and the camera is not zoomed.
        cameraLeftButton.gameObject.SetActive(isEndTurnButtonActive && !inZoom);
        cameraRightButton.gameObject.SetActive(isEndTurnButtonActive && !inZoom);
        UpdateZoomImage();
    }

    /// <summary>
    /// SetZoomAndBallButtonActive is re-run only while the turn controls are shown, so the zoom and
    /// ball choice follows the new input mode; otherwise the buttons stay hidden.
    /// </summary>
    private void HandleOnInputMethodChange(InputMode inputMethod) {
        // reset the button display depending on the input mode
        if(isEndTurnButtonActive) {
            SetZoomAndBallButtonActive(true);
        }
    }

    /// <summary>
    /// Same rule as HandleOnInputMethodChange, triggered by a gamepad type change.
    /// </summary>
    private void HandleOnGamepadTypeChange(GamepadType gamepadType, SwitchControllerMode switchControllerMode) {
        // reset the button display depending on the input mode
        if(isEndTurnButtonActive) {
            SetZoomAndBallButtonActive(true);
        }
    }

    private void SetZoomAndBallButtonActive(bool isActive) {
        // When the input is a gamepad and GUIManager reports InSingleJoyConMode, zoomButton and
        // ballButton are hidden and only zoomLongButton follows isActive; otherwise zoomLongButton
        // is hidden and the other two follow isActive. With isActive false, all three end up
        // hidden either way.
        bool showZoomButtonInstead = GUIManager.Instance.IsCurrentInputModeGamePad && GUIManager.Instance.InSingleJoyConMode;
        zoomButton.gameObject.SetActive(showZoomButtonInstead ? false : isActive);
        ballButton.gameObject.SetActive(showZoomButtonInstead ? false : isActive);
        zoomLongButton.gameObject.SetActive(!showZoomButtonInstead ? false : isActive);
    }
}
