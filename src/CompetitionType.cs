public enum CompetitionType {
    League,
    Tournament
}
