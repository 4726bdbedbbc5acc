using UnityEngine;
using UnityEngine.UI;

// The "thinking" panel shown while the AI works out its move.
public class Scorecard_AIThinkHandler : MonoBehaviour {
    public Text label;

    public void SetLabelText(string text) {
        label.text = text;
    }
}
