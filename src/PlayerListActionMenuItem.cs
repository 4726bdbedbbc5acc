/*
 * Fills one row of a player list with the player's head, name and position, a named parameter
 * value and any card, and animates that value whenever the player starts a random roll.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerListActionMenuItem : MonoBehaviour {

	public PlayerHead_UI playerHead;
	public Text playerName;
	public Text paramName;
	public Image card;
	public AnimatedNumber paramValue;

    public Player player { get; private set; }

    public void Init(Player player, string paramName, int paramValue, Color paramColour, bool isPercentage) {
        this.player = player;

        playerHead.Init (player);
        playerName.text = (player.playerConfig.ShortName + " (" + player.playerConfig.position + ")").ToUpper();
        this.paramName.text = paramName;
        this.paramValue.label.text = paramValue.ToString();
        this.paramValue.label.color = paramColour;
        if(isPercentage) {
            this.paramValue.label.text += "%";
        }
        this.paramValue.Init();
        // OnDestroy removes this handler by reading player, so Init must run before the item is
        // destroyed; calling Init twice would subscribe twice.
        player.OnStartRandomValue += OnStartRandomValue;
        
        // The card is yellow when the player has a yellow card and red otherwise, and it is
        // visible only when either card is held, so a player holding both shows yellow.
        card.color = !player.HasYellowCard ? Color.red : Color.yellow;
        card.gameObject.SetActive(player.HasYellowCard || player.HasRedCard);
    }

    private void OnDestroy() {
        player.OnStartRandomValue -= OnStartRandomValue;
    }

    private void OnStartRandomValue(int min, int max, int random) {
        paramValue.SetRandom(min, max, random);
    }
}
