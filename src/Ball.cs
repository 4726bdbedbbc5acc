/*
 * Moves the match ball across the board one square at a time for passes, clearances, shots and
 * rolls, and decides at each square whether to continue, stop for a block or air battle, or
 * finish. A pass or shot stores its route and state in fields, then starts a coroutine that
 * handles one square and starts a new run for the next. When a block check stops that chain, the
 * public ResumePass or ResumeShot restarts the coroutine from the squares that remain. Power drops
 * by 10 per square and decides whether a receiver keeps the ball or a loose ball rolls on. Init
 * must run first, and results leave through the events and the per-pass callback.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class Ball : MonoBehaviour {

	public Transform ballShadow;

	/// <summary>
	/// The first flag is true for a plain Pass and false for clearances; the other two carry the
	/// turnover and offside flags.
	/// </summary>
	public event Action<bool, bool, bool> OnPassEnded;
	/// <summary>
	/// Raised with true, false by DoGoal, and with false plus the turnover flag when a shot is
	/// cleared.
	/// </summary>
	public event Action<bool, bool> OnShotEnded;
	public event Action OnBlocked;
	/// <summary>
	/// Raised on every UpdatePower call with the value after it is clamped at zero.
	/// </summary>
	public event Action<int> OnPowerChanged;
	public SquareIndex shootIndex { get; private set; }
	public AbilityData currentAbility { get; private set; }
	public int power { get; set; }
	public Player kicker { get; private set; }
	public SquareIndex kickedFromIndex { get; private set; }
	
	Vector2 moveSpeed = Vector2.zero;
	/// <summary>
	/// World units per second along the shot trajectory, since it scales a normalized direction.
	/// </summary>
	float shotSpeed = 5;
	float longPassSpeed = 1;
	float shortPassSpeed = 2.5f;
	float gravity = 15;
	/// <summary>
	/// A pass over more squares than this is always long.
	/// </summary>
	int MaxNumSquaresForShortPass = 4;

	/// <summary>
	/// Long passes use the slower speed. RollToIndex also reads this value.
	/// </summary>
	private float Speed {
		get {
			return isLongPass ? longPassSpeed : shortPassSpeed;
		}
	}

	BallAnimator ballAnimator;
	GameScene game;
	Board board;
	/// <summary>
	/// Vertical velocity of a long pass; Pass resets it and each step subtracts gravity.
	/// </summary>
	float speedy;
	/// <summary>
	/// Rest square of a loose ball, set only when a pass or roll ends on an empty square; Index
	/// prefers a player who holds the ball.
	/// </summary>
	SquareIndex index;
	SquareIndex startIndex;
	SquareIndex endIndex;
	Player receiver = null;
	Player gkPlayer = null;
	Player blockPlayer;
	Player battlePlayer;
	List<SquareIndex> passIndexList;
	List<Player> passPlayerList;
	List<SquareIndex> shootIndexList;
	List<Player> opponentBlockList;
	List<Vector2> shootTrajectoryPointList;
	List<SquareIndex> rollIndexList;
	Transform cachedTransform;
	SquareIndex blockToIndex;
	ShootExecuter shootExecuter;
	BlockExecuter blockExecuter;
	bool wasReceiverInOffside;
	bool isClearance;
	/// <summary>
	/// Set for each pass so that normal passes and clearances report through different events.
	/// UpdatePass, UpdateRoll and HandleOnPassControlEnded invoke it with the turnover and offside
	/// flags.
	/// </summary>
	Action<bool, bool> onPassEndAction;
	GameObject tornadoFX;
	AudioChannel tornadoAudioSource;
	/// <summary>
	/// Captured in Init; LateUpdate pins the shadow to this height.
	/// </summary>
	Vector3 shadowPosition;
	ShootData currentShootData;
	bool isLongPass;

	public void Init(GameScene game, Board board) {
		this.game = game;
		this.board = board;
		this.cachedTransform = transform;
		this.ballAnimator = GetComponent<BallAnimator>();
		ballAnimator.init();
		board.ball = this;
		this.shootExecuter = new ShootExecuter(game, board);
		this.blockExecuter = new BlockExecuter(game, board);
		shadowPosition = transform.position;
		GetComponent<RotateWithCamera>().Init(board.gameCamera.cachedCamera);
	}

	void LateUpdate() {
		// Runs after movement each frame, so the shadow keeps its x and z but stays at the height
		// the ball had at Init, even while a long pass arcs.
		ballShadow.position = CustomVector.SetY(ballShadow.position, shadowPosition.y);
	}

	public void run() {
		ballAnimator.run();
	}

	public void stop() {
		ballAnimator.stop();
	}

	public void dribble() {
		ballAnimator.dribble();
	}
	
	public void Pass(AbilityData ability, int power, Player passer, SquareIndex startIndex, SquareIndex endIndex) {
		Pass(ability, power, passer, startIndex, endIndex, false, true, (isTurnOver, isOffside) => {
			if (OnPassEnded != null) {
				OnPassEnded(true, isTurnOver, wasReceiverInOffside);
			}
		});
	}

	void Pass(AbilityData ability, int power, Player passer, SquareIndex startIndex, SquareIndex endIndex, bool isClearance, bool checkOffside, Action<bool, bool> onPassEndAction) {
		cachedTransform.position = board.IndexToWorld(startIndex);
		this.power = power;
		this.startIndex = startIndex;
		this.endIndex = endIndex;
		this.isClearance = isClearance;
		this.onPassEndAction = onPassEndAction;
		kickedFromIndex = startIndex;
		currentAbility = ability;
		passIndexList = board.RetrieveSquareListInLine(startIndex, endIndex);
		passPlayerList = board.RetrieveOpponentListOnPass(passIndexList, passer, currentAbility, false);
		receiver = board.RetrievePlayerOnSquare(endIndex);
		// Clearances are always lofted and skip the kicker assignment, so kicker keeps its
		// previous value.
		if (isClearance) {
			isLongPass = true;
		} else {
			bool isPlayerMarked = false;
			foreach (SquareIndex index in passIndexList) {
				if (index != endIndex && board.IsPlayerOnSquare(index)) {
					isPlayerMarked = true;
				}
			}
			bool hasNoReceiver = receiver == null;
			bool hasOpponentToCross = passPlayerList.Count > 0;
			bool hasForceApplied = board.RetrieveAdjacentPlayerList(endIndex, passer.team.opponentTeam).Count > 0;
			bool squaresWithAddedForce = power <= passIndexList.Count * 10;
			bool hasTooManySquaresToShort = passIndexList.Count > MaxNumSquaresForShortPass;
			kicker = passer;
			// The pass is long if any condition holds: a player on a square before the end, no
			// receiver, an opponent able to intercept, an opponent next to the end square, power
			// of at most 10 per square, or more than four squares. For example, power 30 over
			// three squares gives 30 <= 30, so the pass is long even with a free lane.
			isLongPass = isPlayerMarked || hasNoReceiver || hasOpponentToCross || hasForceApplied || squaresWithAddedForce || hasTooManySquaresToShort;
		}
		// Offside is judged only when someone stands on the end square and the caller asks for it;
		// clearances pass false.
		if (receiver == null) {
			wasReceiverInOffside = false;
		} else {
			wasReceiverInOffside = checkOffside && RuleManager.IsIndexOffside(board, passer.team, startIndex, endIndex);
		}
		// Horizontal velocity is the index delta times Speed. A launch speed of gravity*0.5/Speed
		// brings the arc back to its launch height after 1/Speed seconds, so a long pass (Speed 1)
		// starts at 7.5 upward and comes down after 1 s.
		moveSpeed = (endIndex.V2 - startIndex.V2) * Speed;
		speedy = gravity * 0.5f / Speed;
		StartCoroutine(UpdatePass());
		// Clearances always show the plain pass sprite rather than the ability's sprite.
		ballAnimator.Pass(isClearance ? "pass" : ability.id);
	}

	public void ShootClear(Player clearer, SquareIndex startIndex, SquareIndex endIndex) {
		// Reuses the pass flight with zero power. Clearances are always long and skip both the
		// power check and blocks, so the zero power never makes the ball roll.
		Pass(currentAbility, 0, clearer, startIndex, endIndex, true, false, (isTurnOver, isOffside) => {
			if (OnShotEnded != null) {
				OnShotEnded(false, isTurnOver);
			}
		});
	}
	
	public void PassClear(Player clearer, SquareIndex startIndex, SquareIndex endIndex) {
		// Same flight as ShootClear but reported through OnPassEnded; ReceiveBall uses it when a
		// receiver can't keep the ball.
		Pass(currentAbility, 0, clearer, startIndex, endIndex, true, false, (isTurnOver, isOffside) => {
			if (OnPassEnded != null) {
				OnPassEnded(false, isTurnOver, isOffside);
			}
		});
	}

	public void Shoot(ShootData shootData, SquareIndex startIndex) {
		if (shootData.abilityData.id == "etherealShot") {
			ExecuteEtherealShot(shootData, startIndex);
		} else {
			ExecuteShot(shootData, startIndex);
		}
	}

	void ExecuteShot(ShootData shootData, SquareIndex startIndex) {
		// The effect and sound are kept in fields so UpdateShoot can destroy and stop them when
		// the last square is reached.
		if (shootData.abilityData.id == "tornadoShot") {
			tornadoFX = Instantiate(EntityDatabase.Instance.tornadoFXPrefab);
			tornadoFX.transform.SetParent(transform);
			tornadoFX.transform.localPosition = Vector3.down * 0.45f;
			tornadoFX.GetComponent<Animator>().Play("Shoot");
			tornadoAudioSource = AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Tornado, true, 1f);
		}
		InitShootData(shootData, startIndex);
		shootIndexList = board.RetrieveIndexListInShot(shootData.abilityData, startIndex, endIndex);
		opponentBlockList = board.RetrieveOpponentListOnShoot(shootIndexList, currentAbility, shootData.shooter);
		shootTrajectoryPointList = RetrieveShotTrajectory(shootData.abilityData);
		// Snaps the ball to the first trajectory point and keeps the 0.75 height that
		// InitShootData set.
		cachedTransform.position = new Vector3(shootTrajectoryPointList[0].x, cachedTransform.position.y, shootTrajectoryPointList[0].y);
		CheckCameraMove();
		StartCoroutine(UpdateShoot());
		ballAnimator.Shoot(shootData.abilityData);
	}

	private void InitShootData(ShootData shootData, SquareIndex startIndex) {
		this.startIndex = startIndex;
		kickedFromIndex = startIndex;
		currentShootData = shootData;
		kicker = shootData.shooter;
		shootIndex = shootData.shootToIndex;
		currentAbility = shootData.abilityData;
		Vector3 position = board.IndexToWorld(startIndex);
		cachedTransform.position = new Vector3(position.x, 0.75f, position.z);
		// Shot power comes from the pre-rolled random value and then loses 10 per square in
		// UpdateShoot.
		power = shootData.shootRandomValue.randomValue;
		endIndex = shootData.shootToIndex;
	}

	/// <summary>
	/// The camera follows only when it is automatic or the shooting team is AI. It aims at the
	/// first opponent who can block, otherwise at the target square.
	/// </summary>
	private void CheckCameraMove() {
		if (opponentBlockList.Count > 0) {
			Player opponent = opponentBlockList[0];
			if (board.gameCamera.IsAuto || kicker.team.isAI) {
				board.gameCamera.MoveToIndex(opponent.index);
			}
		} else {
			if (board.gameCamera.IsAuto || kicker.team.isAI) {
				board.gameCamera.MoveToIndex(shootIndex);
			}
		}
	}

	List<Vector2> RetrieveShotTrajectory(AbilityData abilityData) {
		// UpdateShoot reads the first two points, so a trajectory needs at least two; a straight
		// shot has exactly start and end.
		if (abilityData.IsCurved) {
			return board.RetrievePointListInCurvedShot(startIndex, endIndex);
		} else {
			List<Vector2> pointList = new List<Vector2>();
			pointList.Add(board.IndexToWorld(startIndex).XZ());
			pointList.Add(board.IndexToWorld(endIndex).XZ());
			return pointList;
		}
	}

	void ExecuteEtherealShot(ShootData shootData, SquareIndex startIndex) {
		InitShootData(shootData, startIndex);
		List<SquareIndex> squareIndexes = board.RetrieveSquareListInLine(startIndex, endIndex);
		// Takes the second-to-last square of the line, so the line must hold at least two squares.
		// The shot reappears there and flies only the final stretch.
		SquareIndex initialIndex = squareIndexes[squareIndexes.Count - 2];
		// Runs on another behaviour because UpdateEtherealShot deactivates this ball's GameObject,
		// which would stop coroutines started on the ball itself.
		CustomMonoBehaviour.Instance.StartCoroutine(UpdateEtherealShot(shootData, initialIndex));
	}

	IEnumerator UpdateEtherealShot(ShootData shootData, SquareIndex startIndex) {
		ballAnimator.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		Vector3 startPosition = board.IndexToWorld(startIndex);
		cachedTransform.position = CustomVector.SetY(startPosition, 0.75f);
		ballAnimator.gameObject.SetActive(true);
		if (board.gameCamera.IsAuto || kicker.team.isAI) {
			board.gameCamera.MoveToIndex(endIndex);
		}
		yield return new WaitForSeconds(0.5f);
		// ExecuteShot calls InitShootData again, so startIndex, kickedFromIndex and power are
		// reset from this square.
		ExecuteShot(shootData, startIndex);
	}

	public void Block() {
		ballAnimator.block();
		if (OnBlocked != null) {
			OnBlocked();
		}
	}

	/// <summary>
	/// Each run moves the ball until it reaches the next square, then settles the outcome. If the
	/// flight goes on, it starts a fresh run for the following square.
	/// </summary>
	IEnumerator UpdatePass () {
		if (passIndexList.Count > 0) {
			SquareIndex nextSquareIndex = passIndexList[0];
			Vector3 targetPosition = board.IndexToWorld(nextSquareIndex);
			Vector3 startPosition = board.IndexToWorld(startIndex);
			Vector3 endPosition = board.IndexToWorld(endIndex);
			Vector3 passDirection = endPosition - startPosition;
			Vector3 positionToTarget = targetPosition - new Vector3(cachedTransform.position.x, 0, cachedTransform.position.z);
			// The dot product becomes non-positive once the ball is level with or beyond the
			// target square centre, measured along the pass direction.
			while (Vector3.Dot(passDirection, positionToTarget) > 0) {
				if (isLongPass) {
					speedy = speedy - gravity * Time.deltaTime;
				} else {
					speedy = 0;
					cachedTransform.position = CustomVector.SetY(cachedTransform.position, 0.1f);
				}
				cachedTransform.position += new Vector3(moveSpeed.x, speedy, moveSpeed.y) * Time.deltaTime;
				positionToTarget = targetPosition - new Vector3(cachedTransform.position.x, 0, cachedTransform.position.z);
				yield return new WaitForSeconds(Time.deltaTime);
			}
			passIndexList.RemoveAt(0);
			UpdatePower(power - 10);
			if (passIndexList.Count == 0) {
				float positionX = board.IndexToWorld(endIndex).x;
				if (receiver != null) {
					// Only x snaps to the end square; z stays where the flight left it.
					cachedTransform.position = new Vector3(positionX, 1.25f, transform.position.z);
					if (!isClearance && kicker.team == receiver.team) {
						AirBattleController airBattleController = new AirBattleController(game, board);
						// When an air battle is needed, this run ends without a reception and
						// fires no callback here.
						if (!airBattleController.HasToBattle(kicker, receiver)) {
							ReceiveBall(true);
						}
					} else {
						// Clearances and passes to an opponent skip the power check.
						ReceiveBall(false);
					}
				} else {
					cachedTransform.position = new Vector3(positionX, 0.1f, cachedTransform.position.z);
					AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Bounce);
					// A loose ball that still has power, or any clearance, stops on the end
					// square; otherwise it rolls to a random clear square.
					if (power > 0 || isClearance) {
						index = endIndex;
						board.setBallOnSquare(endIndex);
						ballAnimator.idle();
						onPassEndAction.Invoke(false, wasReceiverInOffside);
					} else {
						SquareIndex randomIndex = board.RetrieveRandomClearIndex(endIndex);
						RollToIndex(endIndex, randomIndex);
						AudioManager.Instance.PlaySFX(AudioDatabase.Instance.BallRoll);
					}
				}
			} else if (isClearance || !blockExecuter.HasToBlock(kicker, nextSquareIndex, passPlayerList, true)) {
				StartCoroutine(UpdatePass());
			}
		}
	}

	/// <summary>
	/// A sleeping receiver is stunned and woken and the ball is cleared away. A pass with no power
	/// left is fumbled and cleared. Otherwise the receiver controls it.
	/// </summary>
	void ReceiveBall(bool checkPower) {
		if (receiver.playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Sleep)) {
			Action onDamageEnd = null;
			// Captured because PassClear below overwrites the receiver field with whoever stands
			// on the clear square.
			Player currentReceiver = receiver;
			// The handler removes itself, so the stun is applied once more when the damage
			// animation ends.
			onDamageEnd = () => {
				currentReceiver.SetStunned();
				currentReceiver.playerAnimator.OnDamageEnd -= onDamageEnd;
			};
			receiver.SetStunned();
			receiver.RemoveStatus(StatusEffect.Sleep);
			receiver.playerAnimator.Damage();
			receiver.playerAnimator.OnDamageEnd += onDamageEnd;
			SquareIndex clearIndex = board.RetrieveRandomClearIndex(endIndex);
			PassClear(receiver, receiver.index, clearIndex);
		} else if (checkPower && power <= 0) {
			receiver.Control(receiver.index, startIndex, false, isLongPass, true);
			SquareIndex clearIndex = board.RetrieveRandomClearIndex(endIndex);
			PassClear(receiver, receiver.index, clearIndex);
		} else {
			Control(receiver);
			receiver.Control(receiver.index, startIndex, true, isLongPass, false);
		}
	}

	/// <summary>
	/// Long passes wait for the control animation before handing the ball over; short passes hand
	/// it over at once.
	/// </summary>
	public void Control(Player receiver) {
		this.receiver = receiver;
		if (isLongPass) {
			ballAnimator.control();
			ballAnimator.onPassControlEnd += HandleOnPassControlEnded;
		} else {
			HandleOnPassControlEnded();
		}
	}

	public void ResumePass() {
		StartCoroutine(UpdatePass());
	}

	/// <summary>
	/// Follows the trajectory segment by segment at shotSpeed. A run ends once the ball stands on
	/// any square still in shootIndexList, and then the first listed square is removed.
	/// </summary>
	IEnumerator UpdateShoot () {
		if (shootIndexList.Count > 0) {
			SquareIndex nextSquareIndex = shootIndexList[0];
			Vector2 currentDirectionPoint = shootTrajectoryPointList[0];
			Vector2 nextDirectionPoint = shootTrajectoryPointList[1];
			bool hasMovedToNextIndex = false;
			Vector2 direction = (nextDirectionPoint - currentDirectionPoint).normalized;
			while (!hasMovedToNextIndex) {
				cachedTransform.position += CustomVector.X0Y(direction) * shotSpeed * Time.deltaTime;
				float shootDistance = (cachedTransform.position.XZ() - currentDirectionPoint).sqrMagnitude;
				if (shootDistance >= (nextDirectionPoint - currentDirectionPoint).sqrMagnitude) {
					cachedTransform.position = new Vector3(nextDirectionPoint.x, cachedTransform.position.y, nextDirectionPoint.y);
					// On the last segment the ball is snapped to the end point and held there
					// until its square matches.
					if (shootTrajectoryPointList.Count > 2) {
						shootTrajectoryPointList.RemoveAt(0);
						currentDirectionPoint = shootTrajectoryPointList[0];
						nextDirectionPoint = shootTrajectoryPointList[1];
						direction = (nextDirectionPoint - currentDirectionPoint).normalized;
					}
				}
				SquareIndex currentSquareIndex = board.WorldToIndex(cachedTransform.position);
				if (shootIndexList.Contains(currentSquareIndex)) {
					hasMovedToNextIndex = true;
				}
				yield return new WaitForSeconds(Time.deltaTime);
			}
			shootIndexList.RemoveAt(0);
			UpdatePower(power - 10);
			// A hawthorn shot leaves spikes on each square it passes that is on the board.
			if (currentAbility.id == "hawthornShot") {
				if (board.IsValidIndex(nextSquareIndex)) {
					board.AddSpikesToSquare(nextSquareIndex);
				}
			}
			gkPlayer = kicker.team.opponentTeam.GK;
			if (shootIndexList.Count == 0) {
				if (currentAbility.id == "tornadoShot") {
					Destroy(tornadoFX);
					AudioManager.Instance.StopSound(tornadoAudioSource);
				}
				// At the last square the outcome goes to ShootExecuter, which uses the penalty
				// path for PKs.
				if (currentShootData.isPK) {
					shootExecuter.SavePK(currentShootData);
				} else {
					shootExecuter.CheckForSave(currentShootData);
				}
			} else if (!blockExecuter.HasToBlock(kicker, nextSquareIndex, opponentBlockList, false)) {
				StartCoroutine(UpdateShoot());
			}
		}
	}

	public void ResumeShot() {
		CheckCameraMove();
		StartCoroutine(UpdateShoot());
	}

	public void UpdatePower(int newPower) {
		power = newPower;
		// For example, power 15 after two squares gives -5, which is stored as 0.
		if (power < 0) {
			power = 0;
		}
		if (OnPowerChanged != null) {
			OnPowerChanged(power);
		}
	}

	/// <summary>
	/// This is reached only after a pass with no receiver, which is always long, so the roll moves
	/// at longPassSpeed.
	/// </summary>
	void RollToIndex(SquareIndex startIndex, SquareIndex endIndex) {
		cachedTransform.position = board.IndexToWorld(startIndex);
		rollIndexList = board.RetrieveSquareListInLine(startIndex, endIndex);
		this.startIndex = startIndex;
		this.endIndex = endIndex;
		moveSpeed = (endIndex.V2 - startIndex.V2) * Speed;
		StartCoroutine(UpdateRoll());
	}

	/// <summary>
	/// Steps square by square like UpdatePass but stays flat at height 0.1 and has no block checks.
	/// The end callback reports no turnover and no offside.
	/// </summary>
	IEnumerator UpdateRoll () {
		if (rollIndexList.Count > 0) {
			SquareIndex nextSquareIndex = rollIndexList[0];
			Vector3 targetPosition = board.IndexToWorld(nextSquareIndex);
			Vector3 startPosition = board.IndexToWorld(startIndex);
			Vector3 endPosition = board.IndexToWorld(endIndex);
			Vector3 passDirection = endPosition - startPosition;
			Vector3 positionToTarget = targetPosition - new Vector3(cachedTransform.position.x, 0, cachedTransform.position.z);
			while (Vector3.Dot(passDirection, positionToTarget) > 0) {
				cachedTransform.position += new Vector3(moveSpeed.x, 0, moveSpeed.y) * Time.deltaTime;
				cachedTransform.position = CustomVector.SetY(cachedTransform.position, 0.1f);
				positionToTarget = targetPosition - new Vector3(cachedTransform.position.x, 0, cachedTransform.position.z);
				yield return new WaitForSeconds(Time.deltaTime);
			}
			rollIndexList.RemoveAt(0);
			UpdatePower(power - 10);
			if (rollIndexList.Count > 0) {
				StartCoroutine(UpdateRoll());
			} else {
				index = endIndex;
				board.setBallOnSquare(endIndex);
				ballAnimator.idle();
				onPassEndAction.Invoke(false, false);
			}
		}
	}

	/// <summary>
	/// The shadow is hidden during the catch animation. HandleOnCatchEnd shows it again and
	/// unsubscribes itself, so repeated saves don't stack handlers.
	/// </summary>
	public void Save() {
		ballAnimator.Save();
		ballShadow.gameObject.SetActive(false);
		ballAnimator.onCatchEnd += HandleOnCatchEnd;
	}

	public void HandleOnCatchEnd() {
		ballAnimator.onCatchEnd -= HandleOnCatchEnd;
		ballShadow.gameObject.SetActive(true);
	}

	/// <summary>
	/// The receiver gets the ball first. A teammate catch then ends the pass normally, an opponent
	/// catching a clearance reports a turnover, and an opponent catching an ordinary pass raises
	/// OnBlocked instead of the callback.
	/// </summary>
	void HandleOnPassControlEnded() {
		ballAnimator.onPassControlEnd -= HandleOnPassControlEnded;
		ballAnimator.stop();
		receiver.GiveBall(true);
		if (kicker.team == receiver.team) {
			onPassEndAction.Invoke(false, wasReceiverInOffside);
		} else {
			if (isClearance) {
				onPassEndAction.Invoke(true, wasReceiverInOffside);
			} else {
				if (OnBlocked != null) {
					OnBlocked();
				}
			}
		}
	}

	public void DoGoal () {
		if (OnShotEnded != null) {
			OnShotEnded(true, false);
		}
	}

	/// <summary>
	/// A player holding the ball wins over the stored rest square, and p1Team is checked before
	/// p2Team.
	/// </summary>
	public SquareIndex Index {
		get {
			if (game.match.p1Team.hasTheBall) {
				return game.match.p1Team.playerWithTheBall.index;
			}
			if (game.match.p2Team.hasTheBall) {
				return game.match.p2Team.playerWithTheBall.index;
			}
			return index;
		}
	}
}
