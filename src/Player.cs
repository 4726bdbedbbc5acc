/*
 * Runs one board piece in a turn-based football match. It holds the player's square, remaining
 * moves, ball possession and facing, and turns match commands into coroutine movement and
 * animations, reporting back through its events. Init must run before anything else, because every
 * other member uses the board, match, team and animator references it stores. Most actions are
 * callback chains: an animator, ball or controller event fires, the handler unsubscribes itself,
 * updates board or ball state and raises this class's own event. Status, SP and AP live on
 * playerConfig.playerCondition, which this class both changes and reads to answer its Can...
 * queries and action parameters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Listeners such as the moves bubble and match flow follow the player through these events rather
/// than polling; each is raised only after a null check, so an action with no subscribers still
/// completes its own state changes.
/// </summary>
[System.Serializable]
public class Player : MonoBehaviour
{
    /// <summary>
    /// Carries the minimum, maximum and rolled value, in that order, from StartRandomValue.
    /// </summary>
    public event Action<int, int, int> OnStartRandomValue;
    /// <summary>
    /// Raised mid-path when a ball carrier who can be tackled lands on a square with tackle checks
    /// on; the path is left paused until ResumeMove restarts it.
    /// </summary>
    public event Action onDribble;
    public event Action OnMoveEnded;
    public event Action OnTeleportEnded;
    public event Action onDribbleEnded;
    public event Action onCatchEnded;
    public event Action onTackleEnded;
    /// <summary>
    /// Raised only when the facing actually changes, never on a repeated Flip with the same value.
    /// </summary>
    public event Action<bool> OnIsFlippedChanged;
    public event Action<int> OnNumMovesUpdated;
    public event Action OnResetMoves;
    public event Action<StatusEffect> OnStatusInflicted;

    /// <summary>
    /// GiveBall parents the ball to this transform, so the ball follows the player while carried.
    /// </summary>
    public Transform ballPosition;
    public Team team;
    public PlayerConfig playerConfig;

    Board board;
    /// <summary>
    /// Current board square; CheckHasRedCard sets it to (-1,-1) when the player is sent off.
    /// </summary>
    public SquareIndex index { get; private set; }
    /// <summary>
    /// Snapshot taken at StartTurn and again at the start of every Move.
    /// </summary>
    public SquareIndex prevIndex { get; private set; }
    /// <summary>
    /// Remaining path, consumed from the front one square per step; it is null until the first
    /// Move, which InMove allows for.
    /// </summary>
    List<SquareIndex> moveIndexList;
    /// <summary>
    /// Targets stored by an action and read later when its animation callback fires.
    /// </summary>
    SquareIndex passToIndex;
    SquareIndex shootToIndex;
    SquareIndex kickedFromIndex;
    SquareIndex dashToIndex;

    Match match;

    /// <summary>
    /// Assigned in Init; every movement coroutine writes positions through it.
    /// </summary>
    public Transform cachedTransform { get; private set; }
    /// <summary>
    /// Flip mirrors this child rather than the root, so only the visuals change facing.
    /// </summary>
    public Transform playerHandler;
    public bool hasTheBall { get; private set; }
    public bool IsFlipped { get; private set; }
    public bool isStunned { get; private set; }

    public SquareIndex blockToIndex;
    public SpriteBuilder spriteBuilder;
    public HighlightAnimator glowAnimator;

    public SpriteAnimator playerAnimator { get; private set; }

    /// <summary>
    /// World units per second, multiplied by Time.deltaTime each frame; UpdateMove uses moveSpeed
    /// along the raw square delta, the other coroutines use a normalised direction.
    /// </summary>
    public readonly float moveSpeed = 4f;
    public readonly float dashSpeed = 5f;
    public readonly float tackleAndDribbleSpeed = 3.5f;
    public readonly float controlSpeed = 1.5f;

    /// <summary>
    /// Held between Teleport and OnTeleportIntroEnd, when the player is actually placed.
    /// </summary>
    SquareIndex teleportToIndex;
    public NumMovesBubble numMovesBubble;

    /// <summary>
    /// One tackle, dribble and push controller per player, built in Init around this player and its
    /// board.
    /// </summary>
    PlayerTackleController tackleController;
    PlayerDribbleController dribbleController;
    PushController pushController;
    /// <summary>
    /// Changed only through UpdateNumMoves, so OnNumMovesUpdated and the Tired check run on every
    /// change.
    /// </summary>
    public int numMoves { get; private set; }
    public bool hasPassed { get; private set; }
    /// <summary>
    /// Set by Block and cleared only by ResetMoves; CanBlock is false while it is set, which limits
    /// a player to one block per reset.
    /// </summary>
    bool inBlock;
    /// <summary>
    /// Saved when a block dash ends and read later in HandleOnBlockControlMissed to decide whether
    /// the ball's status lands.
    /// </summary>
    InflictedStatusResult blockInflictedStatusResult;

    /// <summary>
    /// Must run before any other member. UpdateNumMoves near the end reads Haste and SP from
    /// playerConfig, so the configs have to be stored first.
    /// </summary>
    public void Init(Match match, Team team, PlayerConfig playerConfig, Board board)
    {
        this.match = match;
        this.team = team;
        this.playerConfig = playerConfig;
        this.board = board;
        this.cachedTransform = this.transform;

        tackleController = new PlayerTackleController(this.board, this);
        dribbleController = new PlayerDribbleController(this.board, this);

        this.playerAnimator = GetComponentInChildren<SpriteAnimator>();
        this.playerAnimator.init(team, this);

        this.spriteBuilder.Init(team.teamConfig, playerConfig, team.useAwayKit);
        this.glowAnimator.Init(playerConfig.hairId);
        this.glowAnimator.Hide();

        // Needs a RotateWithCamera component on the same GameObject; without one GetComponent
        // returns null and this call throws.
        GetComponent<RotateWithCamera>().Init(this.board.gameCamera.cachedCamera);

        this.pushController = new PushController(this, this.board);

        this.UpdateNumMoves(this.NumMovesPerTurn);
        this.numMovesBubble.Init(this);
    }

    /// <summary>
    /// Ticks the status manager first, then reapplies an item status, then re-evaluates Tired: SP
    /// at or below zero adds it, any positive SP removes it, so tiredness lasts only while SP is
    /// empty.
    /// </summary>
    public void StartTurn()
    {
        this.prevIndex = this.index;
        this.playerConfig.playerCondition.statusManager.StartTurn();
        
        CheckItemStatus();
        
        if (this.playerConfig.playerCondition.SP <= 0)
            SetTired();
        else
            this.playerConfig.playerCondition.statusManager.RemoveStatus(StatusEffect.Tired);
    }

    /// <summary>
    /// Applies at most one item status, checked in the order Regen, Invisible, Haste; an item
    /// granting both Regen and Haste gets only Regen here.
    /// </summary>
    void CheckItemStatus()
    {
        if (this.playerConfig.playerCondition.HasItemStatus(StatusEffect.Regen))
            SetRegen();
        else if (this.playerConfig.playerCondition.HasItemStatus(StatusEffect.Invisible))
            SetInvisible();
        else if (this.playerConfig.playerCondition.HasItemStatus(StatusEffect.Haste))
            SetHaste();
    }

    /// <summary>
    /// Only updates the stored square; unlike MoveToIndex it leaves the board registration and the
    /// transform untouched.
    /// </summary>
    public void SetIndex(SquareIndex newIndex)
    {
        this.index = newIndex;
    }

    /// <summary>
    /// The player leaves its board square before travelling and UpdateMove re-registers it at each
    /// step. The list is kept by reference and consumed, so the caller's list shrinks as the move
    /// runs.
    /// </summary>
    public void Move(List<SquareIndex> moveIndexList, bool hasToCheckForTackle)
    {
        this.prevIndex = this.index;
        this.moveIndexList = moveIndexList;
        this.board.removePlayerFromSquare(this);

        playerAnimator.Run(hasTheBall);
        if (hasTheBall)
            board.ball.run();

        StartCoroutine(this.UpdateMove(hasToCheckForTackle));
    }

    /// <summary>
    /// Sets the count, notifies listeners, then applies the same SP rule as StartTurn, so every
    /// change to the move count also refreshes tiredness.
    /// </summary>
    public void UpdateNumMoves(int numMoves)
    {
        this.numMoves = numMoves;

        if (OnNumMovesUpdated != null)
            OnNumMovesUpdated(numMoves);

        if (this.playerConfig.playerCondition.SP <= 0)
            SetTired();
        else
            this.playerConfig.playerCondition.statusManager.RemoveStatus(StatusEffect.Tired);
    }

    /// <summary>
    /// Animates one square per coroutine and then starts a fresh coroutine for the next, so a
    /// three-square path runs as three chained coroutines. An empty path calls EndMove at once,
    /// within the StartCoroutine call, because nothing before it yields.
    /// </summary>
    IEnumerator UpdateMove(bool hasToCheckForTackle)
    {
        if (this.moveIndexList.Count > 0)
        {
            if (match.matchConfig.weather == Weather.Rainy)
            {
                AudioManager.Instance.PlayRandomSFX(AudioDatabase.Instance.RainFootsteps);
            }
            else
            {
                AudioManager.Instance.PlayRandomSFX(AudioDatabase.Instance.Footsteps);
            }

            SquareIndex nextSquareIndex = moveIndexList[0];
            Vector2 direction = nextSquareIndex.V2 - this.index.V2;
            // A purely vertical step has x equal to 0 and keeps the current facing.
            if (direction.x != 0f)
                this.Flip(direction.x < 0);

            Vector3 position = board.IndexToWorld(index);
            Vector3 targetPosition = board.IndexToWorld(nextSquareIndex);
            GameObject dustFX = Instantiate(EntityDatabase.Instance.dustFXPrefab);
            dustFX.transform.position = position;

            // Squared lengths avoid square roots: a step whose world length is 2 gives magnitude
            // 4, and the loop runs until the player is at least 2 units from the start square.
            float magnitude = (targetPosition - position).sqrMagnitude;
            // Distance is measured from the start square's world position, so a transform already
            // partway along begins the loop partway through.
            float currentMagnitude = (this.cachedTransform.position - position).sqrMagnitude;
            Vector3 directionV3 = Util.v2ToV3(direction);

            bool hasShownDustFX = false;
            while (currentMagnitude < magnitude)
            {
                this.cachedTransform.position += directionV3 * moveSpeed * Time.deltaTime;
                currentMagnitude = (this.cachedTransform.position - position).sqrMagnitude;

                // Half of the squared length is about 71% of the actual distance, since the square
                // root of 0.5 is about 0.707, so the second puff appears past the midpoint.
                if (!hasShownDustFX && currentMagnitude > magnitude * 0.5f)
                {
                    dustFX = Instantiate(EntityDatabase.Instance.dustFXPrefab);
                    dustFX.transform.position = this.cachedTransform.position;
                    hasShownDustFX = true;
                }
                yield return null;
            }
            // Snapping removes the overshoot left by the last frame's step before the board
            // registration.
            this.cachedTransform.position = board.IndexToWorld(nextSquareIndex);
            this.board.SetPlayerOnIndex(nextSquareIndex, this);
            this.moveIndexList.RemoveAt(0);

            // Three outcomes per landed square: a tackleable carrier raises onDribble and the
            // chain stops until ResumeMove; spikes end the move and poison; otherwise the next
            // step starts.
            if (this.hasTheBall && hasToCheckForTackle != false && this.CanBeTackled)
            {
                if (this.onDribble != null)
                    this.onDribble();
            }
            else if (hasToCheckForTackle && board.HasSquareSpikes(nextSquareIndex))
            {
                // EndMove runs before the poison is applied, so OnMoveEnded listeners see the
                // player before the status is added.
                EndMove();
                InflictedStatusResult inflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, this);
                InflictStatus(StatusEffect.Poison, inflictedStatusResult);
                this.playerAnimator.Damage();
            }
            else
            {
                this.StartCoroutine(this.UpdateMove(hasToCheckForTackle));
            }
        }
        else
        {
            EndMove();
        }
    }

    /// <summary>
    /// A carrier just stops the ball. A non-carrier standing on a loose ball picks it up and clears
    /// it from the square, then turns toward the ball if one exists. OnMoveEnded is raised in every
    /// case.
    /// </summary>
    void EndMove()
    {
        this.playerAnimator.Idle();

        if (this.hasTheBall)
            board.ball.stop();
        else
        {
            if (board.isBallOnSquare(this.index))
            {
                GiveBall(true);
                board.removeBallFromSquare(this.index);
            }

            if(board.ball != null)
                Flip(board.ball.Index.x < this.index.x);
        }
        if (this.OnMoveEnded != null)
            this.OnMoveEnded();
    }

    /// <summary>
    /// The teleport is always recorded as used and always spends one move; SP and AP are charged
    /// only when useSPAndAP is true. The player leaves the board now and is placed only when the
    /// intro animation ends.
    /// </summary>
    public void Teleport(SquareIndex squareIndex, bool useSPAndAP)
    {
        AbilityData ability = AbilityDatabase.RetrieveAbilityData("teleport");
        team.AddUsedAbility(this.playerConfig.id, "teleport");
        if(useSPAndAP)
            ApplyAbilityCost(ability);
        UpdateNumMoves(this.numMoves - 1);

        this.teleportToIndex = squareIndex;

        board.removePlayerFromSquare(this);

        this.playerAnimator.teleportAnimator.PlayIntro();
        // Subscribed after PlayIntro; the handler unsubscribes itself, so it runs once per
        // teleport.
        this.playerAnimator.teleportAnimator.OnIntroEnd += OnTeleportIntroEnd;
    }

    /// <summary>
    /// Starts the outro, picks up any ball waiting on the target square, then moves the transform
    /// and registers the player on the target square, all before the outro ends.
    /// </summary>
    public void OnTeleportIntroEnd()
    {
        this.playerAnimator.teleportAnimator.OnIntroEnd -= OnTeleportIntroEnd;

        this.playerAnimator.teleportAnimator.PlayOutro();
        this.playerAnimator.teleportAnimator.OnOutroEnd += OnTeleportOutroEnd;

        if (board.isBallOnSquare(this.teleportToIndex))
        {
            GiveBall(true);
            board.removeBallFromSquare(this.teleportToIndex);
        }

        this.cachedTransform.position = board.IndexToWorld(this.teleportToIndex);
        this.board.SetPlayerOnIndex(this.teleportToIndex, this);
    }

    /// <summary>
    /// Poisons the player if it arrived on spikes, then raises OnTeleportEnded after the status is
    /// applied.
    /// </summary>
    public void OnTeleportOutroEnd()
    {
        this.playerAnimator.teleportAnimator.OnOutroEnd -= OnTeleportOutroEnd;

        if (board.HasSquareSpikes(this.index))
        {
            InflictedStatusResult inflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, this);
            InflictStatus(StatusEffect.Poison, inflictedStatusResult);
            this.playerAnimator.Damage();
        }

        if (this.OnTeleportEnded != null)
            this.OnTeleportEnded();
    }

    /// <summary>
    /// Basic abilities are not recorded as used. The controller is started before the end handler
    /// is attached.
    /// </summary>
    public void Dribble(SquareIndex toDribbleIndex, AbilityData dribbleAbility, bool isAuto, TackleResult tackleResult)
    {
        if(!dribbleAbility.IsBasic)
            this.team.AddUsedAbility(this.playerConfig.id, dribbleAbility.id);
        
        dribbleController.Dribble(toDribbleIndex, dribbleAbility, isAuto, tackleResult);
        dribbleController.OnDribbleEnd += HandleOnDribbleEnd;
    }
    /// <summary>
    /// Spends a move only on the player's own turn and only for a dribble that was not automatic;
    /// an automatic dribble during the opponent's turn leaves numMoves unchanged.
    /// </summary>
    public void HandleOnDribbleEnd(bool isAuto)
    {
        dribbleController.OnDribbleEnd -= HandleOnDribbleEnd;

        if (IsMyTurn && !isAuto)
        {
            UpdateNumMoves(numMoves - 1);
        }

        if (this.onDribbleEnded != null)
            this.onDribbleEnded();
    }

    /// <summary>
    /// The tackle ability is used here only for the used-ability record; the controller receives
    /// the target, the dribble ability, the auto flag and the result.
    /// </summary>
    public void Tackle(SquareIndex toTackleIndex, AbilityData tackleAbility, AbilityData dribbleAbility, bool isAuto, TackleResult tackleResult)
    {
        if (!tackleAbility.IsBasic)
            team.AddUsedAbility(this.playerConfig.id, tackleAbility.id);

        tackleController.Tackle(toTackleIndex, dribbleAbility, isAuto, tackleResult);
        tackleController.OnTackleEnd += HandleOnTackleEnd;
    }

    /// <summary>
    /// Raises onTackleEnded and then calls EndCurrentMove with the unchanged count, which
    /// re-notifies OnNumMovesUpdated and refreshes Tired without spending a move.
    /// </summary>
    void HandleOnTackleEnd()
    {
        tackleController.OnTackleEnd -= HandleOnTackleEnd;

        if(onTackleEnded != null)
            onTackleEnded();

        EndCurrentMove(this.numMoves);
    }

    //inflictStatusResult check if player kicking has status effect and check if target player if protected
    public void DashTo(SquareIndex kickedFromIndex, SquareIndex dashToIndex, bool success, InflictedStatusResult inflictedStatusResult, Action<SquareIndex, bool, InflictedStatusResult> onDashEndAction)
    {
        // Both indexes are kept in fields because UpdateDash reads dashToIndex and hands
        // kickedFromIndex to the end callback.
        this.kickedFromIndex = kickedFromIndex;
        this.dashToIndex = dashToIndex;

        board.removePlayerFromSquare(this);
        this.Flip(kickedFromIndex.x < index.x);

        this.playerAnimator.dash();
        this.StartCoroutine(this.UpdateDash(success, inflictedStatusResult, onDashEndAction));
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Dash);
    }

    /// <summary>
    /// Uses a normalised direction, so the player covers exactly dashSpeed units per second in any
    /// direction, with the same squared-distance stop and snap as UpdateMove. No path is consumed
    /// and no move is spent.
    /// </summary>
    IEnumerator UpdateDash(bool success, InflictedStatusResult inflictedStatusResult, Action<SquareIndex, bool, InflictedStatusResult> onDashEndAction)
    {
        Vector2 direction = (this.dashToIndex.V2 - this.index.V2).normalized;

        Vector3 position = board.IndexToWorld(index);
        Vector3 targetPosition = board.IndexToWorld(dashToIndex);
        float magnitude = (targetPosition - position).sqrMagnitude;
        float currentMagnitude = (this.cachedTransform.position - position).sqrMagnitude;
        Vector3 directionV3 = Util.v2ToV3(direction);

        while (currentMagnitude < magnitude)
        {
            this.cachedTransform.position += directionV3 * dashSpeed * Time.deltaTime;
            currentMagnitude = (this.cachedTransform.position - position).sqrMagnitude;
            yield return null;
        }
        this.cachedTransform.position = board.IndexToWorld(dashToIndex);
        this.board.SetPlayerOnIndex(dashToIndex, this);

        if (onDashEndAction != null)
            onDashEndAction(this.kickedFromIndex, success, inflictedStatusResult);
    }

    /// <summary>
    /// Called after a dribble or tackle pause. It restarts the run animation if path squares
    /// remain, or stops a carried ball if not, then checks spikes on the current square before
    /// continuing; with an empty path the restarted UpdateMove ends the move.
    /// </summary>
    public void ResumeMove(bool hasToCheckForTackle)
    {
        if (InMove)
        {
            playerAnimator.Run(this.hasTheBall);

            if (this.hasTheBall)
                board.ball.run();
        }
        else
        {
            if (this.hasTheBall)
                board.ball.stop();
        }

        if (board.HasSquareSpikes(this.index))
        {
            EndMove();
            InflictedStatusResult inflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, this);
            InflictStatus(StatusEffect.Poison, inflictedStatusResult);
            this.playerAnimator.Damage();
        }
        else
        {
            this.StartCoroutine(this.UpdateMove(hasToCheckForTackle));
        }
    }

    /// <summary>
    /// Drops every OnMoveEnded subscriber and empties the remaining path without raising the event
    /// or changing the animation; it needs a prior Move, since the list is null until then.
    /// </summary>
    public void EndMove(SquareIndex endIndex)
    {
        OnMoveEnded = null;
        this.moveIndexList.Clear();
    }

    /// <summary>
    /// hasPassed is set first. Possession is dropped and the ball unparented before the animation,
    /// and the kick itself happens in the animator's callback.
    /// </summary>
    public void Pass(PassData passData)
    {
        this.hasPassed = true;
        if(!passData.abilityData.IsBasic)
            this.team.AddUsedAbility(this.playerConfig.id, passData.abilityData.id);

        InitPassAndShootMove(passData.passToIndex);
        playerAnimator.Pass(() => PassBallHit(passData));
    }

    /// <summary>
    /// Shared by passing: records the target, faces it, drops possession and detaches the ball from
    /// ballPosition so it can fly freely.
    /// </summary>
    void InitPassAndShootMove(SquareIndex moveIndex)
    {
        this.passToIndex = moveIndex;
        Flip(moveIndex.x < this.index.x);
        RemoveBall();
        board.ball.transform.parent = null;
    }

    /// <summary>
    /// Subscribes to both ball outcomes; whichever fires first unsubscribes both, so only one of
    /// the two handlers runs for each pass.
    /// </summary>
    void PassBallHit(PassData passData)
    {
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Kick);
        board.ball.Pass(passData.abilityData, passData.passRandomValue.randomValue, this, this.index, passToIndex);
        board.ball.OnBlocked += HandleOnPassBlocked;
        board.ball.OnPassEnded += HandleOnPassEnded;
    }

    void HandleOnPassEnded(bool success, bool isTurnOver, bool isOffside)
    {
        board.ball.OnBlocked -= HandleOnPassBlocked;
        board.ball.OnPassEnded -= HandleOnPassEnded;
    }

    void HandleOnPassBlocked()
    {
        board.ball.OnBlocked -= HandleOnPassBlocked;
        board.ball.OnPassEnded -= HandleOnPassEnded;
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Control);
    }

    /// <summary>
    /// Just reapplies a move count, which re-fires OnNumMovesUpdated and refreshes Tired.
    /// </summary>
    public void EndCurrentMove(int numMoves)
    {
        UpdateNumMoves(numMoves);
    }

    /// <summary>
    /// Same ordering as Pass: possession is dropped and the ball detached before the animation, and
    /// the ball is launched from the animator callback with the player's current index.
    /// </summary>
    public void Shoot(ShootData shootData, List<Player> playerList)
    {
        if(!shootData.abilityData.IsBasic)
            team.AddUsedAbility(playerConfig.id, shootData.abilityData.id);

        RemoveBall();
        Flip(shootData.shootToIndex.x < this.index.x);
        board.ball.transform.parent = null;

        this.shootToIndex = shootData.shootToIndex;
        playerAnimator.Shoot(() => HandleOnShootBallHit(shootData));
    }

    void HandleOnShootBallHit(ShootData shootData)
    {
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Kick);
        board.ball.Shoot(shootData, this.index);
    }

    /// <summary>
    /// A requested stun waits until the control animation ends. A receiver off the control square
    /// glides there at controlSpeed; one already on it turns toward the passer. Animation and sound
    /// play only for long passes.
    /// </summary>
    public void Control(SquareIndex controlIndex, SquareIndex passFromIndex, bool success, bool isLongPass, bool hasToBeStunned)
    {
        if (hasToBeStunned)
            playerAnimator.OnControlEnd += HandleOnControlEnd_SetStunned;

        if (this.index != controlIndex)
        {
            this.Flip(controlIndex.x < this.index.x);
            
            // This glide moves only the transform; board registration and index are left to the
            // caller.
            StartCoroutine(this.UpdateMoveToIndex(controlIndex, controlSpeed, null));
        }
        else
        {
            this.Flip(passFromIndex.x < this.index.x);
        }

        if (isLongPass)
        {
            playerAnimator.control(success);
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Control);
        }
    }

    void HandleOnControlEnd_SetStunned()
    {
        playerAnimator.OnControlEnd -= HandleOnControlEnd_SetStunned;
        this.SetStunned();
    }

    /// <summary>
    /// Moves only the transform along a normalised direction and snaps to the target; board square
    /// and index are untouched, so callers do that bookkeeping. onEndAction may be null.
    /// </summary>
    public IEnumerator UpdateMoveToIndex(SquareIndex moveToIndex, float speed, Action onEndAction)
    {
        Vector2 direction = (moveToIndex.V2 - this.index.V2).normalized;

        Vector3 position = board.IndexToWorld(index);
        Vector3 targetPosition = board.IndexToWorld(moveToIndex);
        float magnitude = (targetPosition - position).sqrMagnitude;
        float currentMagnitude = (this.cachedTransform.position - position).sqrMagnitude;
        Vector3 directionV3 = Util.v2ToV3(direction);

        while (currentMagnitude < magnitude)
        {
            this.cachedTransform.position += directionV3 * speed * Time.deltaTime;
            currentMagnitude = (this.cachedTransform.position - position).sqrMagnitude;
            yield return null;
        }
        this.cachedTransform.position = board.IndexToWorld(moveToIndex);

        if (onEndAction != null)
            onEndAction();
    }

    /// <summary>
    /// The status manager can veto the stun. Stunning refills numMoves to the per-turn count, but
    /// isStunned keeps CanMove, CanPerformAction and most other checks false until ResetMoves.
    /// </summary>
    public void SetStunned()
    {
        if (!playerConfig.playerCondition.statusManager.CanBeStunned())
            return;

        UpdateNumMoves(this.NumMovesPerTurn);
        isStunned = true;
        playerAnimator.SetStunned();
    }

    /// <summary>
    /// Non-basic save abilities are recorded; onCatchEnded is raised once the catch animation
    /// finishes, after the handler unsubscribes itself.
    /// </summary>
    public void Save(SaveResult saveResult)
    {
        if(!saveResult.saveAbility.IsBasic)
            team.AddUsedAbility(this.playerConfig.id, saveResult.saveAbility.id);
        
        this.playerAnimator.GKCatch(saveResult.success);
        this.playerAnimator.OnCatchEnd += onCatchBallAnimationEnded;
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.BallRoll);
    }

    void onCatchBallAnimationEnded()
    {
        this.playerAnimator.OnCatchEnd -= onCatchBallAnimationEnded;

        if (this.onCatchEnded != null)
            this.onCatchEnded();
    }

    /// <summary>
    /// Stops a carried ball as well as the body animation, so the ball does not keep rolling beside
    /// an idle carrier.
    /// </summary>
    public void Idle()
    {
        if (hasTheBall)
            board.ball.stop();
        this.playerAnimator.Idle();
    }

    // fromIndex for the flip
    // inflictsStatus is if the block player is ready to inflict status and if this status was inflicted
    public void Block(SquareIndex fromIndex, SquareIndex index, bool success, InflictedStatusResult inflictedStatusResult)
    {
        // The parameter index shadows the property; this.index is the blocker's own square. The
        // blocker dashes only when it is not already on the target square, and either way ends in
        // HandleOnDashEnded.
        inBlock = true;

        if (this.index != index)
        {
            this.DashTo(fromIndex, index, success, inflictedStatusResult, HandleOnDashEnded);
        }
        else
        {
            HandleOnDashEnded(fromIndex, success, inflictedStatusResult);
        }
    }

    /// <summary>
    /// On success the ball is blocked and possession is granted when the control animation ends; on
    /// failure the ball ability's status is applied when it ends. The result is stored because the
    /// failure handler runs later.
    /// </summary>
    void HandleOnDashEnded(SquareIndex fromIndex, bool success, InflictedStatusResult inflictedStatusResult)
    {
        this.Flip(fromIndex.x < this.index.x);
        playerAnimator.block(success);
        blockInflictedStatusResult = inflictedStatusResult;

        if (success)
        {
            this.board.ball.Block();
            playerAnimator.OnControlEnd += HandleOnBlockControlEnded;
        }
        else
        {
            playerAnimator.OnControlEnd += HandleOnBlockControlMissed;
        }
    }

    /// <summary>
    /// Forwards the random roll so listeners can show the range and the rolled value.
    /// </summary>
    public void StartRandomValue(ActionMenuRandomParamValue randomParamValue)
    {
        if (OnStartRandomValue != null)
            OnStartRandomValue(randomParamValue.minValue, randomParamValue.maxValue, randomParamValue.randomValue);
    }

    /// <summary>
    /// The two flags are checked independently, so one call can both apply the status and show the
    /// protection riser.
    /// </summary>
    public void InflictStatus(StatusEffect status, InflictedStatusResult result)
    {
        if (result.hasInflictedStatus)
        {
            SetStatus(status);
        }
        if (result.hasItemProtection)
        {
            string localisedWord = LocalisationManager.Retrieve("protection");
            ShowRiser(localisedWord.ToUpper(), ColorPalette.grey);
        }
    }

    /// <summary>
    /// A status outside the listed cases adds nothing but still raises OnStatusInflicted.
    /// </summary>
    public void SetStatus(StatusEffect status)
    {
        switch (status)
        {
            case StatusEffect.Freeze: SetFreeze();break;
            case StatusEffect.Poison: SetPoison(); break;
            case StatusEffect.Sleep: SetSleep(); break;
            case StatusEffect.Silence: SetSilence(); break;
            case StatusEffect.Tired: SetTired(); break;
            case StatusEffect.Paralysis: SetParalysis(); break;
            case StatusEffect.Death: SetDeath(); break;
            case StatusEffect.Naked: SetNaked(); break;
            case StatusEffect.Regen: SetRegen(); break;
            case StatusEffect.Invisible: SetInvisible(); break;
            case StatusEffect.Haste: SetHaste(); break;
        }

        if (OnStatusInflicted != null)
            OnStatusInflicted(status);
    }

    public void SetStatusNumTurns(StatusEffect statusEffect, int numTurns)
    {
        this.playerConfig.playerCondition.statusManager.SetStatusNumTurns(statusEffect, numTurns);
    }

    /// <summary>
    /// The ball is stopped, then given with snapping to the hand; spikes on the block square still
    /// poison, but a successful blocker is never stunned.
    /// </summary>
    void HandleOnBlockControlEnded()
    {
        playerAnimator.OnControlEnd -= HandleOnBlockControlEnded;

        this.board.ball.stop();
        GiveBall(true);

        if (this.board.HasSquareSpikes(this.index))
        {
            InflictedStatusResult inflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, this);
            this.InflictStatus(StatusEffect.Poison, inflictedStatusResult);
            this.playerAnimator.Damage();
        }
    }

    /// <summary>
    /// Positive damage shows a riser, subtracts SP and plays the damage animation; zero or negative
    /// only plays the animation. The stun follows when the damage animation ends.
    /// </summary>
    public void InflictDamageAndSetStunned(int damageValue)
    {
        if (damageValue > 0)
        {
            InflictDamage(damageValue, ColorPalette.red);
        }
        else
        {
            this.playerAnimator.Damage();
        }

        this.playerAnimator.OnDamageEnd += HandleOnBlockDamageEnd;
    }

    /// <summary>
    /// Applies the ball's current ability status using the saved result. On spikes the player is
    /// also poisoned and stunned after the damage animation; otherwise the stun is immediate.
    /// </summary>
    void HandleOnBlockControlMissed()
    {
        playerAnimator.OnControlEnd -= HandleOnBlockControlMissed;

        StatusEffect statusEffect = board.ball.currentAbility.status;
        this.InflictStatus(statusEffect, blockInflictedStatusResult);
        
        if (this.board.HasSquareSpikes(this.index))
        {
            InflictedStatusResult inflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Poison, this);
            this.InflictStatus(StatusEffect.Poison, inflictedStatusResult);
            this.playerAnimator.Damage();
            this.playerAnimator.OnDamageEnd += HandleOnBlockDamageEnd;
        } else {
            SetStunned();
        }
    }

    void HandleOnBlockDamageEnd()
    {
        this.playerAnimator.OnDamageEnd -= HandleOnBlockDamageEnd;
        SetStunned();
    }

    public void AimPass()
    {
        this.playerAnimator.AimPass();
    }

    /// <summary>
    /// Parents the ball to ballPosition; with setPosition it is also stopped and placed at the
    /// hand. The last line rebuilds a uniform positive scale, so (-0.5, 0.5, 0.5) becomes (0.5,
    /// 0.5, 0.5).
    /// </summary>
    public void GiveBall(bool setPosition)
    {
        hasTheBall = true;
        team.GiveBall(this);

        board.ball.transform.parent = ballPosition.transform;
        if (setPosition)
        {
            board.ball.stop();
            board.ball.transform.localPosition = Vector3.zero;
        }
        board.ball.transform.localScale = Vector3.one * Mathf.Abs(board.ball.transform.localScale.x);
    }

    /// <summary>
    /// Clears possession only; the ball stays parented until a caller detaches it.
    /// </summary>
    public void RemoveBall()
    {
        this.hasTheBall = false;
        this.team.RemoveBall();
    }

    /// <summary>
    /// The scale magnitude comes from the root's x scale and is applied to playerHandler, with only
    /// the x sign changing: a root scale of 1 flipped gives (-1, 1, 1).
    /// </summary>
    public void Flip(bool isFlipped)
    {
        if (this.IsFlipped != isFlipped)
        {
            float scale = Mathf.Abs(this.cachedTransform.localScale.x);
            this.playerHandler.localScale = new Vector3(isFlipped == false ? scale : -scale, scale, scale);
            this.IsFlipped = isFlipped;

            if (OnIsFlippedChanged != null)
                OnIsFlippedChanged(isFlipped);
        }
    }

    /// <summary>
    /// Basic abilities are always available. Otherwise the adjusted SP and AP costs must not exceed
    /// current values, so a 10 SP cost at exactly 10 SP passes, and the status manager must also
    /// allow the ability.
    /// </summary>
    public bool IsSpecialAbilityAvailable(AbilityData ability)
    {
        if (ability.IsBasic)
        {
            return true;
        }

        int sp = RetrieveAbilitySP(ability);
        int ap = RetrieveAbilityAP(ability);

        bool canPerformAbility = sp <= this.playerConfig.playerCondition.SP;
        canPerformAbility = canPerformAbility && ap <= this.playerConfig.playerCondition.AP;
        canPerformAbility = canPerformAbility &&  this.playerConfig.playerCondition.statusManager.CanUseAbility(ability);

        return canPerformAbility;
    }

    /// <summary>
    /// Clears the block, stun and pass flags before refilling moves, so listeners of
    /// OnNumMovesUpdated and OnResetMoves see the cleared state.
    /// </summary>
    public void ResetMoves()
    {
        inBlock = false;
        isStunned = false;
        hasPassed = false;
        this.playerAnimator.Idle();
        UpdateNumMoves(this.NumMovesPerTurn);

        if (this.OnResetMoves != null)
            this.OnResetMoves();
    }

    /// <summary>
    /// Instant placement with no animation; it does not clear the player from any previous square.
    /// </summary>
    public void MoveToIndex(SquareIndex index)
    {
        this.board.SetPlayerOnIndex(index, this);
        this.cachedTransform.position = this.board.IndexToWorld(index);
    }

    /// <summary>
    /// Each setter hands the status manager a new controller instance for this player.
    /// </summary>
    void SetFreeze()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new FreezeController());
    }

    void SetPoison()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new PoisonController());
    }

    void SetSleep()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new SleepController());
    }

    void SetSilence()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new SilenceController());
    }

    void SetParalysis()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new ParalysisController());
    }

    void SetTired()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new TiredController());
    }

    void SetDeath()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new DeathController());
    }

    /// <summary>
    /// Removes at most one item status, the first of Regen, Invisible and Haste that is both
    /// item-granted and active, before adding Naked.
    /// </summary>
    void SetNaked()
    {
        // remove other items status
        if (playerConfig.playerCondition.HasItemStatus(StatusEffect.Regen) 
            && playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Regen))
        {
            playerConfig.playerCondition.statusManager.RemoveStatus(StatusEffect.Regen);
        }
        else if(playerConfig.playerCondition.HasItemStatus(StatusEffect.Invisible) 
            && playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Invisible))
        {
            playerConfig.playerCondition.statusManager.RemoveStatus(StatusEffect.Invisible);
        }
        else if (playerConfig.playerCondition.HasItemStatus(StatusEffect.Haste) 
            && playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Haste))
        {
            playerConfig.playerCondition.statusManager.RemoveStatus(StatusEffect.Haste);
        }
        
        playerConfig.playerCondition.statusManager.AddStatus(this, new NakedController());
    }

    void SetRegen()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new RegenController());
    }

    void SetInvisible()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new InvisibleController());
    }

    void SetHaste()
    {
        playerConfig.playerCondition.statusManager.AddStatus(this, new HasteController());
    }

    public void ClearAllStatus()
    {
        playerConfig.playerCondition.statusManager.ClearAllStatus();
    }

    /// <summary>
    /// A damage value of 3 shows "-3 SP" and subtracts 3 SP. Damage also wakes a sleeping player.
    /// </summary>
    public void InflictDamage(int damageValue, Color color)
    {
        string value = "-" + damageValue + " SP";
        ShowRiser(value, color);

        if (HasStatus(StatusEffect.Sleep))
            RemoveStatus(StatusEffect.Sleep);

        playerAnimator.Damage();
        UpdateSP(damageValue * -1);
    }

    /// <summary>
    /// The push controller takes the current square as its start.
    /// </summary>
    public void PushToIndex(SquareIndex toIndex)
    {
        playerAnimator.Damage();
        pushController.Push(index, toIndex);
    }

    /// <summary>
    /// The riser spawns half a unit above the player's current position.
    /// </summary>
    public void ShowRiser(string value, Color color)
    {
        FloatNumber floatNumber = Instantiate(EntityDatabase.Instance.floatNumberPrefab).GetComponent<FloatNumber>();
        floatNumber.Init(value, color);
        floatNumber.transform.position = this.cachedTransform.position + Vector3.up * 0.5f;
    }

    /// <summary>
    /// SP and AP changes go through playerCondition together with the team config.
    /// </summary>
    public void UpdateSP(int deltaValue)
    {
        this.playerConfig.playerCondition.UpdateSP(this.team.teamConfig, deltaValue);
    }

    public void UpdateAP(int deltaValue)
    {
        this.playerConfig.playerCondition.UpdateAP(this.team.teamConfig, deltaValue);
    }

    /// <summary>
    /// Costs scale with distance: 3 squares at a SquareMoveSP of 2 remove 6 SP.
    /// </summary>
    public void ApplyMoveCost(int numIndexes, MatchConfig matchConfig)
    {
        UpdateSP(numIndexes * matchConfig.SquareMoveSP * -1);
    }

    public void ApplyAbilityCost(AbilityData ability)
    {
        int sp = RetrieveAbilitySP(ability);
        int ap = RetrieveAbilityAP(ability);

        UpdateSP(sp * -1);
        UpdateAP(ap * -1);
    }

    /// <summary>
    /// Floors twice: first base times item modifier times AI modifier, then the heat modifier in
    /// hot weather without heat protection. Base 10 with item modifier 0.9 gives 9, and a heat
    /// modifier of 1.5 then gives 13.
    /// </summary>
    public int RetrieveAbilitySP(AbilityData ability)
    {
        float defAIModifier = !team.isAI ? 1f : GameConfig.AISPAndAPCostModifier;
        int sp = ability.sp;
        sp = Mathf.FloorToInt(sp * playerConfig.playerCondition.RetrieveItemMod(ItemModType.sp) * defAIModifier);

        if (match.matchConfig.weather == Weather.Hot && !playerConfig.playerCondition.HasWeatherProtection(ItemProtectionId.heatProtection))
        {
            sp = Mathf.FloorToInt(sp * GameConfig.HeatSPModifier);
        }

        return sp;
    }

    /// <summary>
    /// Same as the SP cost without the weather step, so heat never changes AP cost.
    /// </summary>
    public int RetrieveAbilityAP(AbilityData ability)
    {
        float defAIModifier = !team.isAI ? 1f : GameConfig.AISPAndAPCostModifier;
        int ap = ability.ap;
        ap = Mathf.FloorToInt(ap * playerConfig.playerCondition.RetrieveItemMod(ItemModType.ap) * defAIModifier);
        return ap;
    }

    /// <summary>
    /// A target counts only if the player can act and move and it lies within MoveNumSquares of the
    /// current square; enemy-team squares are excluded from the radius search.
    /// </summary>
    public bool CanMoveToIndex(SquareIndex moveToIndex)
    {
        if (CanPerformAction && CanMove)
        {
            bool includeEnemyTeamSquares = false;

            List<SquareIndex> listInRadius = board.RetrieveIndexListInRadius(this.index, this.MoveNumSquares, includeEnemyTeamSquares, true);
            return listInRadius.Contains(moveToIndex);
        }

        return false;
    }

    /// <summary>
    /// Cards are checked right after being given, so a second yellow that becomes a red removes the
    /// player at once.
    /// </summary>
    public void GiveCard(int numCards)
    {
        playerConfig.playerCondition.GiveCard(numCards);
        CheckHasRedCard();
    }

    /// <summary>
    /// A sent-off player leaves the board, gets index (-1,-1) and is moved far below the pitch
    /// rather than destroyed.
    /// </summary>
    public void CheckHasRedCard()
    {
        if (this.HasRedCard)
        {
            board.removePlayerFromSquare(this);
            this.index = new SquareIndex(-1, -1);
            this.transform.position = new Vector3(0f, -1000f, 0f);
        }
    }

    /// <summary>
    /// Re-runs SetStatus for every active status, which adds a new controller and raises
    /// OnStatusInflicted for each one.
    /// </summary>
    public void CheckHasStatuses()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> entry in playerConfig.playerCondition.statusManager.statusDictionary)
        {
            this.SetStatus(entry.Value.Status);
        }
    }

    /// <summary>
    /// When this player's formationIndex is 5 and the player at list position 4 is disabled by a
    /// status, that player's regular index is returned instead of this one's.
    /// </summary>
    public SquareIndex RetrieveRegularIndex()
    {
        if (this.playerConfig.playerCondition.formationIndex == 5)
        {
            Player sixthPlayer = team.playerList[4];
            if (sixthPlayer.IsDisabledFromStatus())
            {
                return sixthPlayer.playerConfig.regularPositionIndex;
            }
        }
        return this.playerConfig.regularPositionIndex;
    }

    public Board.Zone RetrieveRegularIndexZone()
    {
        SquareIndex squareIndex = RetrieveRegularIndex();
        return board.RetrieveBoardZone(squareIndex, this.team.isTeamOnLeft);
    }

    public bool HasStatus(StatusEffect status)
    {
        return this.playerConfig.playerCondition.statusManager.HasStatus(status);
    }

    public void RemoveStatus(StatusEffect status)
    {
        this.playerConfig.playerCondition.statusManager.RemoveStatus(status);
    }

    /// <summary>
    /// Status prefabs are removed first, so effects attached through the status controllers are
    /// cleaned up before the GameObject is destroyed.
    /// </summary>
    public void DestroyPlayer()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> entry in playerConfig.playerCondition.statusManager.statusDictionary)
        {
            entry.Value.RemoveStatusPrefab();
        }
        Destroy(gameObject);
    }

    public bool HasYellowCard
    {
        get
        {
            return this.playerConfig.playerCondition.HasYellowCard;
        }
    }

    public bool HasRedCard
    {
        get
        {
            return this.playerConfig.playerCondition.HasRedCard;
        }
    }

    /// <summary>
    /// Reads weather from MatchManager's current match rather than the stored match. Rain shortens
    /// passes to PassNumSquaresInRain unless the player has rain protection.
    /// </summary>
    public int PassNumSquares
    {
        get
        {
            if (MatchManager.instance.currentMatch.matchConfig.weather == Weather.Rainy)
            {
                if (playerConfig.playerCondition.HasWeatherProtection(ItemProtectionId.rainProtection))
                {
                    return board.boardConfig.PassNumSquares;
                }
                else
                {
                    return board.boardConfig.PassNumSquaresInRain;
                }
            }
            else
            {
                return board.boardConfig.PassNumSquares;
            }
        }
    }

    /// <summary>
    /// Base board move range plus any item bonus for "move".
    /// </summary>
    public int MoveNumSquares
    {
        get
        {
            int squares = this.board.boardConfig.MoveNumSquares;
            int itemSquares = this.playerConfig.playerCondition.RetrieveParamBonus("move");
            return squares + itemSquares;
        }
    }

    /// <summary>
    /// Counts moves beyond the current one: with 3 moves the range is pass plus 2 move ranges, and
    /// with 0 or 1 moves the clamp gives 0 extra, so just the pass range.
    /// </summary>
    public int PotentialPassNumSquares
    {
        get
        {
            int numExtra = Mathf.Clamp(this.numMoves - 1, 0, numMoves);
            return PassNumSquares + (MoveNumSquares * numExtra);
        }
    }

    /// <summary>
    /// Relative to facing: unflipped faces +x, so front is x+1 and back is x-1; flipped reverses
    /// both.
    /// </summary>
    public SquareIndex FrontIndex
    {
        get
        {
            int x;
            if (this.IsFlipped)
                x = this.index.x - 1;
            else
                x = this.index.x + 1;
            return new SquareIndex(x, this.index.y);
        }
    }

    public SquareIndex BackIndex
    {
        get
        {
            int x;
            if (this.IsFlipped)
                x = this.index.x + 1;
            else
                x = this.index.x - 1;
            return new SquareIndex(x, this.index.y);
        }
    }

    /// <summary>
    /// Left and right swap with facing as well: unflipped left is y+1 and right is y-1.
    /// </summary>
    public SquareIndex LeftIndex
    {
        get
        {
            return new SquareIndex(this.index.x, this.IsFlipped ? this.index.y - 1 : this.index.y + 1);
        }
    }

    public SquareIndex RightIndex
    {
        get
        {
            return new SquareIndex(this.index.x, this.IsFlipped ? this.index.y + 1 : this.index.y - 1);
        }
    }

    /// <summary>
    /// IsGK reads the configured role; InGKPosition reads the formation slot, slot 0.
    /// </summary>
    public bool IsGK
    {
        get
        {
            return this.playerConfig.formationPositionId == "GK";
        }
    }

    public bool InGKPosition
    {
        get
        {
            return this.playerConfig.playerCondition.formationIndex == 0;
        }
    }

    public bool isDF
    {
        get
        {
            return this.playerConfig.formationPositionId == "DF";
        }
    }

    public bool isMF
    {
        get
        {
            return this.playerConfig.formationPositionId == "MF";
        }
    }

    public bool isFW
    {
        get
        {
            return this.playerConfig.formationPositionId == "FW";
        }
    }

    /// <summary>
    /// Zones are read relative to the team's side, so Attack means the opponent's end for either
    /// team.
    /// </summary>
    public bool InDefenceZone
    {
        get
        {
            Board.Zone zone = this.board.RetrieveBoardZone(this.index, this.team.isTeamOnLeft);
            return zone == Board.Zone.Defence;
        }
    }

    public bool InMiddleZone
    {
        get
        {
            Board.Zone zone = this.board.RetrieveBoardZone(this.index, this.team.isTeamOnLeft);
            return zone == Board.Zone.Center;
        }
    }

    public bool InAttackZone
    {
        get
        {
            Board.Zone zone = this.board.RetrieveBoardZone(this.index, this.team.isTeamOnLeft);
            return zone == Board.Zone.Attack;
        }
    }

    /// <summary>
    /// Same zone checks applied to the regular position instead of the current square.
    /// </summary>
    public bool IsRegularDefenceZone
    {
        get
        {
            Board.Zone zone = this.board.RetrieveBoardZone(this.playerConfig.regularPositionIndex, this.team.isTeamOnLeft);
            return zone == Board.Zone.Defence;
        }
    }

    public bool IsRegularMiddleZone
    {
        get
        {
            Board.Zone zone = this.board.RetrieveBoardZone(this.playerConfig.regularPositionIndex, this.team.isTeamOnLeft);
            return zone == Board.Zone.Center;
        }
    }

    public bool IsRegularAttackZone
    {
        get
        {
            Board.Zone zone = this.board.RetrieveBoardZone(this.playerConfig.regularPositionIndex, this.team.isTeamOnLeft);
            return zone == Board.Zone.Attack;
        }
    }

    /// <summary>
    /// Requires a non-empty path; check InMove first.
    /// </summary>
    public SquareIndex NextMoveSquareIndex
    {
        get
        {
            return this.moveIndexList[0];
        }
    }

    public bool InMove
    {
        get
        {
            if (this.moveIndexList == null)
            {
                return false;
            }
            return this.moveIndexList.Count > 0;
        }
    }

    /// <summary>
    /// A stunned or sent-off player, or one whose statuses forbid acting, can do nothing that
    /// checks this.
    /// </summary>
    public bool CanPerformAction
    {
        get
        {
            return !this.isStunned && !this.HasRedCard && this.playerConfig.playerCondition.statusManager.CanPerformAction();
        }
    }

    /// <summary>
    /// Also needs at least one move left and a status manager that allows movement.
    /// </summary>
    public bool CanMove
    {
        get
        {
            return CanPerformAction && this.HasMoves && !isStunned && this.playerConfig.playerCondition.statusManager.CanMove();
        }
    }

    /// <summary>
    /// Needs the teleport ability, a normal move, and SP and AP at least the adjusted costs, the
    /// same comparison as IsSpecialAbilityAvailable.
    /// </summary>
    public bool CanTeleport
    {
        get
        {
            bool hasAbility = this.playerConfig.playerCondition.HasAbility("teleport", this.team.teamConfig.isUserTeam);

            if (hasAbility)
            {
                AbilityData teleportAbility = AbilityDatabase.RetrieveAbilityData("teleport");
                return CanMove && this.playerConfig.playerCondition.SP >= RetrieveAbilitySP(teleportAbility) && this.playerConfig.playerCondition.AP >= RetrieveAbilityAP(teleportAbility);
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Unlike CanMove, it consults neither CanPerformAction nor the red card; it needs moves, the
    /// ball, no stun and status movement.
    /// </summary>
    public bool CanDribble
    {
        get
        {
            return this.HasMoves && this.hasTheBall && !isStunned && this.playerConfig.playerCondition.statusManager.CanMove();
        }
    }

    public bool CanPass
    {
        get
        {
            return this.HasMoves && this.hasTheBall;
        }
    }
    
    public bool CanReceivePass
    {
        get
        {
            return !this.IsGK && !this.isStunned && this.playerConfig.playerCondition.statusManager.CanReceivePass();
        }
    }

    /// <summary>
    /// inBlock makes this false after one block until ResetMoves; goalkeepers never block.
    /// </summary>
    public bool CanBlock
    {
        get
        {
            return !this.IsGK && !this.isStunned && !this.inBlock && this.playerConfig.playerCondition.statusManager.CanBlock();
        }
    }

    public bool CanAirBattle
    {
        get
        {
            return CanBlock && this.playerConfig.playerCondition.statusManager.CanMove();
        }
    }

    public bool CanShoot
    {
        get
        {
            return this.HasMoves && this.hasTheBall && this.board.CanShootFromIndex(this.index, this.team.isTeamOnLeft);
        }
    }

    /// <summary>
    /// Only possible while this player's team lacks the ball and the team itself allows tackling.
    /// </summary>
    public bool CanTackle
    {
        get
        {
            return !this.team.hasTheBall
                    && this.team.CanTackle
                    && !this.isStunned
                    && this.playerConfig.playerCondition.statusManager.CanMove();
        }
    }

    public bool CanUseAbility
    {
        get
        {
            return this.HasMoves && !this.isStunned && !this.hasTheBall;
        }
    }

    /// <summary>
    /// Multiplies only the "shoot" parameter; it stays 1 until SetPKShootModifierActive turns it
    /// on.
    /// </summary>
    float pkShootModifier = 1f;
    public void SetPKShootModifierActive(bool isActive)
    {
        pkShootModifier = isActive ? GameConfig.PKShootModifier : 1f;
    }

    /// <summary>
    /// The base value depends on weather, team level, max level, stat modifier and tiredness. Shoot
    /// 40 with a modifier of 1.25 becomes 50; the int cast truncates fractions.
    /// </summary>
    public int RetrieveParam(string paramId)
    {
        int param = playerConfig.playerCondition.RetrieveWeatherParam(paramId, this.team.teamConfig.level, this.team.teamConfig.maxLevel, this.team.teamConfig.statModifier, this.IsTired);

        if(paramId == "shoot")
        {
            param = (int)(param * pkShootModifier);
        }
        return param;
    }

    public int PassParam
    {
        get
        {
            return RetrieveParam("pass");
        }
    }

    public int BlockParam
    {
        get
        {
            return RetrieveParam("block");
        }
    }

    public int TackleParam
    {
        get
        {
            return RetrieveParam("tackle");
        }
    }

    public int DribbleParam
    {
        get
        {
            return RetrieveParam("dribble");
        }
    }

    public int ShootParam
    {
        get
        {
            return RetrieveParam("shoot");
        }
    }

    public int SaveParam
    {
        get
        {
            return RetrieveParam("save");
        }
    }

    public bool IsTired
    {
        get
        {
            return this.playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Tired);
        }
    }

    /// <summary>
    /// True if any status in the shared disabling list is active.
    /// </summary>
    public bool IsDisabledFromStatus()
    {
        foreach (StatusEffect status in PlayerStatusManager.DisablingStatusList)
        {
            if (this.playerConfig.playerCondition.statusManager.HasStatus(status))
            {
                return true;
            }
        }
        return false;
    }

    public bool HasMoves
    {
        get
        {
            return this.numMoves > 0;
        }
    }

    public SquareIndex IdlePosIndex
    {
        get
        {
            return this.playerConfig.regularPositionIndex;
        }
    }

    /// <summary>
    /// Compares the team reference with the match's current team.
    /// </summary>
    public bool IsMyTurn
    {
        get
        {
            return this.match.currentTeam == this.team;
        }
    }

    /// <summary>
    /// Haste adds exactly one move to the configured per-turn count.
    /// </summary>
    int NumMovesPerTurn
    {
        get
        {
            int movesPerTurn = GameConfig.NumMovesPerTurn;
            if (playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Haste))
            {
                movesPerTurn++;
            }
            return movesPerTurn;
        }
    }

    public bool CanBeDribbled
    {
        get
        {
            return !this.isStunned;
        }
    }

    /// <summary>
    /// Invisible carriers cannot be tackled, which also stops UpdateMove from pausing them for a
    /// dribble check.
    /// </summary>
    public bool CanBeTackled
    {
        get
        {
            return this.hasTheBall && !this.playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Invisible);
        }
    }

    public bool HasParalysis
    {
        get
        {
            return this.playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Paralysis);
        }
    }

    /// <summary>
    /// Compares the zone of the regular position, including the formation-slot substitution above,
    /// with the zone of the current square.
    /// </summary>
    public bool IsOnRegularZone()
    {
        Board.Zone targetZone = RetrieveRegularIndexZone();
        Board.Zone currentZone = board.RetrieveBoardZone(this.index, this.team.isTeamOnLeft);
        return targetZone == currentZone;
    }
}
