/*
 * Holds every formation layout and hides them all on Init. RetrieveFormationLayout also hides
 * every layout, including the one it returns. It gives the last layout with a matching id, or null
 * if none matches.
 */
using UnityEngine;

public class FormationLayoutManager : MonoBehaviour
{
    public FormationLayout[] formationLayoutArray;

    public void Init()
    {
        foreach (FormationLayout formationLayout in formationLayoutArray)
        {
            formationLayout.gameObject.SetActive(false);
        }
    }

    public FormationLayout RetrieveFormationLayout(string formationId)
    {
        FormationLayout result = null;
        foreach (FormationLayout formationLayout in formationLayoutArray)
        {
            formationLayout.gameObject.SetActive(false);
            if (formationLayout.formationId == formationId) result = formationLayout;
        }
        return result;
    }
}
