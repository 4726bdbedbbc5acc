/// <summary>
/// Status effect kinds that StatusController subclasses return from Status.
/// </summary>
public enum StatusEffect
{
    None,
    Freeze,
    Poison,
    Sleep,
    Tired,
    Paralysis,
    Silence,
    Death,
    Naked,
    Regen,
    Invisible,
    Haste
}
