/*
 * Keeps the open list as a plain list, scanned in full for the lowest cost plus heuristic, with
 * cost and predecessor held in dictionaries keyed by square. Once the target is picked, the path
 * is rebuilt backwards through predecessors.
 */
using System.Collections.Generic;

// A* over the allowed squares, in 8 directions; diagonal steps cost 1.5 as in Board.RetrieveHeuristicIndexDistance.
// The path leaves out the start square and ends on the target; it is empty when the target cannot be reached.
public static class PathFinder {
    public static List<SquareIndex> FindPath(SquareIndex fromIndex, SquareIndex toIndex, Board board, List<SquareIndex> allowedIndexList) {
        // A set makes each neighbour check constant time; the target must be in it to be reached,
        // and when start equals target the first pass returns an empty path.
        HashSet<SquareIndex> allowedIndexSet = new HashSet<SquareIndex>(allowedIndexList);
        Dictionary<SquareIndex, SquareIndex> previousIndex = new Dictionary<SquareIndex, SquareIndex>();
        Dictionary<SquareIndex, float> cost = new Dictionary<SquareIndex, float>();
        List<SquareIndex> openList = new List<SquareIndex>();

        cost[fromIndex] = 0f;
        openList.Add(fromIndex);

        while (openList.Count > 0) {
            SquareIndex current = openList[0];
            // Ties keep the earlier entry, since only a strictly lower score replaces current.
            foreach (SquareIndex index in openList) {
                if (cost[index] + board.RetrieveHeuristicIndexDistance(index, toIndex) < cost[current] + board.RetrieveHeuristicIndexDistance(current, toIndex)) {
                    current = index;
                }
            }

            if (current == toIndex) {
                List<SquareIndex> path = new List<SquareIndex>();
                // Walks predecessors back to the start, inserting at the front so the list runs
                // from start to target.
                while (current != fromIndex) {
                    path.Insert(0, current);
                    current = previousIndex[current];
                }
                return path;
            }

            openList.Remove(current);

            for (int x = -1; x <= 1; x++) {
                for (int y = -1; y <= 1; y++) {
                    SquareIndex next = new SquareIndex(current.x + x, current.y + y);
                    // Skips the square itself and any square outside the allowed set, which also
                    // keeps squares off the board out.
                    if (next == current || !allowedIndexSet.Contains(next)) {
                        continue;
                    }

                    float nextCost = cost[current] + board.RetrieveHeuristicIndexDistance(current, next);
                    // A square is updated when first seen or reached more cheaply, and goes back
                    // on the open list if it had left it.
                    if (!cost.ContainsKey(next) || nextCost < cost[next]) {
                        cost[next] = nextCost;
                        previousIndex[next] = current;
                        if (!openList.Contains(next)) {
                            openList.Add(next);
                        }
                    }
                }
            }
        }

        return new List<SquareIndex>();
    }
}
