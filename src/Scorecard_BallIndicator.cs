using UnityEngine;

// The arrow at the edge of the scorecard pointing at the ball when it is off screen.
public class Scorecard_BallIndicator : MonoBehaviour {
    public void SetActive(bool isActive) {
        gameObject.SetActive(isActive);
    }
}
