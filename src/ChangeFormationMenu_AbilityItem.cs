/*
 * One ability row showing the ability's name upper-cased and its power as text.
 */
using UnityEngine.UI;

public class ChangeFormationMenu_AbilityItem : UIMenuListItem
{
    public Text name;
    public Text powerValue;
    
    public void Init(AbilityData ability)
    {
        name.text = ability.name.ToUpper();
        powerValue.text = ability.power.ToString();
    }
}
