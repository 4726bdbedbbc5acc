/*
 * Handles every break in play once time runs out, after half time, full time, extra time or the
 * shoot-out. It picks a title and restores stamina, plays a whistle with a turn overlay, then
 * optionally a win/lose overlay, then the full-time summary. When that closes, it either leaves
 * the match via EndMatch or PKShootOut, or sets up the next period. In the second case it lets
 * each team change formation in order: AI teams substitute on their own, humans through an
 * overlay. Once both teams are done, it hands the new half and duration to the game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TimeUpState : FSMState {
    private Game game;
    /// <summary>
    /// Counts teams that have finished changing formation; it is reset on entry so each break
    /// visits both teams.
    /// </summary>
    private int currentTeamIndex;
    private string titleMessage;
    private List<Team> teamList;
    private FullTimeOverlay fullTimeOverlay;
    private ChangeFormationOverlay changeFormationOverlay;
    private PlayerTurnOverlay playerTurnOverlay;
    private WinLoseOverlay winLoseOverlay;
    /// <summary>
    /// Filled only when play continues, then passed to Game.EndCurrentHalf along with
    /// currentDuration.
    /// </summary>
    private int currentHalf;
    private int currentDuration;

    public TimeUpState (StateId stateId, FSMStateMachine stateMachine, Game game) : base(stateId,stateMachine) {
        this.game = game;
    }

    public override void DoBeforeEntering () {
        currentTeamIndex = 0;
        titleMessage = string.Empty;
        teamList = new List<Team>();
        teamList.Add(game.match.p1Team);
        teamList.Add(game.match.p2Team);
        game.gameCamera.SetLocked(true);
        CheckCurrentHalf();
    }

	public override void Reason (GameObject player, GameObject npc) {
		
	}

    public override void Act (GameObject player, GameObject npc) {
        
    }

    private void CheckCurrentHalf()
    {
        // Reaching the configured number of halves means the closing whistle; the first true flag,
        // shoot-out before extra time, chooses the title. Earlier halves get a half-time title.
        if (game.match.currentHalf == game.match.matchConfig.numHalves) {
            if (game.match.onPKShootOut) {
                titleMessage = LocalisationManager.Retrieve("pkShootOutEnd");
                RecoverPlayerSP(GameConfig.ExtraTimeRecoverSPValue);
            } else if (game.match.onExtraTime) {
                titleMessage = LocalisationManager.Retrieve("fullExtraTime");
                RecoverPlayerSP(GameConfig.ExtraTimeRecoverSPValue);
            } else {
                titleMessage = LocalisationManager.Retrieve("fullTime");
                RecoverPlayerSP(GameConfig.ExtraTimeRecoverSPValue);
                
            }
        } else {
            if (game.match.onExtraTime) {
                titleMessage = LocalisationManager.Retrieve("halfExtraTime");
                RecoverPlayerSP(GameConfig.ExtraTimeRecoverSPValue);
            } else {
                titleMessage = LocalisationManager.Retrieve("halfTime");
                // Only a normal half time uses HalfTimeRecoverSPValue; every other break uses the
                // extra-time value.
                RecoverPlayerSP(GameConfig.HalfTimeRecoverSPValue);
            }
        }
        ShowTimeOverlay(titleMessage);
    }

    private void ShowTimeOverlay(string message)
    {
        playerTurnOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.turnOverlayPrefab).GetComponent<PlayerTurnOverlay>();
        playerTurnOverlay.Init(message, HandleOnTimeOverlayEnded);
        Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.Whistle);
    }

    private void HandleOnTimeOverlayEnded()
    {
        // The win/lose overlay needs both the match and any shoot-out to be over; either way the
        // flow ends in ShowFullTimeOverlay.
        if (game.match.HasEnded && game.match.HasPKEnded) {
            winLoseOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.winLoseOverlayPrefab).GetComponent<WinLoseOverlay>();
            winLoseOverlay.Init(game.match, HandleOnWinLoseOverlayEnded);
        } else {
            ShowFullTimeOverlay();
        }
    }

    private void HandleOnWinLoseOverlayEnded()
    {
        ShowFullTimeOverlay();
    }

    private void ShowFullTimeOverlay()
    {
        game.scorecard.gameObject.SetActive(false);
        fullTimeOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.fullTimeOverlayPrefab).GetComponent<FullTimeOverlay>();
        fullTimeOverlay.Init(game.match, titleMessage, CheckHasMatchEnded);
    }

    private void CheckHasMatchEnded()
    {
        Object.Destroy(fullTimeOverlay.gameObject);
        // An ended draw goes to penalties only when usePK is set and no shoot-out has run yet;
        // onPKShootOut is set before the transition, so the next time-up leaves via EndMatch.
        if (game.match.HasEnded) {
            if (game.match.onPKShootOut) {
                game.stateMachine.PerformTransition(Transition.EndMatch);
            } else {
                if (game.match.IsDraw && game.match.matchConfig.usePK) {
                    game.match.onPKShootOut = true;
                    game.stateMachine.PerformTransition(Transition.PKShootOut);
                } else {
                    game.stateMachine.PerformTransition(Transition.EndMatch);
                }
            }
        } else {
            // Play continues: after the last half this starts extra time at half 1; otherwise it
            // is half 2 of extra time or of normal time, each with its own duration.
            if (game.match.currentHalf == game.match.matchConfig.numHalves) {
                game.match.onExtraTime = true;
                currentHalf = 1;
                currentDuration = game.match.matchConfig.ExtraTimeDuration;
            } else {
                if (game.match.onExtraTime) {
                    currentHalf = 2;
                    currentDuration = game.match.matchConfig.ExtraTimeDuration;
                } else {
                    currentHalf = 2;
                    currentDuration = game.match.matchConfig.duration;
                }
            }
            ShowChangeFormationOverlay();
        }
    }

    /// <summary>
    /// Serves as its own callback: the human overlay calls it when closed, and AI teams recurse
    /// into it directly, so the previous overlay is destroyed first and the next team is taken.
    /// </summary>
    private void ShowChangeFormationOverlay()
    {
        if (changeFormationOverlay != null) {
            Object.Destroy(changeFormationOverlay.gameObject);
        }

        if (currentTeamIndex < teamList.Count) {
            Team team = teamList[currentTeamIndex];
            currentTeamIndex++;
            if (team.isAI) {
                List<PlayerConfig> benchPlayerList = new List<PlayerConfig>();
                // Stops once the chosen substitutes reach the team's remaining allowance; with
                // zero subs left, nobody is changed.
                for (int i = 0; i < team.FieldPlayerList.Count && benchPlayerList.Count < team.numAvailableSubs; i++) {
                    Player p = team.FieldPlayerList[i];
                    if (!p.playerConfig.playerCondition.isCaptain && 
                        p.playerConfig.playerCondition.IsSPUnderPercentage(p, 0.5f)) {
                        for (int j = 0; j < team.BenchPlayerConfigList.Count; j++) {
                            PlayerConfig bp = team.BenchPlayerConfigList[j];
                            if (!benchPlayerList.Contains(bp) && p.playerConfig.position == bp.position) {
                                // Swaps formation slots, for example a field player on 3 and a
                                // bench player on 12 become 12 and 3. The sort below then moves
                                // the bench player into slot 3.
                                int tempPosIndex = p.playerConfig.playerCondition.formationIndex;
                                p.playerConfig.playerCondition.formationIndex = bp.playerCondition.formationIndex;
                                bp.playerCondition.formationIndex = tempPosIndex;
                                benchPlayerList.Add(bp);
                                break;
                            }
                        }
                    }
                    if (benchPlayerList.Count >= team.numAvailableSubs) {  
                        break;
                    }
                }
                team.numAvailableSubs = team.numAvailableSubs - benchPlayerList.Count;
                // Rebuilds playerConfigList ordered by formationIndex, which is how the swaps take
                // effect.
                team.playerConfigList = team.playerConfigList.OrderBy(p => p.playerCondition.formationIndex).ToList();
                ShowChangeFormationOverlay();
            } else {
                changeFormationOverlay = GameUIMenuDatabase.instantiateChangeFormationOverlay();
                changeFormationOverlay.Init(team, game.match.matchConfig, ShowChangeFormationOverlay);
                changeFormationOverlay.SetInputController(team.teamController.inputController);
            }
        } else {
            EndCurrentHalf();
        }
    }

    private void EndCurrentHalf()
    {
        game.EndCurrentHalf(currentHalf, currentDuration);
        // The half is ended before the transition, so the next state sees the new half number and
        // duration.
        game.stateMachine.PerformTransition(Transition.EndChangeFormation);
    }

    /// <summary>
    /// For each index it pairs the p1 and p2 field players, passes floor(max SP × spPercentage) to
    /// UpdateSP, and removes Tired. For example, max SP 95 at 0.5 gives 47.
    /// </summary>
    private void RecoverPlayerSP(float spPercentage)
    {
        for (int i = 0; i < game.match.p1Team.FieldPlayerList.Count; i++) {
            Player p1 = game.match.p1Team.FieldPlayerList[i];
            Player p2 = game.match.p2Team.FieldPlayerList[i];
            p1.UpdateSP(Mathf.FloorToInt(p1.playerConfig.playerCondition.RetrieveMaxSP(p1.team.teamConfig.level, p1.team.teamConfig.maxLevel, p1.team.teamConfig.statModifier) * spPercentage));
            p2.UpdateSP(Mathf.FloorToInt(p2.playerConfig.playerCondition.RetrieveMaxSP(p2.team.teamConfig.level, p2.team.teamConfig.maxLevel, p2.team.teamConfig.statModifier) * spPercentage));
            p1.playerConfig.playerCondition.statusManager.RemoveStatus(StatusEffect.Tired);
            p2.playerConfig.playerCondition.statusManager.RemoveStatus(StatusEffect.Tired);
        }
    }
    
}
