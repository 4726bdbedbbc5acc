/// <summary>
/// A 21-by-13 board, penalty spot four squares out, penalty area four deep and seven rows wide.
/// </summary>
public class BoardConfig_ElevenASide : BoardConfig {
    public BoardConfig_ElevenASide() : base(21, 13, GameConfig.numPlayersInTeam_ElevenASide, 4, 4, 3) {
        PassNumSquares = GameConfig.numPassSquares_ElevenASide;
        PassNumSquaresInRain = GameConfig.numPassSquares_ElevenASide_InRain;
        MoveNumSquares = GameConfig.numMoveSquares_ElevenASide;
    }
}
