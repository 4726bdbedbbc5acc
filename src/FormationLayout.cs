/*
 * Inspector-filled data for one formation: its id, the slots its players occupy, the slots used
 * for players entering the field and a single exit slot.
 */
using UnityEngine;

public class FormationLayout : MonoBehaviour
{
    public string formationId;
    public FormationLayoutPosition[] positionArray;
    public FormationLayoutPosition[] fieldEnterSlotList;
    public FormationLayoutPosition fieldExitSlot;
}
