/*
 * Marks one kick: a cross for a miss, a circle for a goal, and neither for any other outcome.
 */
using UnityEngine;

public class PKShootOutOverlay_TeamCell : MonoBehaviour {
    public UnityEngine.GameObject cross;
    public UnityEngine.GameObject circle;

    public void Init(PKOutcome pk) {
        this.cross.SetActive(pk == PKOutcome.Missed);
        this.circle.SetActive(pk == PKOutcome.Converted);
    }
}
