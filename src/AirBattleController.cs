// An opponent next to the receiver of a pass jumps for the ball: its block is rolled against the
// ball's power, and the winner of the battle controls the ball.
public class AirBattleController {
    private GameScene game;
    private Board board;
    private Player receiver;
    private Player battler;

    public AirBattleController(GameScene game, Board board) {
        this.game = game;
        this.board = board;
    }

    public bool HasToBattle(Player kicker, Player receiver) {
        if (!receiver.playerConfig.playerCondition.statusManager.CanBeTackledOrBattled()) {
            return false;
        }

        foreach (Player opponent in board.RetrieveAdjacentPlayerList(receiver.index, kicker.team.opponentTeam)) {
            if (opponent.CanAirBattle) {
                this.receiver = receiver;
                battler = opponent;

                game.actionMenu.actionAutoBlockMenu.OnMenuEnd += HandleOnMenuEnd;
                game.actionMenu.ShowAutoBlockMenu(battler, kicker);
                return true;
            }
        }

        return false;
    }

    private void HandleOnMenuEnd(bool success, int blockPower, InflictedStatusResult inflictedStatusResult) {
        game.actionMenu.actionAutoBlockMenu.OnMenuEnd -= HandleOnMenuEnd;
        game.actionMenu.HideAutoBlockMenu();

        Player winner = success ? battler : receiver;
        Player loser = success ? receiver : battler;
        winner.playerAnimator.battle(true);
        loser.playerAnimator.battle(false);

        board.ball.Control(winner);
        winner.Control(winner.index, board.ball.kickedFromIndex, true, true, false);
    }
}
