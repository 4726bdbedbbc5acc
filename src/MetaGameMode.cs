public enum MetaGameMode {
    Story,
    QuickMatch,
    Tournament,
    League,
    TrainingMatch
}
