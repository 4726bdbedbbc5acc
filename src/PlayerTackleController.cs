/*
 * Runs one tackle between a tackler and the player on the target square. Tackle stuns a tackler
 * whose attempt failed, starts the dribbler's response and a coroutine that slides the tackler
 * onto the target, then plays the animation and sound. When the slide ends, the board positions
 * are updated and OnTackleEnd fires. Players standing on spikes may then be poisoned, and the
 * team's tackle count drops by one.
 */
using System.Collections;
using System;
using UnityEngine;

public class PlayerTackleController
{
    Board board;
    Player tackler;
    Player dribbler;
    TackleResult tackleResult;

    public PlayerTackleController(Board board, Player tackler)
    {
        this.board = board;
        this.tackler = tackler;
    }

    public event Action OnTackleEnd;

    /// <summary>
    /// Expects a player on tackleIndex. A dribbler that is mid-move dribbles to its next move
    /// square; otherwise it dribbles to the tackler's square.
    /// </summary>
    public void Tackle(SquareIndex tackleIndex, AbilityData dribbleAbility, bool isAuto, TackleResult tackleResult)
    {
        this.tackleResult = tackleResult;

        if (!tackleResult.IsSuccess)
        {
            tackler.SetStunned();
        }

        // Flip is passed whether the target lies at a lower x than the tackler.
        tackler.Flip(tackleIndex.x < tackler.index.x);

        dribbler = board.RetrievePlayerOnSquare(tackleIndex);

        SquareIndex dribbleToIndex = tackler.index;

        if (dribbler.InMove)
        {
            dribbleToIndex = dribbler.NextMoveSquareIndex;
        }

        dribbler.Dribble(dribbleToIndex, dribbleAbility, isAuto, tackleResult);

        // The coroutine runs on the shared CustomMonoBehaviour instance, since this class is not a
        // MonoBehaviour.
        CustomMonoBehaviour.Instance.StartCoroutine(UpdateTackle(tackleIndex, isAuto));

        tackler.playerAnimator.Tackle(tackleResult.IsSuccess);

        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Tackle);
    }

    IEnumerator UpdateTackle(SquareIndex tackleToIndex, bool isAuto)
    {
        // InMove is read once, after Dribble has been called, and reused after the slide for the
        // board update.
        bool isDribblerInMove = dribbler.InMove;
        SquareIndex dribbleToIndex = tackler.index;

        if (isDribblerInMove)
        {
            dribbleToIndex = dribbler.NextMoveSquareIndex;
        }

        Vector2 direction = (tackleToIndex.V2 - tackler.index.V2).normalized;

        Vector3 position = board.IndexToWorld(tackler.index);
        Vector3 targetPosition = board.IndexToWorld(tackleToIndex);
        // Distances are compared as squared magnitudes from the start position, and the loop stops
        // once the tackler is at least as far out as the target. For example, a target 1 world
        // unit away gives a magnitude of 1, and the loop ends when the squared travel reaches 1.
        Vector3 newPosition = targetPosition - position;
        float magnitude = newPosition.sqrMagnitude;

        Vector3 newCurrentPosition = tackler.cachedTransform.position - position;
        float currentMagnitude = newCurrentPosition.sqrMagnitude;

        Vector3 directionV3 = Util.v2ToV3(direction);

        while (currentMagnitude < magnitude)
        {
            tackler.cachedTransform.position += directionV3 * tackler.tackleAndDribbleSpeed * Time.deltaTime;
            currentMagnitude = (tackler.cachedTransform.position - position).sqrMagnitude;
            yield return null;
        }

        // Snaps the tackler onto the exact target, because the last frame's step usually
        // overshoots it.
        tackler.cachedTransform.position = board.IndexToWorld(tackleToIndex);

        //Dribbler and tackler move depending if the dribbler was moving
        if (isDribblerInMove)
        {
            board.SetPlayerOnIndex(dribbleToIndex, dribbler);
            board.SetPlayerOnIndex(tackleToIndex, tackler);
        }
        else
        {
            // Otherwise the two players exchange squares on the board.
            board.SwapIndex(dribbler, tackler);
        }

        if (OnTackleEnd != null)
        {
            OnTackleEnd();
        }

        // Spikes are checked after the board update, so each player is tested on its new square.
        // The poison roll may fail, but the damage animation plays either way.
        if (board.HasSquareSpikes(tackler.index))
        {
            InflictedStatusResult result = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, tackler);
            tackler.InflictStatus(StatusEffect.Poison, result);
            tackler.playerAnimator.Damage();
        }

        if (board.HasSquareSpikes(dribbler.index))
        {
            InflictedStatusResult result = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, dribbler);
            dribbler.InflictStatus(StatusEffect.Poison, result);
            dribbler.playerAnimator.Damage();
        }

        // The count drops only after the slide completes, not when Tackle is called.
        tackler.team.UpdateNumTackles(tackler.team.numTackles - 1);
    }
}
