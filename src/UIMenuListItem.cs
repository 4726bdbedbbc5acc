/*
 * A list button that adds pointer press and release hooks, plus DoDestroy, which runs from Unity's
 * OnDestroy. All three are empty for subclasses.
 */
using UnityEngine.EventSystems;

public class UIMenuListItem : UIButton, IPointerDownHandler, IPointerUpHandler
{
    public virtual void OnDown()
    {
    }

    public virtual void OnUp()
    {
    }

    protected virtual void DoDestroy()
    {
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        OnDown();
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        OnUp();
    }

    private void OnDestroy()
    {
        DoDestroy();
    }
}
