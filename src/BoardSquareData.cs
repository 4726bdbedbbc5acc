/*
 * One grid cell's record for Board: its index, occupant, single Info state and square transform;
 * clearData resets occupant and state.
 */
using UnityEngine;

public class BoardSquareData {
    public enum Info {
        Empty,
        Player,
        Ball,
        Barrier,
        Spikes
    }

    public SquareIndex index { get; set; }

    public Player player { get; set; }

    public Info info { get; set; }

    public Transform boardSquare { get; set; }

    public void clearData() {
        player = null;
        info = Info.Empty;
    }
}
