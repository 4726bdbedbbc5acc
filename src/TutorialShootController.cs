using System;

public class TutorialShootController
{
    public event Action onShotShow;
    public event Action onShotEnd;

    private Tutorial tutorial;
    private Board board;
    private Team team;
    private Cursor cursor;
    private Player shooter;
    private Ball ball;
    private string playerId;
    private bool isCursorActive;

    public void Init(Tutorial tutorial, Board board, Team team)
    {
        this.tutorial = tutorial;
        this.board = board;
        this.team = team;

        cursor = Singleton<EntityDatabase>.Instance.instantiateCursor();
        cursor.Init(board, team, SquareIndex.zero);
        cursor.gameObject.SetActive(false);
        cursor.onClick += HandleOnCursorClick;
    }

    public void End()
    {
        RemoveBallListeners();
        board.ClearActiveIndexList();
        UnityEngine.Object.Destroy(cursor.gameObject);
    }

    public void UpdateData(string playerId)
    {
        RemoveBallListeners();
        this.playerId = playerId;
        shooter = null;
        board.ClearActiveIndexList();
    }

    public void ShowCursor(SquareIndex index)
    {
        cursor.gameObject.SetActive(true);
        cursor.MoveTo(index);
    }

    public void setCursorActive(bool isActive)
    {
        isCursorActive = isActive;
    }

    private void HandleOnCursorClick(SquareIndex index)
    {
        if (!cursor.gameObject.activeSelf)
        {
            return;
        }

        if (shooter == null)
        {
            Player selected = board.RetrievePlayerOnSquare(index);
            if (selected != null && selected.playerConfig.id == playerId)
            {
                shooter = selected;
                board.ShowShootActiveTileList(team.opponentTeam.isTeamOnLeft);
                if (onShotShow != null)
                    onShotShow();
            }
        }
        else if (isCursorActive && board.isIndexInActiveTileList(index))
        {
            ShootTo(index);
        }
    }

    private void ShootTo(SquareIndex index)
    {
        ShootData shootData = new ShootData();
        shootData.shooter = shooter;
        shootData.keeper = team.opponentTeam.GK;
        shootData.abilityData = AbilityDatabase.RetrieveAbilityData("shoot");
        shootData.shootRandomValue = new ActionMenuRandomParamValue(shooter.ShootParam, shooter.team);
        shootData.shootToIndex = index;

        board.ClearActiveIndexList();
        cursor.gameObject.SetActive(false);

        ball = board.ball;
        ball.OnShotEnded += HandleOnShotEnded;
        ball.OnBlocked += HandleOnShotBlocked;
        ShootController shootController = new ShootController(tutorial.scorecardBase, shooter, board);
        shootController.ShootTo(shootData);
    }

    private void HandleOnShotEnded(bool success, bool isTurnOver)
    {
        HandleOnShotBlocked();
    }

    private void HandleOnShotBlocked()
    {
        RemoveBallListeners();
        if (onShotEnd != null)
            onShotEnd();
    }

    private void RemoveBallListeners()
    {
        if (ball != null)
        {
            ball.OnShotEnded -= HandleOnShotEnded;
            ball.OnBlocked -= HandleOnShotBlocked;
            ball = null;
        }
    }
}
