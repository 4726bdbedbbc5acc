/// <summary>
/// Lists eight named transitions, such as TimeUp, PKShootOut and EndMatch.
/// </summary>
public enum Transition {
    MatchTutorial,
    EndMatchTutorial,
    TimeUp,
    PK,
    PKShootOut,
    EndPKShootOut,
    EndChangeFormation,
    EndMatch
}
