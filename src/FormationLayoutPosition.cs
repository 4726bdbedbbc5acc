/*
 * A slot in a formation layout that records which menu player currently stands in it.
 */
using UnityEngine;

public class FormationLayoutPosition : MonoBehaviour
{
    public FormationMenuPlayer formationPlayer;
}
