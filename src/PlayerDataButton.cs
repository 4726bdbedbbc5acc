/*
 * Names a UIDataButton that carries a Player.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDataButton : UIDataButton<Player>
{
}
