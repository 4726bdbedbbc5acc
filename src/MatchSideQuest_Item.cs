/*
 * Shows one item's upper-case name and its count, written as x2 for two.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchSideQuest_Item : MonoBehaviour
{
    public Text itemNameLabel;
    public Text itemCountLabel;

    public void Init(ItemData itemData, int count)
    {
        itemNameLabel.text = itemData.name.ToUpper();
        itemCountLabel.text = "x" + count;
    }
}
