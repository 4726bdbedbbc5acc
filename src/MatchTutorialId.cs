/// <summary>
/// Identifiers for the in-match tutorials, one per game situation.
/// </summary>
public enum MatchTutorialId {
    Offside,
    Tackle,
    Stunned,
    Tired,
    Action,
    QuickSelection,
    EndTurn,
    Camera,
    RainyWeather,
    HotWeather
}
