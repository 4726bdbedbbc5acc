/*
 * Shows a localised conversation one line at a time. Init fetches the text, splits it on '|',
 * shows the first line and subscribes to the next button. Each click moves to the next line. After
 * the last line, the click handler unsubscribes and raises OnEnd. Lines prefixed "P1:" or "P2:"
 * choose which team's name is shown as the speaker.
 */
using System;
using UnityEngine.UI;

public class ConversationMenu : UIMenu
{
    public Text nameLabel;
    public Text messageLabel;
    public PadButton nextButton;

    public event Action OnEnd;

    private string[] lines;
    private int lineIndex;
    private TeamConfig p1TeamConfig;
    private TeamConfig p2TeamConfig;
    private bool hasTwoSpeakers;

    public void Init(string groupId, string conversationId, string styleId, TeamConfig p1TeamConfig, bool p1UseAwayKit, TeamConfig p2TeamConfig, bool p2UseAwayKit, bool hasTwoSpeakers)
    {
        this.p1TeamConfig = p1TeamConfig;
        this.p2TeamConfig = p2TeamConfig;
        this.hasTwoSpeakers = hasTwoSpeakers;
        // Split always returns at least one element, so an empty localised string still gives one
        // empty line, and ShowLine at index 0 stays in range.
        lines = LocalisationManager.Retrieve(conversationId).Split('|');
        lineIndex = 0;
        ShowLine();

        nextButton.onClick += HandleOnNextButtonClick;
        SetInitialSelectedUIElement(nextButton.gameObject);
    }

    private void ShowLine()
    {
        string line = lines[lineIndex];
        // A "P2:" line switches the speaker only when hasTwoSpeakers is set; otherwise it is shown
        // under the P1 team name.
        bool isP2Line = hasTwoSpeakers && line.StartsWith("P2:");
        nameLabel.text = (isP2Line ? p2TeamConfig : p1TeamConfig).name.ToUpper();
        // Both tags are three characters long, so Substring(3) removes the tag; for example "P2:
        // Hello" is shown as "Hello", and an untagged line is shown unchanged.
        messageLabel.text = line.StartsWith("P1:") || line.StartsWith("P2:") ? line.Substring(3).Trim() : line;
    }

    private void HandleOnNextButtonClick()
    {
        lineIndex++;
        if (lineIndex < lines.Length)
        {
            ShowLine();
            return;
        }

        // Unsubscribing before raising OnEnd stops further clicks from raising OnEnd again, since
        // lineIndex would keep growing past the end.
        nextButton.onClick -= HandleOnNextButtonClick;
        if (OnEnd != null) OnEnd();
    }
}
