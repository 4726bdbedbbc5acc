/*
 * Abstract base for scored AI candidates; Clone is shallow, so copies share board and player
 * references.
 */
using System;

public abstract class AIAction : ICloneable 
{
	public float score;

	public Board board;

	public abstract void Execute(TeamAIController aiController);

	public abstract void PrintDebug();

	public AIAction(Board board)
	{
		this.board = board;
	}

	public object Clone()
	{
		return this.MemberwiseClone();
	}
}
