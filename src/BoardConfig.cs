/*
 * Builds a board layout from its size and penalty measures. Positions are worked out for the left
 * side, and the right side's positions are mirrored through the board's centre. Subclasses fill in
 * the pass and move ranges.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BoardConfig {
    public int sizex;
    public int sizey;
    public int numPlayersOnField;
    public int PassNumSquares;
    public int PassNumSquaresInRain;
    public int MoveNumSquares;
    public bool CanMoveCamera = true;
    public SquareIndex LeftCornerIndex;

    public List<SquareIndex> invalidIndexList = new List<SquareIndex>();
    public List<SquareIndex> saveIndexList = new List<SquareIndex>();
    public List<SquareIndex> PKShootOutP1TeamIndexList = new List<SquareIndex>();
    public List<SquareIndex> PKShootOutP2TeamIndexList = new List<SquareIndex>();

    private SquareIndex leftGoalIndex;
    private SquareIndex leftPKIndex;

    // The board is a grid of sizex * sizey squares; the goals sit in the middle of the first and the
    // last column, which are otherwise out of play. The penalty area is in front of each goal.
    protected BoardConfig(int sizex, int sizey, int numPlayersOnField, int pkDistance, int pkAreaDepth, int pkAreaHalfWidth) {
        this.sizex = sizex;
        this.sizey = sizey;
        this.numPlayersOnField = numPlayersOnField;

        // The goal is in column 0 on the middle row: 13 rows give y 6, and 7 rows give y 3.
        leftGoalIndex = new SquareIndex(0, sizey / 2);
        leftPKIndex = new SquareIndex(pkDistance, sizey / 2);
        LeftCornerIndex = new SquareIndex(1, 0);

        for (int y = 0; y < sizey; y++) {
            // Only the goal row and the rows directly above and below it, the posts, stay playable
            // in the end columns; with 7 rows that is y 2 to 4.
            if (Mathf.Abs(y - leftGoalIndex.y) > 1) {
                invalidIndexList.Add(new SquareIndex(0, y));
                invalidIndexList.Add(new SquareIndex(sizex - 1, y));
            }
        }

        // Covers the left penalty area only: 21x13 with depth 4 and half width 3 gives x 1 to 4
        // and y 3 to 9, 28 squares.
        for (int x = 1; x <= pkAreaDepth; x++) {
            for (int y = leftGoalIndex.y - pkAreaHalfWidth; y <= leftGoalIndex.y + pkAreaHalfWidth; y++) {
                saveIndexList.Add(new SquareIndex(x, y));
            }
        }

        // Shoot-out lines sit side by side at mid-board, centred vertically; 11x7 with 7 players
        // gives rows 0 to 6 in columns 4 and 5.
        int firstY = (sizey - numPlayersOnField) / 2;
        for (int i = 0; i < numPlayersOnField; i++) {
            PKShootOutP1TeamIndexList.Add(new SquareIndex(sizex / 2 - 1, firstY + i));
            PKShootOutP2TeamIndexList.Add(new SquareIndex(sizex / 2, firstY + i));
        }
    }

    public SquareIndex RetrieveInverseIndex(SquareIndex index) {
        // Point reflection through the centre; on 21x13, (4,6) becomes (16,6).
        return new SquareIndex(sizex - 1 - index.x, sizey - 1 - index.y);
    }

    public SquareIndex RetrieveKickOffSquareIndex(bool isTeamOnLeft) {
        // Gives the centre square for both teams; isTeamOnLeft is not used.
        return new SquareIndex(sizex / 2, sizey / 2);
    }

    public SquareIndex RetrieveGoalSquareIndex(bool isTeamOnLeft) {
        return isTeamOnLeft ? leftGoalIndex : RetrieveInverseIndex(leftGoalIndex);
    }

    public SquareIndex RetrievePKSquareIndex(bool isTeamOnLeft) {
        return isTeamOnLeft ? leftPKIndex : RetrieveInverseIndex(leftPKIndex);
    }

    public SquareIndex RetrievePostSquareIndex(bool isLowerPost, bool isTeamOnLeft) {
        SquareIndex goalIndex = RetrieveGoalSquareIndex(isTeamOnLeft);
        return new SquareIndex(goalIndex.x, goalIndex.y + (isLowerPost ? -1 : 1));
    }

    public bool IsIndexLowerPost(SquareIndex index) {
        // With an odd sizey both goals share the middle row, so this test works for either side.
        return index.y < leftGoalIndex.y;
    }

    public List<SquareIndex> RetrievePKAreaIndexList(bool isTeamOnLeft) {
        // The left side returns the stored list itself, and the right side returns a new mirrored
        // list.
        return isTeamOnLeft ? saveIndexList : saveIndexList.ConvertAll(RetrieveInverseIndex);
    }
}
