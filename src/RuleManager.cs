/*
 * Static football rules on board squares: offside, whether one square is ahead of another in a
 * team's attacking direction, forward distance, and last-player and defence-line checks. Players
 * with a red card are ignored in every player check.
 */
using UnityEngine;

public class RuleManager
{
    /// <summary>
    /// Offside needs three things: the receiver is on the opponent's side, the receiver is strictly
    /// ahead of the passer, and no opponent without a red card is level with or ahead of the
    /// receiver. For a left-side team, a passer at x=5 and a receiver at x=8 with opponents at x=6
    /// and 7 is offside; an opponent at x=8 would make it onside.
    /// </summary>
    public static bool IsIndexOffside(Board board, Team team, SquareIndex passerIndex, SquareIndex receiverIndex)
    {
        //The receiver has to be in enemy of board territory
        if (!board.IsIndexOnOpponentSide(team, receiverIndex))
        {
            return false;
        }
        //The passer has to be behind the receiver
        if (IsIndexAhead(passerIndex, receiverIndex, false, team.isTeamOnLeft) == false)
        {
            return false;
        }
        foreach(Player player in team.opponentTeam.FieldPlayerList)
        {
            if(!player.HasRedCard && IsIndexAhead(receiverIndex, player.index, true, team.isTeamOnLeft))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true when index2 lies further in the team's attacking direction than index1: higher
    /// x for a left-side team, lower x for a right-side team. Equal x counts only with
    /// includeEqual. For example, for a left-side team, index1 at x=3 and index2 at x=4 gives true.
    /// </summary>
    public static bool IsIndexAhead(SquareIndex index1, SquareIndex index2, bool includeEqual, bool isTeamOnLeft)
    {
        if(includeEqual)
        {
            if(index2.x == index1.x)
            {
                return true;
            }
        }

        if(isTeamOnLeft)
        {
            return index2.x > index1.x;
        }
        else
        {
            return index2.x < index1.x;
        }
    }

    /// <summary>
    /// Signed count of squares gained toward the opponent; a negative value means a move backwards.
    /// For a right-side team, moving from x=7 to x=4 gives 3.
    /// </summary>
    public static int NumForwardSquares(SquareIndex fromIndex, SquareIndex toIndex, bool isTeamOnLeft)
    {
        int diff = toIndex.x - fromIndex.x;
        if(!isTeamOnLeft)
            diff = -diff;

        return diff;
    }

    /// <summary>
    /// Returns true when no teammate without a red card stands behind the player, that is, nearer
    /// its own side.
    /// </summary>
    public static bool IsLastPlayer(Player player)
    {
        for(int i = 0; i < player.team.FieldPlayerList.Count; i++)
        {
            Player fieldPlayer = player.team.FieldPlayerList[i];

            if(!fieldPlayer.HasRedCard && IsIndexAhead(fieldPlayer.index, player.index, false, player.team.isTeamOnLeft))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true when no opponent without a red card stands ahead of the player in its attacking
    /// direction.
    /// </summary>
    public static bool IsOnDefenceLine(Player player)
    {
        for (int i = 0; i < player.team.opponentTeam.FieldPlayerList.Count; i++)
        {
            Player opponentPlayer = player.team.opponentTeam.FieldPlayerList[i];

            if (!opponentPlayer.HasRedCard && IsIndexAhead(player.index, opponentPlayer.index, false, player.team.isTeamOnLeft))
            {
                return false;
            }
        }
        return true;
    }
}
