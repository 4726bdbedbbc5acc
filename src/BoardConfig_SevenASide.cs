/// <summary>
/// An 11-by-7 board, penalty spot three squares out, penalty area three deep and five rows wide.
/// </summary>
public class BoardConfig_SevenASide : BoardConfig {
    public BoardConfig_SevenASide() : base(11, 7, GameConfig.numPlayersInTeam_SevenASide, 3, 3, 2) {
        PassNumSquares = GameConfig.numPassSquares_SevenASide;
        PassNumSquaresInRain = GameConfig.numPassSquares_SevenASide_InRain;
        MoveNumSquares = GameConfig.numMoveSquares_SevenASide;
    }
}
