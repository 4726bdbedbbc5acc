/// <summary>
/// Scores a square for a defending player (MarkAndBlockTactic weights).
/// </summary>
public class AIPositionCalculator
{
	// Next to a team mate of the opponent ball player he can pass to.
	public static float PositionScore_Mark(Board board, Player player, SquareIndex index)
	{
		Player ballPlayer = player.team.opponentTeam.playerWithTheBall;
		foreach (Player receiver in board.retrieveCanPassToPlayerList(ballPlayer, ballPlayer.index))
		{
			if (board.IsIndexAdjacent(index, receiver.index, true, false))
			{
				return MarkAndBlockTactic.MoveToMark;
			}
		}
		return 0f;
	}

	// On or next to the pass lines of the opponent ball player.
	public static float PositionScore_Cut(Board board, Player player, SquareIndex index)
	{
		return MarkAndBlockTactic.MoveToCut * TacticHelper.RetrieveOpponentListToCut(board, player.team.opponentTeam, index).Count;
	}

	// On the shot lines of the opponent ball player towards the own goal.
	public static float PositionScore_Block(Board board, Player player, SquareIndex index)
	{
		Player ballPlayer = player.team.opponentTeam.playerWithTheBall;
		float score = 0f;
		foreach (SquareIndex shootIndex in board.RetrieveShootActiveIndexList(player.team.isTeamOnLeft))
		{
			if (board.RetrieveIndexListInShot(ballPlayer.index, shootIndex).Contains(index))
			{
				score += MarkAndBlockTactic.MoveToBlock;
			}
		}
		return score;
	}

	// Near the player's idle position.
	public static float PositionScore_IdlePosition(Board board, Player player, SquareIndex index)
	{
		return MarkAndBlockTactic.MoveToPosition / (1f + board.RetrieveHeuristicIndexDistance(index, player.IdlePosIndex));
	}
}
