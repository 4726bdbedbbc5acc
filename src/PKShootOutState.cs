/*
 * Runs a penalty shoot-out as a chain of callbacks, not through Act or Reason, which are empty.
 * DoBeforeEntering resets sides, board and statuses, then builds one reversed shooter list per
 * team in turn. Once both lists exist it creates the PKShootOutData and loops: the overlay
 * announces the shooter, NextPK stages the kick, and the controller's end event records the
 * outcome. A goal first plays the goal scene and goal overlay before continuing. The loop goes on
 * until the shoot-out data reports that it has ended, then fires the EndPKShootOut transition.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PK shoot out state.
/// The current shooter from the shoot out data is positioned on the penalty spot
/// and controlled to take the shot.
/// Should the shoot out have ended, the state will transition out.
/// Otherwise, the next player is set in place for the shoot out.
/// </summary>
public class PKShootOutState : FSMState {
    private Game game;
    private Player shooter;
    private PKShootOutData pkShootOutData;
    private PKShootController pkShootController;
    private PKPlayerListOverlay pkPlayerListOverlay;
    private PKShootOutOverlay pkShootOutOverlay;
    private GoalOverlay goalOverlay;
    /// <summary>
    /// Counts how many teams have had their shooter list built; both list-building methods advance
    /// and test it.
    /// </summary>
    private int currentTeamIndex;
    private List<Team> teamList;
    private List<List<Player>> teamPlayerList;

    public PKShootOutState(StateId stateId, FSMStateMachine stateMachine, Game game) : base(stateId,stateMachine) {
        this.game = game;
    }

    public override void DoBeforeEntering()
    {
        // The index must restart at zero on every entry, or the second shoot-out would skip
        // building the team lists.
        currentTeamIndex = 0;
        game.match.p1Team.setTeamOnLeft(true);
        game.match.p2Team.setTeamOnLeft(false);
        game.scorecard.UpdateTeamSides();
        game.ClearBoard();
        teamList = new List<Team>();
        teamPlayerList = new List<List<Player>>();
        teamList.Add(game.match.p1Team);
        teamList.Add(game.match.p2Team);
        ClearPlayerStatuses(game.match.p1Team);
        ClearPlayerStatuses(game.match.p2Team);
        ShowPKPlayerListOverlay();
        game.gameCamera.MoveToCenter();
    }

	public override void Reason (GameObject player, GameObject npc) {
		
	}

    public override void Act (GameObject player, GameObject npc) {
        
    }

    /// <summary>
    /// No overlay is shown here: the list is handed straight to the close handler. For two teams,
    /// index 0 becomes 1 and 1 &lt; 2 recurses, then index 1 becomes 2 and 2 &lt; 2 stops.
    /// </summary>
    private void ShowPKPlayerListOverlay()
    {
        Team team = teamList[currentTeamIndex];
        currentTeamIndex++;
        // Copies the list before reversing, so the team's own FieldPlayerList keeps its order;
        // [A,B,C] is passed on as [C,B,A].
        List<Player> tempPlayerList = new List<Player>(team.FieldPlayerList);
        tempPlayerList.Reverse();
        OnPKPlayerListOverlayClosed(tempPlayerList);
    }

    private void OnPKPlayerListOverlayClosed(List<Player> playerList)
    {
        teamPlayerList.Add(playerList);
        if (pkPlayerListOverlay != null) {
            Object.Destroy(pkPlayerListOverlay.gameObject);
        }

        if (currentTeamIndex < teamList.Count) {
            ShowPKPlayerListOverlay();
        } else {
            // Lists are added in the same order as teamList, so index 0 pairs p1 with its shooters
            // and index 1 pairs p2.
            pkShootOutData = new PKShootOutData(teamList[0], teamPlayerList[0], teamList[1], teamPlayerList[1]);
            ShowPKShootOutOverlay();
        }
    }

    private void NextPK()
    {
        game.scorecard.SetMenuActive(true);
        // Re-places both squads on their configured shoot-out squares before every kick, undoing
        // any movement from the last one.
        PositionPlayerList(game.match.p1Team, game.board.boardConfig.PKShootOutP1TeamIndexList);
        PositionPlayerList(game.match.p2Team, game.board.boardConfig.PKShootOutP2TeamIndexList);

        SquareIndex pkSquareIndex = game.board.boardConfig.RetrievePKSquareIndex(false);
        game.gameCamera.SetInZoom(false);
        game.gameCamera.MoveToIndex(pkSquareIndex, true);
        game.gameCamera.SetLocked(true);

        // The shooter is read from the shoot-out data each time, so which player kicks is decided
        // by PKShootOutData, not by this state.
        shooter = pkShootOutData.CurrentShooter;
        shooter.GiveBall(true);
        shooter.MoveToIndex(pkSquareIndex);
        SquareIndex shooterSquareIndex = game.board.boardConfig.RetrieveGoalSquareIndex(true);
        SquareIndex keeperSquareIndex = game.board.boardConfig.RetrieveGoalSquareIndex(false);
        shooter.team.GK.MoveToIndex(shooterSquareIndex);
        shooter.team.opponentTeam.GK.MoveToIndex(keeperSquareIndex);
        shooter.team.GK.Flip(false);
        shooter.team.opponentTeam.GK.Flip(true);

        // Puts the shooting team on the left for the kick; the success path sets p1 back on the
        // left before the scorecard is redrawn.
        shooter.team.setTeamOnLeft(true);
        shooter.team.opponentTeam.setTeamOnLeft(false);

        shooter.SetPKShootModifierActive(true);
        pkShootController = new PKShootController(game, shooter, shooter.team.opponentTeam.GK);
        // The handler unsubscribes itself when called, so each controller reports at most one
        // result to this state.
        pkShootController.OnEnd += HandleOnPKShootControllerEnd;
    }

    private void ShowPKShootOutOverlay()
    {
        game.scorecard.SetMenuActive(false);
        pkShootOutOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.pkShootOutOverlayPrefab).GetComponent<PKShootOutOverlay>();
        // OnPKShootOutOverlayEnd is the only place that starts the next kick, so every kick waits
        // for this overlay to finish.
        pkShootOutOverlay.Init(pkShootOutData, pkShootOutData.CurrentShooter, OnPKShootOutOverlayEnd);
    }

    private void OnPKShootOutOverlayEnd()
    {
        Object.Destroy(pkShootOutOverlay.gameObject);
        NextPK();
    }

    private void HandleOnPKShootControllerEnd(bool success)
    {
        pkShootController.OnEnd -= HandleOnPKShootControllerEnd;
        shooter.SetPKShootModifierActive(false);
        if (success) {
            // Scores are read before AddPKGoal so the goal overlay gets the old values; score is
            // the scoring team's new total.
            int p1InitialScore = game.match.p1Team.Score;
            int p2InitialScore = game.match.p2Team.Score;
            pkShootOutData.CurrentTeamData.team.AddPKGoal(shooter, game.board.ball.currentAbility);
            int score = pkShootOutData.CurrentTeamData.team.Score;
            game.scorecard.UpdateScore();
            pkShootOutData.UpdatePKData(shooter, PKOutcome.Converted);
            game.match.p1Team.setTeamOnLeft(true);
            game.match.p2Team.setTeamOnLeft(false);
            game.scorecard.UpdateTeamSides();
            // The goal overlay is built lazily and handed to the goal scene, which decides when to
            // create it; its animation end then continues the shoot-out.
            System.Action instantiateGoalOverlayMethod = () => {
                goalOverlay = GameUIMenuDatabase.instantiateGoalOverlay();
                goalOverlay.Init(game.match.p1Team.teamConfig, game.match.p2Team.teamConfig, p1InitialScore, p2InitialScore, score,
                    shooter.team.isTeamOnLeft);
                goalOverlay.onAnimationEnd += HandleOnGoalOverlayEnd;
            };
            GoalSceneOverlay goalSceneOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.goalSceneOverlayPrefab).GetComponent<GoalSceneOverlay>();
            goalSceneOverlay.Init(false, instantiateGoalOverlayMethod);
        } else {
            pkShootOutData.UpdatePKData(shooter, PKOutcome.Missed);
            EndPKShoot();
        }
    }

    private void EndPKShoot()
    {
        // Checked after each recorded outcome, whether converted or missed; otherwise the overlay
        // for the next shooter is shown.
        if (pkShootOutData.HasEnded) {
            game.stateMachine.PerformTransition(Transition.EndPKShootOut);
        } else {
            ShowPKShootOutOverlay();
        }
    }

    private void HandleOnGoalOverlayEnd()
    {
        goalOverlay.onAnimationEnd -= HandleOnGoalOverlayEnd;
        EndPKShoot();
    }

    /// <summary>
    /// Maps FieldPlayerList[i] to indexList[i], so indexList needs at least as many entries as the
    /// team has field players. Red-carded players are skipped and their square stays empty.
    /// </summary>
    private void PositionPlayerList(Team team, List<SquareIndex> indexList)
    {
        for (int i = 0; i < team.FieldPlayerList.Count; i++) {
            Player p = team.FieldPlayerList[i];
            if (!p.HasRedCard) {
                p.MoveToIndex(indexList[i]);
                p.Idle();
                p.Flip(false);
                p.ResetMoves();
            }
        }
    }

    private void ClearPlayerStatuses(Team team)
    {
        for (int i = 0; i < team.FieldPlayerList.Count; i++) {
            Player p = team.FieldPlayerList[i];
            p.ClearAllStatus();
        }
    }
   
}
