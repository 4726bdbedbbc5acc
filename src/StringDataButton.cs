/*
 * Names a UIDataButton that carries a string.
 */
using UnityEngine;
using UnityEngine.UI;

public class StringDataButton : UIDataButton<string>
{
}
