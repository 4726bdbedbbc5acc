public enum PositionType {
    Initial,
    Regular
}
