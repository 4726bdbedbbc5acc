/// <summary>
/// Three outcomes: not yet taken, missed or converted.
/// </summary>
public enum PKOutcome {
    NotTaken,
    Missed,
    Converted
}
