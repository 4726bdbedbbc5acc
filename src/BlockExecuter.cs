/*
 * Handles the moment a kicked ball reaches a square that an opponent has chosen to block.
 * HasToBlock finds the first opponent whose blockToIndex matches the next square and removes it
 * from the list. It then starts Block, whose branch depends on the ball's current ability.
 * Blockable shots go through the auto-block menu, an optional status overlay and then EndBlock.
 * Fields carry the kicker, blocker, target square, pass flag and menu result across these
 * callbacks. Tornado, helix and hawthorn shots affect the blocker and let the ball continue. A
 * failed block resumes the pass or shot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BlockExecuter
{
    public event Action onMenuShow;

    Player kicker;
    Player blocker;
    SquareIndex blockToIndex;

    GameScene game;
    Board board;

    /// <summary>
    /// Set in HasToBlock and read by ResumeBallTrajectory to pick ResumePass or ResumeShot.
    /// </summary>
    bool isPass;
    /// <summary>
    /// These three are copied from the menu result in OnMenuEnd, so that the argument-free overlay
    /// callback can still pass them to EndBlock.
    /// </summary>
    bool success;
    int blockPower;
    InflictedStatusResult inflictedStatusResult;

    public BlockExecuter(GameScene game, Board board)
    {
        this.game = game;
        this.board = board;
    }

    public bool HasToBlock(Player kicker,
                           SquareIndex nextSquareIndex,
                           List<Player> opponentBlockList,
                           bool isPass)
    {
        this.kicker = kicker;
        this.isPass = isPass;

        // The method returns on the first match, so removing inside the loop never skips an
        // element. The removal stops that opponent from blocking again on later squares.
        for (int i = 0; i < opponentBlockList.Count; i++)
        {
            Player opponent = opponentBlockList[i];

            if (opponent.blockToIndex == nextSquareIndex)
            {
                opponentBlockList.RemoveAt(i);

                Block(opponent, nextSquareIndex);

                return true;
            }
        }

        return false;
    }

    /*
     * Private Methods
     */

    private void Block(Player blocker, SquareIndex blockToIndex)
    {
        this.blocker = blocker;
        this.blockToIndex = blockToIndex;

        // Order matters: CanBeBlocked is checked before the ability ids, so a blockable ability
        // always goes to the menu.
        if (board.ball.currentAbility.CanBeBlocked)
        {
            OpenBlockActionMenu();
        }
        else if (board.ball.currentAbility.id == "tornadoShot")
        {
            // The push is one square away from the kick origin on each axis. Example: blocker at
            // (3,5), kicked from (1,5) gives xDiff 2, which becomes 1, and yDiff 0, so the push
            // target is (4,5).
            int xDiff = blocker.index.x - board.ball.kickedFromIndex.x;
            int yDiff = blocker.index.y - board.ball.kickedFromIndex.y;

            if (xDiff != 0)
            {
                xDiff = (int)Mathf.Sign(xDiff);
            }

            if (yDiff != 0)
            {
                yDiff = (int)Mathf.Sign(yDiff);
            }

            var pushSquareIndex = new SquareIndex(blocker.index.x + xDiff, blocker.index.y + yDiff);

            // If the target square is occupied or off the board, the blocker is pushed to its own
            // square and stays put.
            if (board.IsPlayerOnSquare(pushSquareIndex) || !board.IsValidIndex(pushSquareIndex))
            {
                pushSquareIndex = blocker.index;
            }

            blocker.PushToIndex(pushSquareIndex);
            ResumeBallTrajectory();

            Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.Tornado);
        }
        else if (board.ball.currentAbility.id == "helixShot")
        {
            int maxHp = blocker.playerConfig.playerCondition.RetrieveMaxSP(blocker.team.teamConfig.level,
                                                                           blocker.team.teamConfig.maxLevel,
                                                                           blocker.team.teamConfig.statModifier);
            int damageToInflict = Mathf.FloorToInt(maxHp * GameConfig.DamageSPPercentage);
            // The clamp always leaves the blocker at least one point. For example, a computed 12
            // against a maximum of 10 becomes 9.
            damageToInflict = Mathf.Clamp(damageToInflict, 0, maxHp - 1);

            blocker.InflictDamageAndSetStunned(damageToInflict);
            ResumeBallTrajectory();
        }
        else if (board.ball.currentAbility.id == "hawthornShot")
        {
            // This local shadows the field of the same name, and this branch never reaches
            // EndBlock.
            InflictedStatusResult inflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, blocker);

            blocker.InflictStatus(StatusEffect.Poison, inflictedStatusResult);
            blocker.InflictDamageAndSetStunned(0);
            ResumeBallTrajectory();
        }
        else
        {
            // This is an unblockable ability with no special effect. EndBlock skips the power
            // display and, because success is false, resumes the ball.
            EndBlock(success: false, inflictedStatusResult: new InflictedStatusResult());
        }
    }

    private void OpenBlockActionMenu()
    {
        // OnMenuEnd removes this handler first, so each block gets exactly one callback.
        game.actionMenu.actionAutoBlockMenu.OnMenuEnd += OnMenuEnd;
        game.actionMenu.ShowAutoBlockMenu(blocker, kicker);
    }

    private void OnMenuEnd(bool success, int blockPower, InflictedStatusResult inflictedStatusResult)
    {
        game.actionMenu.actionAutoBlockMenu.OnMenuEnd -= OnMenuEnd;
        game.actionMenu.HideAutoBlockMenu();

        this.success = success;
        this.blockPower = blockPower;
        this.inflictedStatusResult = inflictedStatusResult;

        // The overlay only plays for abilities with a status. Otherwise the flow continues
        // straight to EndBlock.
        if (board.ball.currentAbility.HasStatus)
        {
            GameObject blockSceneOverlayGO = MonoBehaviour.Instantiate(Singleton<GameUIMenuDatabase>.Instance.blockSceneOverlayPrefab);
            BlockSceneOverlay blockSceneOverlay = blockSceneOverlayGO.GetComponent<BlockSceneOverlay>();

            blockSceneOverlay.Init(blocker,
                                   board.ball.currentAbility,
                                   gameMode: game.match.matchConfig.gameMode,
                                   success: success,
                                   inflictedStatusResult: inflictedStatusResult,
                                   onEnd: OnBlockSceneOverlayEndAction);
        }
        else
        {
            OnBlockSceneOverlayEndAction();
        }
    }

    private void OnBlockSceneOverlayEndAction()
    {
        EndBlock(success,
                 inflictedStatusResult);
    }

    private void EndBlock(bool success, InflictedStatusResult inflictedStatusResult)
    {
        // Block power is only shown for blockable abilities, since only the menu path sets
        // blockPower.
        if (board.ball.currentAbility.CanBeBlocked)
        {
            string label = LocalisationManager.Retrieve("blockPower").ToUpper();
            PlayerActionPowerItem playerActionPowerItem = game.scorecardBase.RetrieveTeamPowerItem(blocker.team);
            playerActionPowerItem.Show(blockPower, label, LocalisationManager.Retrieve("block"));
        }

        blocker.Block(board.ball.kickedFromIndex,
                      blockToIndex,
                      success,
                      inflictedStatusResult);

        // On a successful block the ball is not resumed here. It is left to blocker.Block.
        if (!success)
        {
            ResumeBallTrajectory();
        }
    }

    private void ResumeBallTrajectory()
    {
        if (isPass)
        {
            board.ball.ResumePass();
        }
        else
        {
            board.ball.ResumeShot();
        }
    }
}
