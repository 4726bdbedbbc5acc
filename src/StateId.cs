/// <summary>
/// Identifiers for game states, from play through penalties to match end.
/// </summary>
public enum StateId {
    Game,
    MatchTutorial,
    TimeUp,
    PK,
    PKShootOut,
    EndMatch
}
