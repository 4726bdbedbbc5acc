/*
 * An in-match debug panel that init fills from the game, match and board. It builds one button per
 * player for each team and wires controls for time scale, match time, pausing both AI controllers
 * and ending the user's turn. Clicking a player button shows and initialises the player sub-menu,
 * and that sub-menu's back button closes and hides it again. init must run before any button is
 * used, because every handler reads the stored game, match and board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class DebugMenu : UIMenu
{
    public GameObject playerButtonPrefab;

    public DebugMenu_PlayerMenu playerMenu;

    public VerticalList p1TeamPlayerList;
    public VerticalList p2TeamPlayerList;

    public UIToggle showIndexToggle;
    public Text ballIndexLabel;

    public Text timeScale;
    public UIButton minusButton;
    public UIButton plusButton;

    public Text matchTimeLabel;

    public UIButton matchTimeMinusButton;
    public UIButton matchTimePlusButton;

    public UIButton pauseAIButton;
    public UIButton endTurnButton;

    private Game game;
    private Match match;
    private Board board;
    private float currentTimeScale;

    private List<UIButton> p1TeamPlayerButtonList;
    private List<UIButton> p2TeamPlayerButtonList;

    public void init(Game game, Match match, Board board)
    {
        this.game = game;
        this.match = match;
        this.board = board;

        playerMenu.gameObject.SetActive(false);
        playerMenu.backButton.onClick += onPlayerMenuBackButtonClick;

        createList(p1TeamPlayerList, p1TeamPlayerButtonList, match.p1Team);
        createList(p2TeamPlayerList, p2TeamPlayerButtonList, match.p2Team);

        minusButton.onClick += onMinusButtonClick;
        plusButton.onClick += onPlusButtonClick;

        currentTimeScale = 1f;
        ballIndexLabel.text = "BALL INDEX: " + board.ball.Index;

        pauseAIButton.onClick += OnPauseAIButtonClick;
        endTurnButton.onClick += OnEndTurnButtonClick;

        matchTimeLabel.text = match.time.ToString();

        matchTimeMinusButton.onClick += OnMatchTimeMinusButtonClick;
        matchTimePlusButton.onClick += OnMatchTimePlusButtonClick;
    }

    /// <summary>
    /// Creates one button per player in team order, labels it with the short name and the position
    /// in brackets, attaches the Player, and passes the buttons' transforms to the vertical list in
    /// the same order.
    /// </summary>
    private void createList(VerticalList playerList, List<UIButton> buttonList, Team team)
    {
        buttonList = new List<UIButton>();

        for (var k = 0; k < team.playerList.Count; ++k)
        {
            var buttonObj = Instantiate(playerButtonPrefab);
            var dataButton = buttonObj.GetComponent<PlayerDataButton>();
            Player player = team.playerList[k];
            String playerName = player.playerConfig.ShortName;
            string playerPosition = player.playerConfig.position;
            dataButton.SetText(playerName + " (" + playerPosition + ")");
            dataButton.SetData(player);
            buttonList.Add(dataButton);

            dataButton.onClick += onButtonClick;
        }

        playerList.init(buttonList.Select(b => b.transform).ToList());
    }

    private void onButtonClick(Player player)
    {
        // The sub-menu is activated before it is initialised with the board and the chosen player,
        // and on back it is closed before being deactivated.
        playerMenu.gameObject.SetActive(true);
        playerMenu.init(board, player);
    }

    private void onPlayerMenuBackButtonClick()
    {
        playerMenu.Close();
        playerMenu.gameObject.SetActive(false);
    }

    private void onMinusButtonClick()
    {
        updateTimeScale(-0.25f);
    }

    private void onPlusButtonClick()
    {
        updateTimeScale(0.25f);
    }

    /// <summary>
    /// Each click steps the scale by 0.25, and the result is clamped to the range 0.5 to 2 and
    /// applied globally through Time.timeScale. From 1, two minus clicks give 0.5, and at 2 a plus
    /// click stays at 2. The label is only written here.
    /// </summary>
    private void updateTimeScale(float value)
    {
        currentTimeScale += value;
        currentTimeScale = Mathf.Clamp(currentTimeScale, 0.5f, 2f);
        Time.timeScale = currentTimeScale;
        timeScale.text = currentTimeScale.ToString();
    }

    /// <summary>
    /// Both team controllers are cast to TeamAIController, so the cast throws InvalidCastException
    /// if either team has another kind of controller.
    /// </summary>
    private void OnPauseAIButtonClick()
    {
        ((TeamAIController)match.p1Team.teamController).isPaused = true;
        ((TeamAIController)match.p2Team.teamController).isPaused = true;
    }

    private void OnEndTurnButtonClick()
    {
        MessageBus.instance.DispatchUserTurnEnded();
    }

    private void OnMatchTimeMinusButtonClick()
    {
        // Match time has no bounds here; each click moves it by one, rewrites the label and asks
        // the scorecard to refresh its time.
        match.time--;
        matchTimeLabel.text = match.time.ToString();
        game.scorecard.UpdateTime();
    }

    private void OnMatchTimePlusButtonClick()
    {
        match.time++;
        matchTimeLabel.text = match.time.ToString();
        game.scorecard.UpdateTime();
    }
}
