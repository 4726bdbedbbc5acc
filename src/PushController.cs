using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a player from one square to another: the board is updated at once and the on-screen move
/// is then tweened by a coroutine. Once the tween ends the player is stunned.
/// </summary>
public class PushController {
    private const float Speed = 2;

    private Player player;
    private Board board;

    //Used for animating the push.
    private SquareIndex index;
    private Vector3 startPosition;
    private Vector3 endPosition;

    public PushController(Player player, Board board) {
        this.player = player;
        this.board = board;
    }

    public void Push(SquareIndex fromIndex, SquareIndex toIndex) {
        index = fromIndex;
        startPosition = board.IndexToWorld(fromIndex);
        endPosition = board.IndexToWorld(toIndex);

        // Board occupancy changes before the move is animated, so board queries already see the
        // player on toIndex while it is still sliding.
        board.SetPlayerOnIndex(toIndex, player);

        Singleton<CustomMonoBehaviour>.Instance.StartCoroutine(UpdatePush());
    }

    private IEnumerator UpdatePush() {
        Vector3Tween positionTween = new Vector3Tween(startPosition, endPosition, Speed, TweenFunction.Linear);

        while (!positionTween.hasEnded) {
            player.transform.position = positionTween.Update(Time.deltaTime);
            // Waits about one frame's time between steps; the tween is driven by Time.deltaTime at
            // each step.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        //apply stun condition
        player.SetStunned();
    }
}
