using UnityEngine;
using UnityEngine.UI;

// Shows above a player how many moves are left this turn.
public class NumMovesBubble : MonoBehaviour {
    public Text numMovesLabel;

    public void Init(Player player) {
        player.OnNumMovesUpdated += HandleOnNumMovesUpdated;
        HandleOnNumMovesUpdated(player.numMoves);
    }

    private void HandleOnNumMovesUpdated(int numMoves) {
        numMovesLabel.text = numMoves.ToString();
        gameObject.SetActive(numMoves > 0);
    }
}
