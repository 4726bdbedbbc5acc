/*
 * Pans and zooms a board camera with three input sources: tweens started by code or by player
 * selection, right-mouse dragging with momentum after release, and a team controller's right
 * stick. Init must run first, because it supplies the board, the match, the game-mode pan bounds
 * and the three view presets, and without a board every movement path is refused. Update gives a
 * running tween priority over all input. Direct pans and inertia are clamped to the bounds, and
 * each position change raises OnMove. Zoom changes run a tween, force the middle preset when
 * entering zoom, and raise OnChangeZoom.
 */
using System;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public event Action<Vector3> OnMove;
    public event Action<bool> OnChangeZoom;

    /// <summary>
    /// Negating the cursor's world delta moves the camera the opposite way, so the board content
    /// appears to follow the cursor. For example, a world drag of +0.3 on x moves the camera by
    /// -0.3.
    /// </summary>
    private const int dragDirection = -1;
    private const float moveSpeed = 1.5f;
    private const float controllerMoveSpeed = 5.0f;

    /// <summary>
    /// Half-extents of the allowed pan area: ±5 on x and ±3 on z for the SevenASide mode. The 11
    /// pair gives ±10 and ±6 for every other mode.
    /// </summary>
    private const int sizex_07 = 5;
    private const int sizey_07 = 3;

    private const int sizex_11 = 10;
    private const int sizey_11 = 6;

    public Camera cachedCamera { get; private set; }
    public GameCursor gameCursor { get; private set; }
    public bool inMove { get; private set; }
    public bool inZoom { get; private set; }
    public CameraProjectionChange cameraProjectionChange { get; private set; }
    private float maxPosX;
    private float minPosX;
    private float maxPosZ;
    private float minPosZ;

    private Transform cachedTransform;
    private float lastMouseX;
    private float lastMouseY;
    private Board board;
    private Match match;
    private Vector3Tween moveTween;
    private bool onDrag;
    private Vector3 prevMousePosition;
    private bool isLocked;
    private Plane dragPlane;

    private int currentCameraConfigurationIndex;
    private CameraConfiguration[] cameraConfigurationArray;
    private CameraFlashAnimator flashAnimator;
    private CameraWaveAnimator waveAnimator;
    private GameCameraType currentCameraType;
    /// <summary>
    /// Per-frame world offset carried after a drag ends. It decays geometrically and is cleared
    /// whenever a tween runs.
    /// </summary>
    private Vector2 inertia;
    /// <summary>
    /// Inspector tunables. The multiplier scales the release delta, the decrease multiplier is
    /// applied every frame, and the min/max values bound the starting magnitude.
    /// </summary>
    public float inertiaMultiplier;
    public float inertiaDecreaseMultiplier;
    public float minInertiaMagnitude;
    public float maxInertiaMagnitude;
    public bool IsAuto { get { return currentCameraType == GameCameraType.Auto; } }
    /// <summary>
    /// Enum.Parse throws if the stored camera type string matches no GameCameraType name.
    /// </summary>
    void Awake()
    {
        var cameraType = Singleton<SettingsStore>.Instance.RetrieveSetting<string>(SettingsIds.cameraType);
        currentCameraType = (GameCameraType)Enum.Parse(typeof(GameCameraType), cameraType);
    }

    void Update()
    {
        // While a tween runs, mouse and stick input are ignored. The mouse position is still
        // recorded so a drag starting right after the tween has a current reference point.
        if (inMove)
        {
            prevMousePosition = Input.mousePosition;
            // hasEnded is read before this frame's Update. inMove therefore clears one frame after
            // the tween reaches its end.
            inMove = !moveTween.hasEnded;
            inertia = Vector3.zero;
            cachedTransform.position = moveTween.Update(Time.deltaTime);
            if (OnMove != null)
                OnMove(cachedTransform.position);
        }
        else
        {
            // Only one mouse branch runs per frame, so inertia keeps coasting only on frames with
            // no right-button activity.
            if (Input.GetMouseButtonDown(1))
            {
                HandleOnCursorDown(Input.mousePosition);
            }
            else if (Input.GetMouseButton(1))
            {
                HandleOnCursorDrag(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(1))
            {
                if (onDrag)
                {
                    // prevMousePosition holds the position from the last drag frame, so the
                    // release velocity is the final frame's world delta. With a multiplier of 2, a
                    // delta of (0.1, 0) gives inertia (0.2, 0). That value is then capped to
                    // maxInertiaMagnitude or dropped if it is below minInertiaMagnitude.
                    var prevWorldPos = GetScreenToBoardPosition(prevMousePosition);
                    var curWorldPos = GetScreenToBoardPosition(Input.mousePosition);
                    inertia = (curWorldPos.XZ() - prevWorldPos.XZ())*inertiaMultiplier;
                    if (inertia.sqrMagnitude > maxInertiaMagnitude * maxInertiaMagnitude)
                    {
                        inertia = inertia.normalized*maxInertiaMagnitude;
                    }
                    else if (inertia.sqrMagnitude < minInertiaMagnitude * minInertiaMagnitude)
                    {
                        inertia = Vector3.zero;
                    }
                }
                onDrag = false;
            }
            else if (inertia.sqrMagnitude > 0)
            {
                var deltaX = inertia.x*dragDirection;
                var deltaY = inertia.y*dragDirection;
                var currentPos = cachedTransform.position.AddX(deltaX).AddZ(deltaY);
                cachedTransform.position = CalculatePositionInBounds(currentPos);
                // With a decrease multiplier of 0.9, inertia of 0.2 becomes 0.18, then 0.162, and
                // so on. It snaps to zero once its length falls below about 0.032, whose square is
                // 0.001.
                inertia *= inertiaDecreaseMultiplier;
                if (inertia.sqrMagnitude < .001f)
                {
                    inertia = Vector3.zero;
                }
                if (OnMove != null)
                    OnMove(cachedTransform.position);
            }
            // Stick panning runs even on frames where the mouse also moved the camera. Scaling by
            // deltaTime makes a fully deflected stick move 5 units per second.
            if (CanMoveCamera && !isLocked && !inZoom && !IsCurrentTeamInputControllerNull())
            {
                float movementHorizontal = match.currentTeam.teamController.inputController.GetAxis(InputController.AxisName.RHorizontal) * controllerMoveSpeed * Time.deltaTime;
                // The vertical axis is negated before being applied to z.
                float movementVertical = -match.currentTeam.teamController.inputController.GetAxis(InputController.AxisName.RVertical) * controllerMoveSpeed * Time.deltaTime;

                if (movementHorizontal != 0.0f || movementVertical != 0.0f)
                {
                    var currentPos = cachedTransform.position.AddX(movementHorizontal).AddZ(movementVertical);
                    cachedTransform.position = CalculatePositionInBounds(currentPos);

                    if (OnMove != null)
                        OnMove(cachedTransform.position);
                }
            }
        }
    }

    /// <summary>
    /// Out-of-range indices are clamped to 0..2. The request is dropped while a projection blend is
    /// still running or if the index is unchanged.
    /// </summary>
    public void SetCameraRotationIndex(int index)
    {
        int cameraRotationIndex = Mathf.Clamp(index, 0, cameraConfigurationArray.Length - 1);
        if (!cameraProjectionChange.inLerp && currentCameraConfigurationIndex != cameraRotationIndex)
        {
            currentCameraConfigurationIndex = cameraRotationIndex;
            cameraProjectionChange.Lerp(cameraConfigurationArray[currentCameraConfigurationIndex]);
        }
    }

    /// <summary>
    /// Stepping past either end clamps back to the same index and does nothing.
    /// </summary>
    public void ChangeCameraRotationIndex(int direction)
    {
        SetCameraRotationIndex(currentCameraConfigurationIndex + direction);
    }

    /// <summary>
    /// Toggling is refused during a projection blend.
    /// </summary>
    public void ToggleInZoom()
    {
        if (!cameraProjectionChange.inLerp)
        {
            SetInZoom(!inZoom);
        }
    }

    public void SetInZoom(bool inZoom)
    {
        if (this.inZoom != inZoom)
        {
            this.inZoom = inZoom;
            if (inZoom)
            {
                // Zooming in forces the move even though inZoom is already true, and skips the pan
                // bounds. Zooming out does the same but clamps the regular position to the bounds.
                MoveToPosition(board.zoomCameraPosition.position, TweenFunction.EasyInOut, true, false);
            }
            else
            {
                MoveToPosition(board.regularCameraPosition.position, TweenFunction.EasyInOut, true, true);
            }
            DispatchZoomChangedAction();
        }
    }

    /// <summary>
    /// Interpolates between the regular and zoom anchors. A value of 0 gives the regular position,
    /// 1 gives the zoom position and 0.5 gives the midpoint. Any positive value counts as zoomed.
    /// The tween is linear at speed 5 and ignores the bounds.
    /// </summary>
    public void SetGradualZoom(float zoomValue)
    {
        inZoom = zoomValue > 0;
        Vector3 cameraPositionRatio = (board.zoomCameraPosition.position - board.regularCameraPosition.position);
        Vector3 cameraPosition = board.regularCameraPosition.position +  cameraPositionRatio * zoomValue;
        MoveToPosition(cameraPosition, TweenFunction.Linear, true, false, 5.0f);
        DispatchZoomChangedAction();
    }

    /// <summary>
    /// Entering zoom always switches to preset 1, the 0° perspective view.
    /// </summary>
    private void DispatchZoomChangedAction()
    {
        if (inZoom)
        {
            SetCameraRotationIndex(1);
        }
        if (OnChangeZoom != null)
            OnChangeZoom(inZoom);

    }

    private bool IsCurrentTeamInputControllerNull()
    {
      return match == null || match.currentTeam == null || match.currentTeam.teamController == null || match.currentTeam.teamController.inputController == null;
    }

    /// <summary>
    /// Sets the pan bounds from the game mode and subscribes to player selection. It starts on
    /// preset 1 and lerps to it immediately. The projection changer and animators are looked up on
    /// this object or its children.
    /// </summary>
    public void Init(Match match, Board board)
    {
        this.board = board;
        this.match = match;
        dragPlane = new Plane(Vector3.up, Vector3.zero);

        maxPosX = ((match.matchConfig.gameMode != GameMode.SevenASide)) ? sizex_11 : sizex_07;
        maxPosZ = ((match.matchConfig.gameMode != GameMode.SevenASide)) ? sizey_11 : sizey_07;
        minPosX = -maxPosX;
        minPosZ = -maxPosZ;

        cachedCamera = GetComponentInChildren<Camera>();
        gameCursor = GetComponentInChildren<GameCursor>();
        cachedTransform = transform;

        MessageBus.instance.onPlayerSelected += HandleOnPlayerSelected;

        cameraProjectionChange = GetComponent<CameraProjectionChange>();
        cameraProjectionChange.Init(cachedCamera);
        currentCameraConfigurationIndex = 1;
        cameraConfigurationArray = new CameraConfiguration[3];
        // Index 0 and 2 are orthographic views rotated ±45°. Index 1 is the unrotated perspective
        // view.
        cameraConfigurationArray[0] = new CameraConfiguration(45.0f, true);
        cameraConfigurationArray[1] = new CameraConfiguration(0.0f, false);
        cameraConfigurationArray[2] = new CameraConfiguration(-45.0f, true);
        cameraProjectionChange.Lerp(cameraConfigurationArray[currentCameraConfigurationIndex]);

        flashAnimator = GetComponentInChildren<CameraFlashAnimator>();
        waveAnimator = GetComponentInChildren<CameraWaveAnimator>();
    }

    /// <summary>
    /// Follows the selected player only in Auto mode. The move does not force itself while zoomed,
    /// so it is ignored in zoom.
    /// </summary>
    private void HandleOnPlayerSelected(Player player)
    {
        if (IsAuto)
        {
            MoveToIndex(player.index);
        }
    }

    public void MoveToCenter()
    {
        if(!inZoom)
            MoveToPosition(Vector3.zero, TweenFunction.EasyInOut, true, true);
    }

    /// <summary>
    /// These overloads default to an ease-in-out tween and keep the board bounds applied.
    /// </summary>
    public void MoveToIndex(SquareIndex index)
    {
        MoveToIndex(index, TweenFunction.EasyInOut, false);
    }

    public void MoveToIndex(SquareIndex index, bool forceMoveInZoom)
    {
        MoveToIndex(index, TweenFunction.EasyInOut, forceMoveInZoom);
    }

    public void MoveToIndex(SquareIndex index, TweenFunction tweenFunction, bool forceMoveInZoom)
    {
        Vector3 worldPosition = board.IndexToWorld(index);

        MoveToPosition(worldPosition, tweenFunction, forceMoveInZoom, true);
    }

    /// <summary>
    /// Starts from the current transform position, not from a running tween's target. The tween
    /// speed is moveSpeed times the multiplier.
    /// </summary>
    public void MoveDelta(Vector3 deltaPosition, float speedMultiplier)
    {
        MoveToPosition(cachedTransform.position + deltaPosition, TweenFunction.EasyInOut, false, true, moveSpeed * speedMultiplier);
    }

    private void MoveToPosition(Vector3 targetPosition)
    {
        MoveToPosition(targetPosition, TweenFunction.EasyInOut, false, true);
    }

    private void MoveToPosition(Vector3 targetPosition, TweenFunction tweenFunction, bool forceMoveInZoom, bool useBounds)
    {
        MoveToPosition(targetPosition, tweenFunction, forceMoveInZoom, useBounds, moveSpeed);
    }

    /// <summary>
    /// Refused when the board disallows camera movement, or while zoomed unless forced. OnMove
    /// fires with the starting position, and the tween then drives later positions from Update.
    /// </summary>
    private void MoveToPosition(Vector3 targetPosition, TweenFunction tweenFunction, bool forceMoveInZoom, bool useBounds, float speed)
    {
        if (!CanMoveCamera)
            return;
        
        if (inZoom && !forceMoveInZoom)
            return;

        inMove = true;
        Vector3 correctedTargetPosition = useBounds ? CalculatePositionInBounds(targetPosition) : targetPosition;

        if (OnMove != null)
            OnMove(cachedTransform.position);

        moveTween = new Vector3Tween(cachedTransform.position, correctedTargetPosition, speed, tweenFunction);
    }

    private void HandleOnCursorDown(Vector3 mousePosition)
    {
        if (!CanMoveCamera)
            return;

        onDrag = false;
        prevMousePosition = mousePosition;
    }

    /// <summary>
    /// The first held frame only starts the drag and cancels any running tween without moving.
    /// Panning begins on the next frame.
    /// </summary>
    private void HandleOnCursorDrag(Vector3 mousePosition)
    {
        if (!CanMoveCamera || isLocked || inZoom)
            return;

        if (!onDrag)
        {
            inMove = false;
            onDrag = true;
            return;
        }

        // Both screen points are projected onto the y=0 plane, so the pan matches world distance
        // on the board regardless of zoom or tilt.
        Vector3 prevWorldPos = GetScreenToBoardPosition(prevMousePosition);
        Vector3 curWorldPos = GetScreenToBoardPosition(mousePosition);
        Vector2 dragCoords = curWorldPos.XZ() - prevWorldPos.XZ();
        float deltaX = dragCoords.x * dragDirection;
        float deltaY = dragCoords.y * dragDirection;

        Vector3 currentPos = cachedTransform.position.AddX(deltaX).AddZ(deltaY);
        cachedTransform.position = CalculatePositionInBounds(currentPos);
        prevMousePosition = mousePosition;

        if (OnMove != null)
            OnMove(cachedTransform.position);
    }

    /// <summary>
    /// Returns Vector3.zero when the ray misses the ground plane, for example when it is parallel
    /// to the plane or points away from it.
    /// </summary>
    public Vector3 GetScreenToBoardPosition(Vector3 screenPosition)
    {
        Vector3 worldPosition = Vector3.zero;
        float enter;
        Ray ray = cachedCamera.ScreenPointToRay(screenPosition);
        if (dragPlane.Raycast(ray, out enter))
        {
            worldPosition = ray.GetPoint(enter);
        }
        return worldPosition;
    }

    /// <summary>
    /// A lock blocks dragging and stick panning only. Tweens and coasting inertia still move the
    /// camera.
    /// </summary>
    public void SetLocked(bool isLocked)
    {
        this.isLocked = isLocked;
    }
    
    /// <summary>
    /// Only x and z are clamped. Height is left untouched.
    /// </summary>
    private Vector3 CalculatePositionInBounds(Vector3 position)
    {
        float clampedX = Mathf.Clamp(position.x, minPosX, maxPosX);
        float clampedZ = Mathf.Clamp(position.z, minPosZ, maxPosZ);
        return position.SetX(clampedX).SetZ(clampedZ);
    }

    public void PlayFlashAnimation()
    {
        flashAnimator.Play();
    }

    public void PlayWaveAnimation()
    {
        waveAnimator.Play();
    }

    /// <summary>
    /// This is false until Init supplies a board, which disables every movement path.
    /// </summary>
    private bool CanMoveCamera
    {
        get
        {
            if (board == null)
            {
                return false;
            }
            else
            {
                return board.boardConfig.CanMoveCamera;
            }
        }
    }
}

/// <summary>
/// Holds a yaw in degrees and a projection flag. The camera holds three of these as presets and
/// hands one to CameraProjectionChange.Lerp.
/// </summary>
public class CameraConfiguration
{
    public float rotationY;
    public bool isOrthographic;

    public CameraConfiguration(float rotationY, bool isOrthographic)
    {
        this.rotationY = rotationY;
        this.isOrthographic = isOrthographic;
    }
}
