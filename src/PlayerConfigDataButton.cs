/*
 * Names a UIDataButton that carries a PlayerConfig.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerConfigDataButton : UIDataButton<PlayerConfig>
{
}
