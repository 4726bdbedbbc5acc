/*
 * A UIButton that carries a value of type T and passes it to its own onClick, which hides the base
 * event.
 */
using System;

public class UIDataButton<T> : UIButton
{
    public new event Action<T> onClick;

    private T data;

    public void SetData(T data)
    {
        this.data = data;
    }

    public override void onButtonClick()
    {
        base.onButtonClick();
        if (isActive && onClick != null) onClick(data);
    }
}
