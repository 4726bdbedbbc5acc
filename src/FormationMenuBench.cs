/*
 * Bench slots plus one enter list and one exit slot. Init clears each bench slot's player
 * reference, so every bench slot starts empty.
 */
using UnityEngine;

public class FormationMenuBench : MonoBehaviour
{
    public FormationLayoutPosition[] formationLayoutArray;
    public FormationLayoutPosition benchExitSlot;
    public FormationLayoutPosition[] benchEnterSlotList;

    public void Init()
    {
        foreach (FormationLayoutPosition position in formationLayoutArray)
        {
            position.formationPlayer = null;
        }
    }
}
