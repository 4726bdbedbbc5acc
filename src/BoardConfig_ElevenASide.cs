public class BoardConfig_ElevenASide : BoardConfig {
    public BoardConfig_ElevenASide() : base(21, 13, 11, 4, 4, 3) {
        PassNumSquares = 7;
        PassNumSquaresInRain = 5;
        MoveNumSquares = 3;
    }
}
