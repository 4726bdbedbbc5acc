/*
 * Debug label for one player: init writes the player's full name in capitals, followed by a space
 * and the player's index, and Close empties the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu_PlayerMenu : MonoBehaviour
{
    public UIButton backButton;
    public Text playerNameLabel;

    public void init(Board board, Player player)
    {
        playerNameLabel.text = player.playerConfig.FullName.ToUpper() + " " + player.index;
    }

    public void Close()
    {
        playerNameLabel.text = string.Empty;
    }
}
