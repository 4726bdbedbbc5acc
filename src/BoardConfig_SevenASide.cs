public class BoardConfig_SevenASide : BoardConfig {
    public BoardConfig_SevenASide() : base(11, 7, 7, 3, 3, 2) {
        PassNumSquares = 5;
        PassNumSquaresInRain = 4;
        MoveNumSquares = 2;
    }
}
