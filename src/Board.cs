/*
 * Holds the grid state of a football-style board and answers the spatial questions the match code
 * asks of it. Init must run first: it builds boardData, one BoardSquareData per cell with a
 * spawned square object, and creates the tile dictionaries, the cursor list and the hit-post
 * random pools that later calls rely on. Other code places players and marks ball, barrier and
 * spikes on boardData, then asks for index lists for moves, passes, shots, tackles and dribbles;
 * these are built from a few shared primitives (radius, adjacency, line and curve tracing) plus
 * bounds and invalid-index checks. Highlighting has two layers: instantiateSquare lays down active
 * tiles, and each Update...TileList call destroys the previous cursor icons, re-enables every
 * active tile and hides the ones it covers with fresh icons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using Norvatec.Custom;
using Norvatec.Util;
using Math = Norvatec.Custom.Math;


public class Board : MonoBehaviour {    
    #region CONSTANTS
    /// <summary>
    /// Side length of one square in world units; IndexToWorld multiplies indexes by it and
    /// WorldToIndex divides offsets by it.
    /// </summary>
    public const float SquareSize = 1.0f;
    #endregion

    #region EXPOSED FIELDS
    /// <summary>
    /// Source of the board square prefab and of every highlight and cursor icon prefab spawned
    /// here.
    /// </summary>
    public BoardDatabase boardDatabase;
    /// <summary>
    /// Spawned by AddBarrierToSquare; the prefab needs a BarrierTile component because the
    /// GetComponent result is used directly.
    /// </summary>
    public GameObject barrierTilePrefab;
    /// <summary>
    /// Spawned by AddSpikesToSquare; the prefab needs a SpikesTile component for the same reason.
    /// </summary>
    public GameObject spikesTilePrefab;
    #endregion

    #region HIDDEN FIELDS

    /// <summary>
    /// Jagged grid indexed [x][y], sizex columns of sizey cells, filled by Init. Many accessors
    /// index it without a bounds check, so callers must pass on-board indexes except where a method
    /// tests bounds itself.
    /// </summary>
    public BoardSquareData[][] boardData;

    /// <summary>
    /// Transient cursor icons. Every Update...TileList method and Clear destroy and empty it before
    /// drawing again, so icons live only until the next redraw.
    /// </summary>
    private List<GameObject> cursorSquareList;

    private Transform cachedTransform;

    /// <summary>
    /// Board position captured in Init; square (0,0) sits here and all index/world conversions keep
    /// measuring from this Init-time value.
    /// </summary>
    private Vector3 originPosition;

    /// <summary>
    /// Squares highlighted by instantiateSquare in insertion order; exposed through ActiveIndexList
    /// and cleared together with activeTileDictionary.
    /// </summary>
    private List<SquareIndex> activeIndexList;


    /// <summary>
    /// Active tile objects keyed "x_y". Keys are unique, so each square can be highlighted once
    /// until ClearActiveIndexList; the update methods show and hide tiles through these keys.
    /// </summary>
    private Dictionary<string, GameObject> activeTileDictionary;

    /// <summary>
    /// Placed barriers keyed "x_y"; each tile remembers its owning side so RemoveBarrierTiles can
    /// remove one side's barriers.
    /// </summary>
    private Dictionary<string, BarrierTile> barrierTileDictionary;

    /// <summary>
    /// Placed spikes keyed "x_y"; AddSpikesToSquare adds only when the cell's Info is not already
    /// Spikes.
    /// </summary>
    private Dictionary<string, SpikesTile> spikesTileDictionary;


    #endregion


    #region PUBLIC CUSTOM FUNCTIONS
    /// <summary>
    /// Thirds of the board length as seen by one team, from its own end (low x for the left team)
    /// to the far end; produced by RetrieveBoardZone.
    /// </summary>
    public enum Zone {
		Defence, Center, Attack
	}


	/// <summary>
	/// Set by Init; used for mouse raycasts and for viewport checks in IsIndexOnScreenEdge.
	/// </summary>
	public GameCamera gameCamera { get; private set; }


	/// <summary>
	/// Set by Init; supplies the board size and the invalid, goal, post, save, corner and
	/// penalty-area data the queries rely on.
	/// </summary>
	public BoardConfig boardConfig { get; private set; }

    #region Init
    /// <summary>
    /// Must run before any other method, since the grid, dictionaries, lists and random pools are
    /// all created here. Squares are placed at local (x, 0, y), so board x follows world X and
    /// board y follows world Z, as in IndexToWorld.
    /// </summary>
    public void Init(GameCamera gameCamera, BoardConfig boardConfig) {
        this.gameCamera = gameCamera;
        this.boardConfig = boardConfig;

		boardData = new BoardSquareData[boardConfig.sizex][];

        cachedTransform = transform;
        originPosition = cachedTransform.position;

		for(int x = 0; x < boardConfig.sizex; x++) {
			boardData[x] = new BoardSquareData[boardConfig.sizey];

			for(int y = 0; y < boardConfig.sizey; y++) {
				// Each square carries a BoardSquare component stamped with its index, which lets
				// doRaycast turn a collider hit straight into a grid index.
				Transform boardSquare = Instantiate(boardDatabase.boardSquarePrefab).transform;
				boardSquare.parent = transform;
				boardSquare.localPosition = new Vector3(x, 0f, y);

				BoardSquareData boardSquareData = new BoardSquareData();
				boardSquareData.index = new SquareIndex(x, y);
				// Cells start Empty with no player, the same state clearBoardData restores.
				boardSquareData.info = BoardSquareData.Info.Empty;
				boardSquareData.boardSquare = boardSquare;

				boardSquare.GetComponent<BoardSquare>().index = boardSquareData.index;

				boardData[x][y] = boardSquareData;
			}
		}

        // Created only here, so calling highlight, barrier or spikes methods before Init fails on
        // a null collection.
        activeTileDictionary = new Dictionary<string, GameObject>();
        barrierTileDictionary = new Dictionary<string, BarrierTile>();
        spikesTileDictionary = new Dictionary<string, SpikesTile>();

        activeIndexList = new List<SquareIndex>();

        cursorSquareList = new List<GameObject>();

        // Two independent pools, one drawn for user shots and one for AI shots, consumed by
        // HasBallHitPost.
        userHitPostRandomPool = new RandomPool(GameConfig.UserBallHitPostProbability);
        aiHitPostRandomPool = new RandomPool(GameConfig.AIBallHitPostProbability);
    }

    /// <summary>
    /// Resets occupant and Info on every cell but keeps indexes and square objects; spawned barrier
    /// and spikes tiles and their dictionary entries stay untouched.
    /// </summary>
    public void clearBoardData() {
		for(int x = 0; x < boardConfig.sizex; x++) {
            for(int y = 0; y < boardConfig.sizey; y++) {
                boardData[x][y].clearData();
            }
        }
    }

    #endregion  

    ////////////////////////////////////////////////////////////////

    #region ACTIONS

    // remove player from cell if it is on this cell and if there is a player
    public void removePlayerFromSquare(Player player) {
        // The bounds test runs first so an off-board player.index never reaches boardData; the
        // identity check matters when another player has already been written to that cell, as
        // happens inside SwapIndex.
        if (IsOnBounds(player.index)) {
            if (boardData[player.index.x][player.index.y].player == player) {
                boardData[player.index.x][player.index.y].player = null;
            }
        }
    }

    /// <summary>
    /// Order matters: removePlayerFromSquare reads player.index, so it has to run before SetIndex
    /// replaces it. The target cell is written without a bounds check, and any player already there
    /// is simply overwritten.
    /// </summary>
    public void SetPlayerOnIndex(SquareIndex index, Player player) {
        removePlayerFromSquare(player);

        boardData[index.x][index.y].player = player;
        player.SetIndex(index);
    }


    /// <summary>
    /// player1's index is saved because the first call moves player1 onto player2's square and
    /// changes player1.index. In the second call removePlayerFromSquare(player2) finds player1 on
    /// that cell and leaves it, then player2 is written to player1's old cell, which the first call
    /// had cleared, so both cells end up holding the swapped players.
    /// </summary>
    public void SwapIndex(Player player1, Player player2) {
        SquareIndex player1Index = player1.index;

        SetPlayerOnIndex(player2.index, player1);
        SetPlayerOnIndex(player1Index, player2);
    }


    /// <summary>
    /// Both indexes are captured before either MoveToIndex runs, since the first move may change
    /// player1.index; boardData is not written here.
    /// </summary>
    public void SwapAndMoveToIndex(Player player1, Player player2) {
        SquareIndex player1Index = player1.index;
        SquareIndex player2Index = player2.index;

        player1.MoveToIndex(player2Index);
        player2.MoveToIndex(player1Index);
    }


    /// <summary>
    /// The ball shares the single Info field with barrier and spikes, so setting it replaces those
    /// marks and removing it writes Empty whatever the square held; none of these three helpers
    /// check bounds.
    /// </summary>
    public bool isBallOnSquare(SquareIndex index) {
        return boardData[index.x][index.y].info == BoardSquareData.Info.Ball;
    }


    public void setBallOnSquare(SquareIndex index) {
        boardData[index.x][index.y].info = BoardSquareData.Info.Ball;
    }


    public void removeBallFromSquare(SquareIndex index) {
        boardData[index.x][index.y].info = BoardSquareData.Info.Empty;
    }

    ////////////////////////////////////////////////////////////////

    public bool HasSquareBarrier(SquareIndex index) {
        // The bounds terms come first so the && short-circuits before an off-board index reaches
        // boardData; HasSquareSpikes follows the same pattern.
        return index.x >= 0 && index.x < boardConfig.sizex && index.y >= 0 && index.y < boardConfig.sizey
            && boardData[index.x][index.y].info == BoardSquareData.Info.Barrier;
    }

    public bool HasSquareSpikes(SquareIndex index) {
        return index.x >= 0 && index.x < boardConfig.sizex && index.y >= 0 && index.y < boardConfig.sizey
            && boardData[index.x][index.y].info == BoardSquareData.Info.Spikes;
    }

    /// <summary>
    /// Off-board indexes yield null instead of throwing, which lets callers probe neighbours and
    /// path squares without their own bounds checks.
    /// </summary>
    public Player RetrievePlayerOnSquare(SquareIndex index) {
        if (index.x >= 0 && index.x < boardConfig.sizex && index.y >= 0 && index.y < boardConfig.sizey) {
            return boardData[index.x][index.y].player;
        }

        return null;
    }

    /// <summary>
    /// Checks the up-to-four orthogonal neighbours that are on the board and not in the invalid
    /// list, keeping players of the given team.
    /// </summary>
    public List<Player> RetrieveAdjacentPlayerList(SquareIndex index, Team team) {
        List<Player> adjacentPlayerList = new List<Player>();

        List<SquareIndex> adjacentIndexList = RetrieveAdjacentIndexList(index, 1, false, false);
        foreach(SquareIndex adjacentIndex in adjacentIndexList) {
            Player adjacentPlayer = RetrievePlayerOnSquare(adjacentIndex);
            if (adjacentPlayer != null && adjacentPlayer.team == team) {
                adjacentPlayerList.Add(adjacentPlayer);
            }
        }

        return adjacentPlayerList;
    }


    #endregion

    ////////////////////////////////////////////////////////////////

    #region TILE ACTION FUNCTIONS
    #region Tile lists
    public void ShowActiveTileRadius(SquareIndex index, int radius, bool squareWithPlayerIn, bool checkThereIsPath, bool useCenter) {
        // The center never appears in the radius list, so useCenter is the only way to highlight
        // it; highlighting a square twice makes instantiateSquare throw on the duplicate key.
        List<SquareIndex> indexList = RetrieveIndexListInRadius(index, radius, squareWithPlayerIn, checkThereIsPath);
        for (int i = 0; i < indexList.Count; i++) {
            instantiateSquare(indexList[i].x, indexList[i].y);
        }

        if(useCenter)
            instantiateSquare(index.x, index.y);
    }

    /// <summary>
    /// sizex and sizey are half-extents around index, as in RetrieveIndexListInRectangle.
    /// </summary>
    public void ShowActiveRectangle(SquareIndex index, int sizex, int sizey) {
        List<SquareIndex> indexList = RetrieveIndexListInRectangle(index, sizex, sizey);
        for (int i = 0; i < indexList.Count; i++) {
            instantiateSquare(indexList[i].x, indexList[i].y);
        }
    }


    /// <summary>
    /// Highlights a ring: on-board squares whose Manhattan distance d from index satisfies
    /// minRadius &lt; d &lt;= maxRadius. Example: minRadius 1 and maxRadius 3 keep d = 2 and d = 3,
    /// at most 8 + 12 = 20 squares. No validity, player or barrier filter applies.
    /// </summary>
    public void showMinMaxRadius(SquareIndex index, int minRadius, int maxRadius) {
        for (int x = index.x - maxRadius; x < index.x + maxRadius + 1; ++x) {
            for (int y = index.y - maxRadius; y < index.y + maxRadius + 1; ++y) {
                if (Mathf.Abs(index.x - x) + Mathf.Abs(index.y - y) <= maxRadius && Mathf.Abs(index.x - x) + Mathf.Abs(index.y - y) > minRadius 
                    && x >= 0 && x < boardConfig.sizex && y >= 0 && y < boardConfig.sizey) {
                    instantiateSquare(x, y);
                }
            }
        }
    }


    public void ShowShootActiveTileList(bool isTeamOnLeft) {
        List<SquareIndex> indexList = RetrieveShootActiveIndexList(isTeamOnLeft);
        foreach(SquareIndex index in indexList) {
            instantiateSquare(index.x, index.y);
        }
    }

    /// <summary>
    /// The goal square and its neighbours at y - 1 and y + 1 in the same column, returned without
    /// bounds or validity checks.
    /// </summary>
    public List<SquareIndex> RetrieveShootActiveIndexList(bool isTeamOnLeft) {
        SquareIndex goalSquareIndex = RetrieveGoalSquareIndex(isTeamOnLeft);

        List<SquareIndex> indexList = new List<SquareIndex>();
        indexList.Add(new SquareIndex(goalSquareIndex.x, goalSquareIndex.y - 1));
        indexList.Add(goalSquareIndex);
        indexList.Add(new SquareIndex(goalSquareIndex.x, goalSquareIndex.y + 1));
        
        return indexList;
    }

    public void InitTackleOrDribbleTileList(SquareIndex index, AbilityData abilityData) {
        List<SquareIndex> indexList = RetrieveTackleOrDribbleIndexList(index, abilityData);

        foreach(SquareIndex tackleIndex in indexList) {
            instantiateSquare(tackleIndex.x, tackleIndex.y);
        }
    }

    /// <summary>
    /// Rejects the player's own square, off-board squares and squares in the invalid list;
    /// occupancy and barriers are left to callers such as CanTackleOrDribbleToIndex. IsOnBounds and
    /// IsValidIndex do not read boardData, so computing all three up front is harmless for
    /// off-board indexes.
    /// </summary>
    private bool IsIndexValidForTackleOrDribble(SquareIndex playerIndex, SquareIndex index) {
        bool isPlayerIndex = playerIndex.Equals(index);
        bool isOnBounds = IsOnBounds(index);
        bool isValidIndex = IsValidIndex(index);

        if (isPlayerIndex)
            return false;

        if (!isOnBounds)
            return false;

        if (!isValidIndex)
            return false;

        return true;
    }

    #endregion
    #region Tile lists clear
    /// <summary>
    /// Destroys the active tiles, clears both records of them, then calls Clear to drop the cursor
    /// icons, leaving both highlight layers empty.
    /// </summary>
    public void ClearActiveIndexList() {
		foreach(var tileKeyValue in activeTileDictionary) {
			Destroy(tileKeyValue.Value);
		}
        activeTileDictionary.Clear();
        activeIndexList.Clear();

        Clear();
    }
	#endregion

	/// <summary>
	/// Spawns a move tile and records it in activeTileDictionary and activeIndexList;
	/// Dictionary.Add throws if the "x_y" key is already present. Assigning parent after position
	/// keeps the world position, since Transform.parent preserves world placement.
	/// </summary>
	private void instantiateSquare(int x, int y) {
        string key = x + "_" + y;

        GameObject squarePrefab = Instantiate(boardDatabase.squareMovePrefab);
        squarePrefab.transform.position = IndexToWorld(new SquareIndex(x, y));
        squarePrefab.transform.parent = cachedTransform;

		activeTileDictionary.Add(key, squarePrefab);        

        activeIndexList.Add(new SquareIndex(x, y));
    }
    #endregion

    ////////////////////////////////////////////////////////////////
    // CACHED VARIABLES OR FUNCTIONS

    #region INDEX HELPER FUNCTIONS

    public bool IsIndexOnLeftSide(SquareIndex index) {
        // Integer division puts the middle column on the right: sizex 11 gives half 5, so x 0..4
        // are left and x 5..10 right; sizex 10 gives x 0..4 left and 5..9 right.
        return index.x < boardConfig.sizex / 2;
    }

    public SquareIndex InverseIndex(SquareIndex index) {
        return boardConfig.RetrieveInverseIndex(index);
    }


    /// <summary>
    /// World Y is always 0, whatever originPosition.y is. Example: origin (10, 2, -3) and index (4,
    /// 1) give (14, 0, -2).
    /// </summary>
    public Vector3 IndexToWorld(SquareIndex index) {
        float px = originPosition.x + index.x * SquareSize;
        float pz = originPosition.z + index.y * SquareSize;
        return new Vector3(px, 0f, pz);
    }
    /// <summary>
    /// Rounds to the nearest square: adding half a square before FloorToInt makes each square cover
    /// offsets from -0.5 up to but excluding +0.5 around its center. Example: offset 2.4 gives
    /// floor(2.9) = 2, offset 2.6 gives floor(3.1) = 3, offset -0.6 gives -1. The result is not
    /// clamped to the board.
    /// </summary>
    public SquareIndex WorldToIndex(Vector3 worldPosition) {
        float x = worldPosition.x - originPosition.x;
        float y = worldPosition.z - originPosition.z;

        int i = Mathf.FloorToInt((x + 0.5f) / SquareSize);
        int j = Mathf.FloorToInt((y + 0.5f) / SquareSize);

        return new SquareIndex(i, j);
    }
    #endregion

    #region INDEXLIST RETRIEVE
    public List<SquareIndex> RetrieveIndexListInRadius(SquareIndex index, int radius, bool squareWithPlayerIn, bool checkThereIsPath) {
        List<SquareIndex> indexList = new List<SquareIndex>();
        // Starts from the raw Manhattan diamond, center included, and filters it below.
        List<SquareIndex> circleIndexList = RetrieveIndexListInRadius(index, radius, true);

        for(int i = 0; i < circleIndexList.Count; i++) {
            SquareIndex circleIndex = circleIndexList[i];

            bool isCenter = index.Equals(circleIndex);
            bool isOnBounds = IsOnBounds(circleIndex);
            bool isValidIndex = IsValidIndex(circleIndex);
            bool playerOnSquare = IsPlayerOnSquare(circleIndex);
            bool hasSquareBarrier = HasSquareBarrier(circleIndex);

            bool canPlayerMoveToIndex = true;
            if (squareWithPlayerIn) {
                if (playerOnSquare) {
                    Player player = RetrievePlayerOnSquare(circleIndex);
                    canPlayerMoveToIndex = player.CanReceivePass;
                }
            }

            // Keeps a square when it is not the center, is on the board, valid and barrier-free,
            // and is either empty or, with squareWithPlayerIn, holds a player whose CanReceivePass
            // is true. Example: squareWithPlayerIn false drops every occupied square; true keeps
            // occupied squares only for players able to receive.
            if (!isCenter && isOnBounds && isValidIndex && (!playerOnSquare || squareWithPlayerIn) && !hasSquareBarrier && canPlayerMoveToIndex) {
                indexList.Add(circleIndex);
            }
        }

        if (checkThereIsPath) {
            // Each surviving square is kept only when PathFinder returns a non-empty path from
            // index to it, given this board and the filtered list.
            indexList.RemoveAll(i => PathFinder.FindPath(index, i, this, indexList).Count == 0);
        }

        return indexList;
    }

    /// <summary>
    /// sizex and sizey are half-extents, and the center is included. Example: index (0,0), sizex 1,
    /// sizey 2 scans x -1..1 and y -2..2, 15 squares, of which the 6 with x 0..1 and y 0..2 survive
    /// bounds clipping. No validity or occupancy filter.
    /// </summary>
    public List<SquareIndex> RetrieveIndexListInRectangle(SquareIndex index, int sizex, int sizey) {
        List<SquareIndex> indexList = new List<SquareIndex>();

        for (int x = index.x - sizex; x < index.x + sizex + 1; ++x) {
            for (int y = index.y - sizey; y < index.y + sizey + 1; ++y) {
                SquareIndex circleIndex = new SquareIndex(x, y);
                bool isOnBounds = IsOnBounds(circleIndex);
                if (isOnBounds) {
                    indexList.Add(circleIndex);
                }
            }
        }
        return indexList;
    }


    /// <summary>
    /// Same filters as movement except occupied squares are always excluded and no path is
    /// required, so squares behind blockers count.
    /// </summary>
    public List<SquareIndex> RetrieveTeleportToSquareList(SquareIndex index, int radius) {
        return RetrieveIndexListInRadius(index, radius, false, false);
    } 

    /// <summary>
    /// Raw diamond: every on-board square within Manhattan distance radius, with the center only
    /// when includeCenterIndex is set, and no validity, occupant or barrier filter. Radius 2 on an
    /// open board gives 13 squares with the center and 12 without.
    /// </summary>
    public List<SquareIndex> RetrieveIndexListInRadius(SquareIndex index, int radius, bool includeCenterIndex) {
        List<SquareIndex> indexList = new List<SquareIndex>();

        for (int x = index.x - radius; x < index.x + radius + 1; ++x) {
            for (int y = index.y - radius; y < index.y + radius + 1; ++y) {
                if (Mathf.Abs(index.x - x) <= radius && Mathf.Abs(index.y - y) <= radius) {
                    //manhattan distance 
                    if (Mathf.Abs(index.x - x) + Mathf.Abs(index.y - y) <= radius) {
                        
                        SquareIndex circleIndex = new SquareIndex(x, y);
                        if (circleIndex != index || includeCenterIndex) {
                            bool isOnBounds = IsOnBounds(circleIndex);

                            if (isOnBounds) {
                                indexList.Add(circleIndex);
                            }
                        }

                    }
                }
            }
        }

        return indexList;
    }


    /// <summary>
    /// True for an on-board, valid square unless it holds a player whose CanReceivePass is true;
    /// empty squares and squares with players unable to receive both count as valid.
    /// </summary>
    public bool IsPassToIndexValid(SquareIndex index) {
        bool isOnBounds = IsOnBounds(index);
        bool isValidIndex = IsValidIndex(index);
        bool isPlayerOnSquare = false;

        Player receiver = RetrievePlayerOnSquare(index);
        if(receiver != null) {
            isPlayerOnSquare = receiver.CanReceivePass;
        }

        return isOnBounds && isValidIndex != false && isPlayerOnSquare == false;
    }


    /// <summary>
    /// For each path square, looks at opponents orthogonally next to it and adds the first one that
    /// is not a goalkeeper, can tackle and is not yet listed; the break allows one new tackler per
    /// square. If the dribbler cannot be tackled, nobody qualifies and the list stays empty.
    /// </summary>
    public List<Player> RetrieveOpponentListOnMove(List<SquareIndex> indexList, Player dribbler) {
        List<Player> playerList = new List<Player>();
        for (int i = 0; i < indexList.Count; i++) {
            List<Player> adjacentPlayerList = RetrieveAdjacentPlayerList(indexList[i], dribbler.team.opponentTeam);
            for (int j = 0; j < adjacentPlayerList.Count; j++) {
                Player adjacentPlayer = adjacentPlayerList[j];
                if (adjacentPlayer != null && !adjacentPlayer.IsGK && adjacentPlayer.CanTackle && dribbler.CanBeTackled && !playerList.Contains(adjacentPlayer)) {
                    playerList.Add(adjacentPlayer);
                    break;
                }
            }
        }
        return playerList;
    }

    /// <summary>
    /// Steps along whichever axis changes more so each step yields one square and the line has no
    /// gaps; ties go to the X axis. The start square is excluded and the end included. Example:
    /// (2,3) to (6,5) has dx 4 &gt;= dy 2, so columns 3, 4, 5 and 6 each give one square.
    /// </summary>
    public List<SquareIndex> RetrieveSquareListInLine(SquareIndex startIndex, SquareIndex endIndex) {
        int dirx = Mathf.Abs(endIndex.x - startIndex.x);
        int diry = Mathf.Abs(endIndex.y - startIndex.y);
        if (dirx >= diry) {
            return indexListX(startIndex, endIndex);
        } else {
            return indexListY(startIndex, endIndex);
        }
    }

    public List<SquareIndex> RetrieveIndexListInShot(SquareIndex startIndex, SquareIndex endIndex) {
        // The "shoot" ability definition decides whether the default shot is curved or straight.
        AbilityData abilityData = AbilityDatabase.RetrieveAbilityData("shoot");
        return RetrieveIndexListInShot(abilityData, startIndex, endIndex);
    }

    public List<SquareIndex> RetrieveIndexListInShot(AbilityData abilityData, SquareIndex startIndex, SquareIndex endIndex) {
        if (abilityData.IsCurved) {
            return RetrieveIndexListInCurvedShot(startIndex, endIndex);
        } else {
            return RetrieveSquareListInLine(startIndex, endIndex);
        }
    }

    /// <summary>
    /// Builds sample points on an arc for a curved shot. leftSide picks the side of the straight
    /// line the arc bends to: the sign of the x travel, flipped when the start lies at or above the
    /// middle row (y &gt;= sizey / 2); Mathf.Sign(0) gives 1.
    /// </summary>
    public List<Vector2> RetrievePointListInCurvedShot(SquareIndex startIndex, SquareIndex endIndex) {
        float leftSide = 1f;
        if (startIndex.y < boardConfig.sizey / 2) {
            leftSide = Mathf.Sign(endIndex.x - startIndex.x);
        } else {
            leftSide = -Mathf.Sign(endIndex.x - startIndex.x);
        }

        Vector3 startPosition = IndexToWorld(startIndex);
        Vector3 endPosition = IndexToWorld(endIndex);

        Vector3 shotDirection = endPosition - startPosition;
        Vector3 shotCenter = startPosition + shotDirection * 0.5f;

        // The arc radius is half the shot length, its center sits off the midpoint along the
        // perpendicular by 0.35 of that radius, and two points are requested per column crossed.
        // Example: (2,1) to (8,1) gives length 6, radius 3, center offset 1.05 and 12 points; a
        // shot with no x travel requests zero points.
        float shotDistance = shotDirection.magnitude * 0.5f * SquareSize;
        int pointNum = Mathf.Abs(endIndex.x - startIndex.x) * 2;

        // centerDirection is the horizontal perpendicular to the shot (up × direction) scaled by
        // leftSide; crossing up with it again gives shotCircleCenterDirection, which lies along
        // the shot line.
        Vector3 centerDirection = Vector3.Cross(Vector3.up, shotDirection).normalized * leftSide;
        Vector3 shotCircleCenterDirection = Vector3.Cross(Vector3.up, centerDirection).normalized;
        Vector3 shotCircleCenter = shotCenter + centerDirection * (shotDistance * 0.35f) * SquareSize;


        Vector3 shotCircleCenterToDirection = startPosition - shotCircleCenter;

        // angle1 is the signed angle from world left to shotCircleCenterDirection and angle2 the
        // signed angle from that direction to the vector from the circle center to the start, both
        // in radians; their sum is the start angle and PI - 2 * angle2 the sweep handed to
        // RetrievePointListInCircumference.
        float angle1 = MathUtil.signedAngle(CustomVector.XZ(Vector3.left), CustomVector.XZ(shotCircleCenterDirection)) * Mathf.Deg2Rad;
        float angle2 = MathUtil.signedAngle(CustomVector.XZ(shotCircleCenterDirection), CustomVector.XZ(shotCircleCenterToDirection)) * Mathf.Deg2Rad;

        float totalRadians = Mathf.PI - angle2 * 2;

        return Math.RetrievePointListInCircumference(
            CustomVector.XZ(shotCircleCenter), 
            shotDistance, 
            angle1 + angle2, 
            totalRadians, 
            pointNum);   
	}

    public List<SquareIndex> RetrieveIndexListInCurvedShot(SquareIndex startIndex, SquareIndex endIndex) {
        List<Vector2> pointList = RetrievePointListInCurvedShot(startIndex, endIndex);
        return RetrieveSquareListInCurve(startIndex, pointList);
    }



    /// <summary>
    /// One square per column from start.x + sign to end.x inclusive, each snapped from where the
    /// shot meets that column's line. When start and end share x, Mathf.Sign(0) returns 1 and the
    /// loop does not run, so the result is empty; the while condition chooses its comparison by
    /// direction.
    /// </summary>
    private List<SquareIndex> indexListX(SquareIndex startIndex, SquareIndex endIndex) {
        List<SquareIndex> indexList = new List<SquareIndex>();
        int sign = (int)Mathf.Sign(endIndex.x - startIndex.x);
        int x = startIndex.x + sign;
        while (sign <= 0? x >= endIndex.x : x <= endIndex.x) {
            SquareIndex bottomIndex = new SquareIndex(x, 0);
            SquareIndex topIndex = new SquareIndex(x, boardConfig.sizey);
            SquareIndex index = RetrieveIntersectionIndex(startIndex, endIndex, bottomIndex, topIndex);
            indexList.Add(index);
            x += sign;
        }
        return indexList;
    }

    /// <summary>
    /// Same as indexListX but stepping rows; only reached when dy &gt; dx, so the step sign is
    /// never taken from zero.
    /// </summary>
    private List<SquareIndex> indexListY(SquareIndex startIndex, SquareIndex endIndex) {
        List<SquareIndex> indexList = new List<SquareIndex>();
        int sign = (int)Mathf.Sign(endIndex.y - startIndex.y);
        int y = startIndex.y + sign;
        while (sign <= 0? y >= endIndex.y : y <= endIndex.y) {
            SquareIndex leftIndex = new SquareIndex(0, y);
            SquareIndex rightIndex = new SquareIndex(boardConfig.sizex, y);
            SquareIndex index = RetrieveIntersectionIndex(startIndex, endIndex, leftIndex, rightIndex);
            indexList.Add(index);
            y += sign;
        }
        return indexList;
    }

    /// <summary>
    /// Maps both segments to world XZ, passes them to MathUtil.lineIntersectionPoint and snaps the
    /// returned point to a square with WorldToIndex. The second segment runs at the stepped column
    /// from row 0 to row sizey, or at the stepped row from column 0 to column sizex.
    /// </summary>
    private SquareIndex RetrieveIntersectionIndex(SquareIndex startIndex1, SquareIndex endIndex1, 
                                                SquareIndex bottomIndex2, SquareIndex topIndex2) {
        Vector3 startWorld1 = IndexToWorld(startIndex1);
        Vector3 endWorld1 = IndexToWorld(endIndex1);
        Vector3 bottomWorld2 = IndexToWorld(bottomIndex2);
        Vector3 topWorld2 = IndexToWorld(topIndex2);

        Vector2 intersectionWorldPoint = MathUtil.lineIntersectionPoint(CustomVector.XZ(bottomWorld2), CustomVector.XZ(topWorld2), 
                                                                        CustomVector.XZ(startWorld1), CustomVector.XZ(endWorld1));
        return WorldToIndex(CustomVector.X0Y(intersectionWorldPoint));
    }

    /// <summary>
    /// First pass maps each point to a square, dropping the start square and any square already
    /// listed anywhere in the list.
    /// </summary>
    private List<SquareIndex> RetrieveSquareListInCurve(SquareIndex startIndex, List<Vector2> pointList) {
        List<SquareIndex> indexList = new List<SquareIndex>();
        for (int i = 0; i < pointList.Count; i++) {
            Vector2 point = pointList[i];
            SquareIndex index = WorldToIndex(new Vector3(point.x, 0f, point.y));

            bool isIndexEqualStart = index == startIndex;

            if (!isIndexEqualStart && !indexList.Contains(index)) {
                indexList.Add(index);
            }
        }

        // A middle square is removed when it is orthogonally next to both neighbours and those
        // neighbours differ in both x and y, turning an L-shaped corner into a diagonal step.
        // Example: (3,2), (4,2), (4,3) becomes (3,2), (4,3). Decrementing i rechecks the square
        // that slid into position i.
        for (int i = 1; i < indexList.Count - 1; i++) {
            SquareIndex prevIndex = indexList[i - 1];
            SquareIndex currIndex = indexList[i];
            SquareIndex nextIndex = indexList[i + 1];

            bool isPrevIndexAdjacentTo = IsIndexAdjacent(prevIndex, currIndex, false, true);
            bool isNextIndexAdjacentTo = IsIndexAdjacent(currIndex, nextIndex, false, true);
            bool isDiagonal = prevIndex.x != nextIndex.x && prevIndex.y != nextIndex.y;

            if (isPrevIndexAdjacentTo && isNextIndexAdjacentTo && isDiagonal) {
                indexList.RemoveAt(i);
                --i;
            }
        }

        return indexList;
    }




    /// <summary>
    /// Path blockers come from RetrieveOpponentListOnPassOrShoot. When the target holds a teammate
    /// who can be tackled or battled, or forceTeamReceiver is set, every unlisted opponent
    /// orthogonally next to the target that can air-battle is added with blockToIndex set to the
    /// target. An empty path returns an empty list.
    /// </summary>
    public List<Player> RetrieveOpponentListOnPass(List<SquareIndex> indexList, Player passer, AbilityData abilityData, bool forceTeamReceiver) {
        List<Player> playerList = new List<Player>();

        if (indexList.Count > 0) {
            SquareIndex receiverIndex = CustomList.Last(indexList);

            playerList = RetrieveOpponentListOnPassOrShoot(indexList, abilityData, passer.team.opponentTeam);

            Player possibleReceiver = RetrievePlayerOnSquare(receiverIndex);
            bool isPlayerOnReceiverIndex = possibleReceiver != null && possibleReceiver.team == passer.team;
            bool canPossibleReceiverBeBattled = possibleReceiver != null && possibleReceiver.playerConfig.playerCondition.statusManager.CanBeTackledOrBattled();
            if ((isPlayerOnReceiverIndex && canPossibleReceiverBeBattled) || forceTeamReceiver) {
                List<Player> adjacentPlayerList = RetrieveAdjacentPlayerList(receiverIndex, passer.team.opponentTeam);
                for (int i = 0; i < adjacentPlayerList.Count; i++) {
                    Player adjacentPlayer = adjacentPlayerList[i];
                    if (!playerList.Contains(adjacentPlayer) && adjacentPlayer.CanAirBattle) {
                        adjacentPlayer.blockToIndex = receiverIndex;
                        playerList.Add(adjacentPlayer);
                    }
                }
            }

        }
        return playerList;
    }

    public List<Player> RetrieveOpponentListOnShoot(List<SquareIndex> indexList, AbilityData abilityData, Player shooter) {
        return RetrieveOpponentListOnPassOrShoot(indexList, abilityData, shooter.team.opponentTeam);
    }

    /// <summary>
    /// Walks every square but the last. On an occupied square an opponent that CanBlock is added
    /// with blockToIndex on its own square. On an empty, valid square, and only when the ability
    /// CanBeBlocked, the first unlisted adjacent opponent that CanBlock is assigned to it, so each
    /// empty square draws at most one blocker and each player blocks one square. blockToIndex is
    /// written on the Player objects and read later by UpdatePassOrShootTileList.
    /// </summary>
    private List<Player> RetrieveOpponentListOnPassOrShoot(List<SquareIndex> indexList, AbilityData abilityData, Team opponentTeam) {
        List<Player> playerList = new List<Player>();

        for (int i = 0; i < indexList.Count - 1; i++) {
            SquareIndex index = indexList[i];

            Player possiblePlayer = RetrievePlayerOnSquare(index);
            if (possiblePlayer != null) {
                if (possiblePlayer.team == opponentTeam && !playerList.Contains(possiblePlayer) && possiblePlayer.CanBlock) {
                    possiblePlayer.blockToIndex = index;
                    playerList.Add(possiblePlayer);
                }
            } else {
                if (IsValidIndex(index) && abilityData.CanBeBlocked) {
                    bool isIndexFree = false;
                    List<Player> adjacentPlayerList = RetrieveOpponentListToBlock(index, opponentTeam);
                    for (int j = 0; j < adjacentPlayerList.Count && !isIndexFree; j++) {
                        Player adjacentPlayer = adjacentPlayerList[j];
                        if (!playerList.Contains(adjacentPlayer) && adjacentPlayer.CanBlock) {
                            adjacentPlayer.blockToIndex = index;
                            playerList.Add(adjacentPlayer);
                            isIndexFree = true;
                        }
                    }
                }
            }
        }

        // An opponent standing on the target can enter the list as the adjacent blocker of the
        // square before it; it is taken out so the player on the target is not counted as a
        // blocker.
        SquareIndex receiverIndex = CustomList.Last(indexList);
        Player receiver = RetrievePlayerOnSquare(receiverIndex);
        if (receiver != null && receiver.team == opponentTeam && playerList.Contains(receiver)) {
            playerList.Remove(receiver);
        }

        return playerList;
    }

    /// <summary>
    /// Opponent field players whose orthogonal neighbours include index, kept only while index
    /// itself holds no player.
    /// </summary>
    private List<Player> RetrieveOpponentListToBlock(SquareIndex index, Team opponentTeam) {
        List<Player> playerList = new List<Player>();

        for (int i = 0; i < opponentTeam.FieldPlayerList.Count; i++) {
            Player opponent = opponentTeam.FieldPlayerList[i];
            List<SquareIndex> adjacentIndexList = RetrieveAdjacentIndexList(opponent.index, 1, false, false);
            if (adjacentIndexList.Contains(index) && !IsPlayerOnSquare(index)) {
                playerList.Add(opponent);
            }
        }

        return playerList;
    }

    /// <summary>
    /// Uses RetrieveAdjacentIndexList at radius 1: four orthogonal squares, or eight with
    /// useDiagonal; useInvalid also accepts squares in the invalid list, and off-board squares do
    /// not count.
    /// </summary>
    public bool IsIndexAdjacent(SquareIndex index, SquareIndex adjacentIndex, bool useDiagonal, bool useInvalid) {
        List<SquareIndex> adjacentIndexList = RetrieveAdjacentIndexList(index, 1, useDiagonal, useInvalid);
        return adjacentIndexList.Contains(adjacentIndex);
    }


    /// <summary>
    /// On the board, valid and unoccupied; barriers and spikes are not considered, which is why
    /// CanTackleOrDribbleToIndex tests barriers separately.
    /// </summary>
    private bool isIndexEmpty(SquareIndex index) {
        bool isOnBounds = index.x >= 0 && index.y >= 0 && index.x < boardConfig.sizex && index.y < boardConfig.sizey;
        bool isValidIndex = IsValidIndex(index);
        bool isPlayerOnSquare = RetrievePlayerOnSquare(index) != null;
        return isOnBounds && isValidIndex != false && isPlayerOnSquare != true;
    }

    public SquareIndex RetrieveGoalSquareIndex(bool isTeamOnLeft) {
        return boardConfig.RetrieveGoalSquareIndex(isTeamOnLeft);
    }


    public bool IsPlayerOnSquare(SquareIndex index) {
        return RetrievePlayerOnSquare(index) != null;
    }

    public bool IsOnBounds(SquareIndex index) {
        return index.x >= 0 && index.x < boardConfig.sizex && index.y >= 0 && index.y < boardConfig.sizey;
    }

    /// <summary>
    /// Destroys the previous icons and re-enables every active tile, then hides the tile under each
    /// new icon so the icon shows. Path squares get green icons, a tick on endIndex and an empty
    /// icon elsewhere; playerList players get red player icons and passPlayerList players green
    /// passive icons, each on the player's current square.
    /// </summary>
    public void updateMoveTileList(SquareIndex endIndex, List<SquareIndex> indexList, List<Player> playerList, List<Player> passPlayerList) {
        for (int i = 0; i < cursorSquareList.Count; i++) {
            Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();

		foreach (var tileKeyValue in activeTileDictionary) {
            tileKeyValue.Value.SetActive(true);
		}

		for (int i = 0; i < indexList.Count; i++) {
            SquareIndex index = indexList[i];
            string indexKey = index.x + "_" + index.y;
			if (activeTileDictionary.ContainsKey(indexKey)) {
				activeTileDictionary[indexKey].SetActive(false);
			}

            GameObject icon = Instantiate(index == endIndex? boardDatabase.squareTickPrefab : boardDatabase.squareEmptyPrefab);
            icon.GetComponent<SquareIcon>().SetColor(ColorPalette.green, ColorPalette.green);
            icon.transform.position = IndexToWorld(index);
            icon.transform.parent = cachedTransform;
            cursorSquareList.Add(icon);
        }

        for (int i = 0; i < playerList.Count; i++) {
            SquareIndex index = playerList[i].index;
            string indexKey = index.x + "_" + index.y;
			if (activeTileDictionary.ContainsKey(indexKey)) {
				activeTileDictionary[indexKey].SetActive(false);
			}
            GameObject icon = InstantiateSquareIcon(boardDatabase.squarePlayerPrefab, index, ColorPalette.red, ColorPalette.red);
            cursorSquareList.Add(icon);
        }

        for (int i = 0; i < passPlayerList.Count; i++) {
            SquareIndex index = passPlayerList[i].index;
            string indexKey = index.x + "_" + index.y;
			if (activeTileDictionary.ContainsKey(indexKey)) {
				activeTileDictionary[indexKey].SetActive(false);
			}
            GameObject icon = InstantiateSquareIcon(boardDatabase.squarePassivePrefab, index, ColorPalette.green, ColorPalette.green);
            cursorSquareList.Add(icon);
        }
    }

    /// <summary>
    /// Draws a tick only once the cursor has left the start square; with currentIndex equal to
    /// startIndex the cursor is just cleared.
    /// </summary>
    public void UpdateTeleportTileList(SquareIndex startIndex, SquareIndex currentIndex) {
        foreach (var tileKeyValue in activeTileDictionary) {
            tileKeyValue.Value.SetActive(true);
        }

        for (int i = 0; i < cursorSquareList.Count; i++) {
            Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();

        if (currentIndex != startIndex) {
            GameObject icon = Instantiate(boardDatabase.squareTickPrefab);
            icon.GetComponent<SquareIcon>().SetColor(ColorPalette.green, ColorPalette.green);
            icon.transform.position = IndexToWorld(currentIndex);
            icon.transform.parent = cachedTransform;
            cursorSquareList.Add(icon);

            string indexKey = currentIndex.x + "_" + currentIndex.y;
            if (activeTileDictionary.ContainsKey(indexKey)) {
                activeTileDictionary[indexKey].SetActive(false);
            }
        }
    }

    public void UpdatePassOrShootTileList(List<SquareIndex> indexList, List<Player> players, SquareIndex startIndex, SquareIndex endIndex, SquareIndex currentIndex) {
        for (int i = 0; i < cursorSquareList.Count; i++) {
            Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();

        foreach (var tileKeyValue in activeTileDictionary) {
            tileKeyValue.Value.SetActive(true);
        }

        // Path and target icons turn red when endIndex holds a barrier.
        Color insideColor = HasSquareBarrier(endIndex) ? ColorPalette.red : ColorPalette.green;
        for (int i = 0; i < indexList.Count; i++) {
            SquareIndex index = indexList[i];
            if (!endIndex.Equals(indexList[i])) {

                string indexKey = index.x + "_" + index.y;
                if (activeTileDictionary.ContainsKey(indexKey)) {
                    activeTileDictionary[indexKey].SetActive(false);
                }

                Player indexPlayer = RetrievePlayerOnSquare(index);
                // An empty path square counts as blocked when it is some listed player's
                // blockToIndex; an occupied one when its occupant is in players. Only unblocked
                // squares get a pass icon, and endIndex is skipped here.
                bool canPass = !IsIndexInPlayerBlockToIndexList(index, players);

                if (indexPlayer != null) {
                    canPass = !players.Contains(indexPlayer);
                }

                if (canPass) {
                    GameObject icon = InstantiateSquareIcon(boardDatabase.squarePassPrefab, indexList[i], insideColor, insideColor);
                    cursorSquareList.Add(icon);
                } 
            }
        }

        // At currentIndex, once it differs from the start, a cross appears over a barrier and a
        // tick otherwise.
        if (startIndex != currentIndex) {
            Color insideColor2 = HasSquareBarrier(endIndex) ? ColorPalette.red : ColorPalette.green;
            GameObject icon2Prefab = HasSquareBarrier(endIndex) ? boardDatabase.squareCrossPrefab : boardDatabase.squareTickPrefab;
            GameObject icon2 = InstantiateSquareIcon(icon2Prefab, currentIndex, insideColor2, insideColor2);
            cursorSquareList.Add(icon2);

            SetActiveTileInactive(currentIndex);
        }

        for (int i = 0; i < players.Count; i++) {
            Player opponent = players[i];
            SetActiveTileInactive(opponent.index);

            GameObject icon = InstantiateSquareIcon(boardDatabase.squarePassivePrefab, opponent.index, ColorPalette.red, ColorPalette.red);
            cursorSquareList.Add(icon);
            // Each listed opponent gets a red passive icon on its own square, plus a block icon on
            // blockToIndex when that differs from its own square and from currentIndex.
            if (opponent.index != opponent.blockToIndex && opponent.blockToIndex != currentIndex) {

                SetActiveTileInactive(opponent.blockToIndex);

                icon = InstantiateSquareIcon(boardDatabase.squareBlockPrefab, opponent.blockToIndex, ColorPalette.red, insideColor);
                cursorSquareList.Add(icon);
            }
        }

    }

    /// <summary>
    /// Only a tick on the target; no path or blocker icons are drawn for this shot.
    /// </summary>
    public void UpdateEtherealShotTileList(SquareIndex endIndex) {
        for (int i = 0; i < cursorSquareList.Count; i++) {
            Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();

        foreach (var tileKeyValue in activeTileDictionary) {
            tileKeyValue.Value.SetActive(true);
        }

        GameObject icon = InstantiateSquareIcon(boardDatabase.squareTickPrefab, endIndex, ColorPalette.green, ColorPalette.green);
        cursorSquareList.Add(icon);

        SetActiveTileInactive(endIndex);
    }

    public void UpdateTackleTileList(SquareIndex playerIndex, SquareIndex index, List<SquareIndex> tackleIndexList, bool canTackle) {
        for (int i = 0; i < cursorSquareList.Count; i++) {
            Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();

        foreach (var tileKeyValue in activeTileDictionary) {
            tileKeyValue.Value.SetActive(true);
        }

        // The target gets a tick when canTackle and a cross otherwise, and no icon when it is the
        // player's own square.
        if (playerIndex != index) {
            GameObject icon;
            if (canTackle) {
                icon = InstantiateSquareIcon(boardDatabase.squareTickPrefab, index, ColorPalette.green, ColorPalette.green);
            } else {
                icon = InstantiateSquareIcon(boardDatabase.squareCrossPrefab, index, ColorPalette.red, ColorPalette.green);
            }
            cursorSquareList.Add(icon);
        }

        for (int i = 0; i < tackleIndexList.Count; i++) {
            SquareIndex tackleIndex = tackleIndexList[i];

            string indexKey = tackleIndex.x + "_" + tackleIndex.y;
            if (activeTileDictionary.ContainsKey(indexKey)) {
                activeTileDictionary[indexKey].SetActive(false);
            }

            GameObject icon;
            // Occupied pattern squares get a block icon, empty ones a pass icon.
            if (IsPlayerOnSquare(tackleIndex)) {
                icon = InstantiateSquareIcon(boardDatabase.squareBlockPrefab, tackleIndex, ColorPalette.red, ColorPalette.green);
            } else {
                icon = InstantiateSquareIcon(boardDatabase.squarePassPrefab, tackleIndex, ColorPalette.green, ColorPalette.green);
            }
            cursorSquareList.Add(icon);
        }

        {
            // The target's active tile is hidden after the loop, so it stays hidden even when the
            // target is not in tackleIndexList.
            string indexKey = index.x + "_" + index.y;
            if (activeTileDictionary.ContainsKey(indexKey)) {
                activeTileDictionary[indexKey].SetActive(false);
            }
        }
    }

    public void UpdateAbilityTileList(Player player, SquareIndex index) {
        for (int i = 0; i < cursorSquareList.Count; i++) {
            Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();

        foreach (var tileKeyValue in activeTileDictionary) {
            tileKeyValue.Value.SetActive(true);
        }

        
        {
            string indexKey = index.x + "_" + index.y;
            if (activeTileDictionary.ContainsKey(indexKey)) {
                activeTileDictionary[indexKey].SetActive(false);
            }

            GameObject icon;
            Player indexPlayer = RetrievePlayerOnSquare(index);
            // A tick only when index holds the given player; any other occupant or an empty square
            // gets a cross, matching CanCastAbilityOnIndex.
            if (indexPlayer != null) {
                if (indexPlayer == player) {
                    icon = InstantiateSquareIcon(boardDatabase.squareTickPrefab, index, ColorPalette.green, ColorPalette.green);
                } else {
                    icon = InstantiateSquareIcon(boardDatabase.squareCrossPrefab, index, ColorPalette.red, ColorPalette.green);
                }
            } else {
                icon = InstantiateSquareIcon(boardDatabase.squareCrossPrefab, index, ColorPalette.red, ColorPalette.green);
            }
            cursorSquareList.Add(icon);
        }
    }

    /// <summary>
    /// Previews the vertical three-square barrier at column index.x, rows y - 1 to y + 1. The
    /// center gets a tick or cross from CanCastBarrierAbilityOnIndex; each side square gets a
    /// passive icon, red when occupied, off-board or invalid. Icons are created even for off-board
    /// squares, placed by IndexToWorld.
    /// </summary>
    public void UpdateBarrierTileList(Player player, SquareIndex index) {
        for(int i = 0; i < cursorSquareList.Count; i++) {
			Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();

        foreach (var tileKeyValue in activeTileDictionary) {
            tileKeyValue.Value.SetActive(true);
        }

        for (int i = 0; i < 3; i++) {
            int y = index.y - 1 + i;

            SquareIndex barrierIndex = new SquareIndex(index.x, y);

            bool isInActiveTileList = isIndexInActiveTileList(barrierIndex);
            bool isPlayerOnSquare = IsPlayerOnSquare(barrierIndex);
            bool isOnBounds = IsOnBounds(barrierIndex);
            bool isValidIndex = IsValidIndex(barrierIndex);

            if (isInActiveTileList) {
                string indexKey = barrierIndex.x + "_" + barrierIndex.y;
                if (activeTileDictionary.ContainsKey(indexKey)) {
                    activeTileDictionary[indexKey].SetActive(false);
                }
            }

            GameObject icon;
            bool isInvalid = isPlayerOnSquare || !isOnBounds || !isValidIndex;
            Color iconColor;
            if (barrierIndex == index) {
                bool canCast = CanCastBarrierAbilityOnIndex(index);
                icon = canCast ? boardDatabase.squareTickPrefab : boardDatabase.squareCrossPrefab;
                iconColor = canCast ? ColorPalette.green : ColorPalette.red;
            } else {
                icon = boardDatabase.squarePassivePrefab;
                iconColor = isInvalid ? ColorPalette.red : ColorPalette.green;
            }
            icon = InstantiateSquareIcon(icon, barrierIndex, iconColor, iconColor);
            cursorSquareList.Add(icon);
        }
    }
    




    private void SetActiveTileInactive(SquareIndex index) {
        string indexKey = index.x + "_" + index.y;
        if (activeTileDictionary.ContainsKey(indexKey)) {
            activeTileDictionary[indexKey].SetActive(false);
        }
    }

    /// <summary>
    /// The prefab needs a SquareIcon component. Callers add the icon to cursorSquareList so the
    /// next redraw destroys it.
    /// </summary>
    private GameObject InstantiateSquareIcon(GameObject squareIconPrefab, SquareIndex index, Color insideColor, Color outsideColor) {
        GameObject icon = Instantiate(squareIconPrefab);
        icon.transform.position = IndexToWorld(index);
        icon.transform.parent = cachedTransform;

        var squareIcon = icon.GetComponent<SquareIcon>();
        squareIcon.SetColor(insideColor, outsideColor);
        return icon;
    }

    /// <summary>
    /// True when any listed player's blockToIndex equals index.
    /// </summary>
    private bool IsIndexInPlayerBlockToIndexList(SquareIndex index, List<Player> playerList) {
        for (int i = 0; i < playerList.Count; i++) {
            if (playerList[i].blockToIndex == index) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes cursor icons only; active tiles stay, unlike ClearActiveIndexList.
    /// </summary>
    public void Clear() {
        for (int i = 0; i < cursorSquareList.Count; i++) {
			Destroy(cursorSquareList[i]);
        }
        cursorSquareList.Clear();
    }

    public bool isIndexInActiveTileList(SquareIndex index) {
        string key = index.x + "_" + index.y;
        return activeTileDictionary.ContainsKey(key);
    }

    /// <summary>
    /// Straight steps cost 1 and diagonal steps 1.5: each of the min(dx, dy) diagonals replaces two
    /// straight steps, lowering the sum by 0.5. Example: dx 3, dy 1 gives 4 - 0.5 = 3.5, one
    /// diagonal plus two straight steps.
    /// </summary>
    public float RetrieveHeuristicIndexDistance(SquareIndex startIndex, SquareIndex endIndex) {
        float diagonalCost = 1.5f;
        int dx = Mathf.Abs(endIndex.x - startIndex.x);
        int dy = Mathf.Abs(endIndex.y - startIndex.y);
        return (dx + dy) + (diagonalCost - 2) * Mathf.Min(dx, dy);
    }

    /// <summary>
    /// Squared world distance with no square root, comparable only with other squared values.
    /// Example: squares 3 apart in x and 4 in y give 25.
    /// </summary>
    public float RetrieveWorldSqrDistance(SquareIndex startIndex, SquareIndex endIndex) {
        Vector3 startPosition = IndexToWorld(startIndex);
        Vector3 endPosition = IndexToWorld(endIndex);

        return Vector3.SqrMagnitude(endPosition - startPosition);
    }

    /// <summary>
    /// Scans the (2r+1) by (2r+1) block around index. The center is skipped, any square sharing
    /// neither row nor column counts as diagonal, off-board squares are dropped and invalid ones
    /// are kept only with useInvalid. Radius 1 gives up to 4 orthogonal or 8 squares; a larger
    /// radius without diagonals gives a plus-shaped cross.
    /// </summary>
    public List<SquareIndex> RetrieveAdjacentIndexList(SquareIndex index, int radius, bool useDiagonal, bool useInvalid) {
        List<SquareIndex> adjacentIndexList = new List<SquareIndex>();

        for (int x = index.x - radius; x <= index.x + radius; x++) {
            for (int y = index.y - radius; y <= index.y + radius; y++) {
                SquareIndex adjacentIndex = new SquareIndex(x, y);

                bool isIndexValidOrShouldntCheck = IsValidIndex(adjacentIndex) || useInvalid;
                bool isDiagonal = adjacentIndex.x != index.x && adjacentIndex.y != index.y;
                bool isIndexCenter = index == adjacentIndex;

                if (IsOnBounds(adjacentIndex) && isIndexValidOrShouldntCheck
                        && !isIndexCenter && (!isDiagonal || useDiagonal)) {
                    adjacentIndexList.Add(adjacentIndex);
                }
            }
        }
        return adjacentIndexList;
    }


    public List<SquareIndex> RetrieveTackleOrDribbleIndexList(SquareIndex index, AbilityData abilityData) {
        // Value 0 means the plain eight-neighbour reach; otherwise the pattern reaches value + 1
        // squares, so value 1 gives distance 2.
        if(abilityData.value == 0) {
            return RetrieveAdjacentIndexList(index, 1, true, false);
        }

        if (abilityData.IsDiagonalTackleOrDribble) {
            return RetrieveDiagonalTackleOrDribbleIndexList(index, abilityData.value + 1);
        } else {
            return RetrieveLongTackleOrDribbleIndexList(index, abilityData.value + 1);
        }
	}

    private List<SquareIndex> RetrieveRegularTackleIndexList(SquareIndex index) {
        return RetrieveAdjacentIndexList(index, 1, true, false);
    }

    /// <summary>
    /// A cross of up to distance squares each way along the player's row and column, filtered by
    /// IsIndexValidForTackleOrDribble; distance 2 on an open board gives 8 squares. Occupancy is
    /// not checked.
    /// </summary>
    private List<SquareIndex> RetrieveLongTackleOrDribbleIndexList(SquareIndex playerIndex, int distance) {
        List<SquareIndex> tackleIndexList = new List<SquareIndex>();

        for (int x = playerIndex.x - distance; x <= playerIndex.x + distance; x++) {
            SquareIndex index = new SquareIndex(x, playerIndex.y);
            if (Mathf.Abs(playerIndex.x - x) <= distance && IsIndexValidForTackleOrDribble(playerIndex, index)) {
                tackleIndexList.Add(new SquareIndex(x, playerIndex.y));
            }
        }
        for (int y = playerIndex.y - distance; y <= playerIndex.y + distance; y++) {
            SquareIndex index = new SquareIndex(playerIndex.x, y);
            if (Mathf.Abs(playerIndex.y - y) <= distance && IsIndexValidForTackleOrDribble(playerIndex, index)) {
                tackleIndexList.Add(new SquareIndex(playerIndex.x, y));
            }
        }

        return tackleIndexList;
    }

    /// <summary>
    /// Both diagonals out to distance, plus the two squares directly above and below in y and the
    /// four at offsets (±1, ±2). Distance 2 on an open board gives 8 + 2 + 4 = 14 squares. The
    /// center matches the diagonal test but IsIndexValidForTackleOrDribble removes it.
    /// </summary>
    private List<SquareIndex> RetrieveDiagonalTackleOrDribbleIndexList(SquareIndex playerIndex, int distance) {
        List<SquareIndex> tackleIndexList = new List<SquareIndex>();

        for (int x = -distance; x <= distance; x++) {
            for (int y = -distance; y <= distance; y++) {
                SquareIndex index = new SquareIndex(playerIndex.x + x, playerIndex.y + y);
                if (Mathf.Abs(x) == Mathf.Abs(y) || ((x == 0 && Mathf.Abs(y) == 1) || (Mathf.Abs(x) == 1 && Mathf.Abs(y) == 2))) {
                    if (IsIndexValidForTackleOrDribble(playerIndex, index)) {
                        tackleIndexList.Add(index);
                    }
                }
            }
        }

        return tackleIndexList;
    }

    #endregion

    #region CHECKS
    /// <summary>
    /// Target must be in radius, unoccupied and reachable by PathFinder.
    /// </summary>
    public bool CanMoveTo(SquareIndex startIndex, SquareIndex endIndex, int radius) {
        List<SquareIndex> indexList = RetrieveIndexListInRadius(startIndex, radius, false, true);
        return indexList.Contains(endIndex);
    }

    /// <summary>
    /// Same radius and occupancy filters, without the path requirement.
    /// </summary>
    public bool CanTeleportTo(SquareIndex startIndex, SquareIndex endIndex, int radius) {
        List<SquareIndex> indexList = RetrieveIndexListInRadius(startIndex, radius, false, false);
        return indexList.Contains(endIndex);
    }

    /// <summary>
    /// Only distance and bounds are tested, so an invalid or occupied target passes, and so does
    /// startIndex itself.
    /// </summary>
    public bool CanPassToIndex(SquareIndex startIndex, SquareIndex endIndex, int passNumSquares) {
        List<SquareIndex> indexList = RetrieveIndexListInRadius(startIndex, passNumSquares, true);
        return indexList.Contains(endIndex);
    }

    /// <summary>
    /// Any column except the last one for that team, the complement of IsIndexInLastRow.
    /// </summary>
    public bool CanShootFromIndex(SquareIndex index, bool isTeamOnLeft) {
        if (isTeamOnLeft) return index.x != boardConfig.sizex - 1;
        else return index.x != 0;
    }

    /// <summary>
    /// Includes a team player standing on index itself.
    /// </summary>
    public List<Player> RetrievePlayerListInRadius(SquareIndex index, int radius, Team team) {
        List<Player> playerList = new List<Player>();
        List<SquareIndex> indexList = RetrieveIndexListInRadius(index, radius, true);
        for (int i = 0; i < indexList.Count; i++) {
            if(IsPlayerOnSquare(indexList[i])) {
                Player player = RetrievePlayerOnSquare(indexList[i]);
                if (player.team == team) {
                    playerList.Add(player);
                }
            }
        }
        return playerList;
    }

    /// <summary>
    /// Consults only boardConfig.invalidIndexList; bounds are tested separately by IsOnBounds.
    /// </summary>
    public bool IsValidIndex(SquareIndex squareIndex) {
        return !boardConfig.invalidIndexList.Contains(squareIndex);
    }

    /// <summary>
    /// The save list is stored for the left team and mirrored through InverseIndex for the right;
    /// the shot's origin is removed before a random square that is free or holds a player able to
    /// receive a pass is drawn.
    /// </summary>
    public SquareIndex RetrieveRandomSaveIndex(SquareIndex shootFromIndex, bool isTeamOnLeft) {
        List<SquareIndex> indexList;
        if (isTeamOnLeft) {
            indexList = new List<SquareIndex>(boardConfig.saveIndexList);
        } else {
            indexList = boardConfig.saveIndexList.Select(index => InverseIndex(index)).ToList();
        }

        if (indexList.Contains(shootFromIndex))
            indexList.Remove(shootFromIndex);

        return RetrieveRandomIndexFromList(indexList, IsIndexValidForSave);
    }

    /// <summary>
    /// Random square within Manhattan distance 2, center excluded, that is on the board, empty and
    /// valid.
    /// </summary>
    public SquareIndex RetrieveRandomClearIndex(SquareIndex index) {
        List<SquareIndex> indexList  = RetrieveIndexListInRadius(index, 2, false);
        return RetrieveRandomIndexFromList(indexList, IsIndexValidForClearance);
    }

    /// <summary>
    /// Draws without replacement until a square passes indexValidFunc or none remain. If none
    /// passes, the last square drawn is returned anyway. Needs at least one entry: on an empty list
    /// Random.Range(0, 0) returns 0 and the indexer throws.
    /// </summary>
    private SquareIndex RetrieveRandomIndexFromList(List<SquareIndex> indexList, Func<SquareIndex, bool> indexValidFunc) {
        List<SquareIndex> auxIndexList = new List<SquareIndex>(indexList);

        int randomIndex;
        SquareIndex square;
        bool valid;
        do {
            randomIndex = UnityEngine.Random.Range(0, auxIndexList.Count);
            square = auxIndexList[randomIndex];
            valid = indexValidFunc(square);
            auxIndexList.RemoveAt(randomIndex);
        } while (!valid && auxIndexList.Count > 0);

        return square;
    }

    public bool IsIndexValidForSave(SquareIndex index) {
        Player player = RetrievePlayerOnSquare(index);
        return player == null || (player != null && player.CanReceivePass);
    }

    public bool IsIndexValidForClearance(SquareIndex index) {
        return IsOnBounds(index) && !IsPlayerOnSquare(index) && IsValidIndex(index);
    }

    /// <summary>
    /// x == sizex - 1 for the left team, x == 0 for the right.
    /// </summary>
    public bool IsIndexInLastRow(SquareIndex index, bool isTeamOnLeft) {
        if (isTeamOnLeft) return index.x == boardConfig.sizex - 1;
        else return index.x == 0;
    }

    public bool IsIndexInPKArea(SquareIndex index, bool isTeamOnLeft) {
        return boardConfig.RetrievePKAreaIndexList(isTeamOnLeft).Contains(index);
    }


    public SquareIndex RetrievePostSquareIndex(bool isLowerPost, bool isTeamOnLeft) {
        return boardConfig.RetrievePostSquareIndex(isLowerPost, isTeamOnLeft);
    }

    public bool IsIndexLowerPost(SquareIndex index) {
        return boardConfig.IsIndexLowerPost(index);
    }
    #endregion

    #region GOAL ANIMATION
    /// <summary>
    /// goals[0] serves the isTeamOnLeft case and goals[1] the other, so goals needs both entries.
    /// </summary>
    public void StartGoalAnimation(bool isTeamOnLeft, Transform ballTransform, GoalSide goalSide, Action onCompleteAction) {
        if(isTeamOnLeft) {
            goals[0].StartGoalAnimation(ballTransform, goalSide, onCompleteAction);
        } else {
            goals[1].StartGoalAnimation(ballTransform, goalSide, onCompleteAction);
        }
    }
    #endregion

    #region POST ANIMATION

    public void StartHitPostAnimation(bool isTeamOnLeft, bool isLowerPost, Transform ballTransform, Action onCompleteAction) {
        if (isTeamOnLeft) {
            goals[0].startHitPostAnimation(isLowerPost, ballTransform, onCompleteAction);
        } else {
            goals[1].startHitPostAnimation(isLowerPost, ballTransform, onCompleteAction);
        }
    }
    #endregion

    /// <summary>
    /// One column forward, +x for the left team and -x otherwise; index is returned unchanged when
    /// that square is off the board or invalid.
    /// </summary>
    public SquareIndex RetrieveSquareInFront(SquareIndex index, Team team) {
        SquareIndex squareInFront = index.AddX(!team.isTeamOnLeft ? -1 : 1);
        if (IsOnBounds(squareInFront) && IsValidIndex(squareInFront)) {
            return squareInFront;
        }
        return index;
    }

    #region PHYSICS FUNCTIONS
    /// <summary>
    /// Casts from the mouse position through gameCamera against GameConfig.boardLayerMask up to
    /// GameConfig.rayDistance; the hit collider needs the BoardSquare component whose index Init
    /// assigned. On a miss index is SquareIndex.zero, a real square too, so the return value must
    /// be checked.
    /// </summary>
    public bool doRaycast(out SquareIndex index) {
        RaycastHit hit;
        Ray ray = gameCamera.cachedCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, GameConfig.rayDistance, GameConfig.boardLayerMask)) {
            index = hit.collider.GetComponent<BoardSquare>().index;
            return true;
        } else {
            index = SquareIndex.zero;
            return false;
        }
    }
    #endregion

    /// <summary>
    /// Each axis of the result is ±1 when the square's viewport position lies outside 0.15 to 0.85
    /// on that axis, pointing away from screen center; viewport x maps to world right, viewport y
    /// to world forward. Example: viewport (0.9, 0.5) gives (1, 0, 0) and (0.1, 0.05) gives (-1, 0,
    /// -1).
    /// </summary>
    public Vector3 IsIndexOnScreenEdge(SquareIndex index) {
        Vector3 retVector = Vector3.zero;
        Vector3 worldPosition = IndexToWorld(index);
        Vector3 viewportPosition = gameCamera.cachedCamera.WorldToViewportPoint(worldPosition);
        if (viewportPosition.x > 0.85f || viewportPosition.x < 0.15f) {
            float sign = Mathf.Sign(viewportPosition.x - 0.5f);
            retVector += Vector3.right * sign;
        }
        if (viewportPosition.y > 0.85f || viewportPosition.y < 0.15f) {
            float sign = Mathf.Sign(viewportPosition.y - 0.5f);
            retVector += Vector3.forward * sign;
        }
        return retVector;
    }
    #endregion

    ////////////////////////////////////////////////////////////////
    #region PROPERTIES
    public SquareIndex centerIndex {
        get {
            // Floor of half each size: sizex 11 and sizex 10 both give x 5.
            return new SquareIndex(Mathf.FloorToInt((float)boardConfig.sizex / 2), Mathf.FloorToInt((float)boardConfig.sizey / 2));
        }
    }

    public ReadOnlyCollection<SquareIndex> ActiveIndexList {
        get {
            // A read-only wrapper over the live list, so it reflects later highlights and clears.
            return activeIndexList.AsReadOnly();
        }
    }


    /// <summary>
    /// index2.x - index1.x, negated for the left team. Example: from x 3 to x 7 gives -4 for the
    /// left team and 4 for the right.
    /// </summary>
    public int RetrieveSignedDistanceX(SquareIndex index1, SquareIndex index2, bool isTeamOnLeft) {
        int dx = index2.x - index1.x;
        if (isTeamOnLeft) {
            dx = -dx;
        }
        return dx;
    }

    /// <summary>
    /// Teammates other than the passer that can receive and lie within PassNumSquares Manhattan
    /// distance of passFromIndex.
    /// </summary>
    public List<Player> retrieveCanPassToPlayerList(Player passPlayer, SquareIndex passFromIndex) {
        List<Player> canPassToPlayerList = new List<Player>();

        for (int i = 0; i < passPlayer.team.FieldPlayerList.Count; i++) {
            Player teamMate = passPlayer.team.FieldPlayerList[i];

            if (teamMate != passPlayer && teamMate.CanReceivePass && CanPassToIndex(passFromIndex, teamMate.index, passPlayer.PassNumSquares)) {
                canPassToPlayerList.Add(teamMate);
            }
        }

        return canPassToPlayerList;
    }

    /// <summary>
    /// Squares crossed between from and to; value 0 reaches only adjacent squares, so nothing is
    /// crossed and the list is empty.
    /// </summary>
    public List<SquareIndex> RetrieveTackleOrDribbleMoveIndexList(SquareIndex fromIndex, SquareIndex toIndex, AbilityData abilityData) {
        if (abilityData.value == 0) {
            return new List<SquareIndex>();
        }

        if (abilityData.IsDiagonalTackleOrDribble) {
            return RetrieveDiagonalTackleOrDribbleIndexList(fromIndex, toIndex);
        } else {
            return RetrieveLongTackleIndexList(fromIndex, toIndex);
        }
    }

    /// <summary>
    /// Adds fromIndex + direction.Normalized * i for i from 1 to Distance - 1, so neither endpoint
    /// is included.
    /// </summary>
    private List<SquareIndex> RetrieveLongTackleIndexList(SquareIndex fromIndex, SquareIndex toIndex) {
        List<SquareIndex> indexList = new List<SquareIndex>();

        SquareIndex direction = toIndex - fromIndex;
        int distance = direction.Distance;
        SquareIndex normDirection = direction.Normalized;
        for (int i = 1; i < distance; i++) {
            indexList.Add(fromIndex + normDirection * i);
        }

        return indexList;
    }

    /// <summary>
    /// The distance-2 pattern around fromIndex is handed to PathFinder as the allowed squares;
    /// toIndex is dropped from the path because the target player stands there.
    /// </summary>
    private List<SquareIndex> RetrieveDiagonalTackleOrDribbleIndexList(SquareIndex fromIndex, SquareIndex toIndex) {
        List<SquareIndex> diagonalTackleIndexList = RetrieveDiagonalTackleOrDribbleIndexList(fromIndex, 2);

        List<SquareIndex> pathList = PathFinder.FindPath(fromIndex, toIndex, this, diagonalTackleIndexList);
        if (pathList.Contains(toIndex)) {
            pathList.Remove(toIndex);
        }

        return pathList;
    }

    /// <summary>
    /// Checks in order: the target holds an opponent; a tackle needs that opponent to have the ball
    /// and be tackleable, a dribble needs the mover to have the ball and the target to be
    /// dribble-able; the target lies in the pattern; each crossed square except the target is on
    /// the board, valid, unoccupied and barrier-free. Any failure returns false.
    /// </summary>
    public bool CanTackleOrDribbleToIndex(Player player, SquareIndex fromIndex, SquareIndex toIndex, AbilityData abilityData, bool isTackle) {
        Player playerOnSquare = RetrievePlayerOnSquare(toIndex);
        if (playerOnSquare == null || playerOnSquare.team == player.team) {
            return false;
        }

        if(isTackle && !playerOnSquare.hasTheBall) {
            return false;
        }

        if (!isTackle && !player.hasTheBall) {
            return false;
        }

        if (isTackle && !playerOnSquare.CanBeTackled) {
            return false;
        }

        if (!isTackle && !playerOnSquare.CanBeDribbled) {
            return false;
        }

        List<SquareIndex> tackleIndexList = RetrieveTackleOrDribbleIndexList(fromIndex, abilityData);
        if (!tackleIndexList.Contains(toIndex)) {
            return false;
        }

        List<SquareIndex> tackleMoveIndexList = RetrieveTackleOrDribbleMoveIndexList(fromIndex, toIndex, abilityData);

        for (int i = 0; i < tackleMoveIndexList.Count; i++) {
            SquareIndex index = tackleMoveIndexList[i];
            if (index != toIndex && (!isIndexEmpty(index) || HasSquareBarrier(index))) {
                return false;
            }
        }

        return true;
    }

    public bool CanCastAbilityOnIndex(Player player, SquareIndex squareIndex) {
        Player playerOnSquare = RetrievePlayerOnSquare(squareIndex);

        // True only for the caster's own square.
        return playerOnSquare != null && playerOnSquare == player;
    }

    /// <summary>
    /// All three squares in column x from y - 1 to y + 1 must be on the board, empty, valid and
    /// barrier-free; one failure rejects the whole barrier. Example: an index at y 0 fails because
    /// y - 1 is off the board.
    /// </summary>
    public bool CanCastBarrierAbilityOnIndex(SquareIndex squareIndex) {
        for (int i = 0; i < 3; i++) {
            int y = squareIndex.y - 1 + i;

            SquareIndex index = new SquareIndex(squareIndex.x, y);
            bool isOnBounds = IsOnBounds(index);
            bool isPlayerOnSquare = IsPlayerOnSquare(index);
            bool isValidIndex = IsValidIndex(index);

            if (!isOnBounds || isPlayerOnSquare || !isValidIndex || HasSquareBarrier(index)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Starts from the first player with a cutoff of 100, and ties keep the earlier player. Needs a
    /// non-empty list; players at heuristic distance 100 or more never replace the first.
    /// </summary>
    public Player RetrieveClosestPlayerToIndex(List<Player> playerList, SquareIndex index) {
        float minDistance = 100f;
        Player closestPlayer = playerList[0];
        for (int i = 0; i < playerList.Count; i++) {
            Player player = playerList[i];
            float currDistance = RetrieveHeuristicIndexDistance(player.index, index);
            if (currDistance < minDistance) {
                minDistance = currDistance;
                closestPlayer = player;
            }
        }
        return closestPlayer;
    }

    public List<Player> RetrievePlayerListOnFieldSide(bool isLeftSide, Team team) {
        List<Player> playerList = new List<Player>();
        for (int i = 0; i < team.FieldPlayerList.Count; i++) {
            Player player = team.FieldPlayerList[i];
            bool isPlayerOnLeftSide = IsIndexOnLeftSide(player.index);
            if (isPlayerOnLeftSide == isLeftSide) {
                playerList.Add(player);
            }
        }
        return playerList;
    }

    /// <summary>
    /// True when the half holding index differs from the team's own half.
    /// </summary>
    public bool IsIndexOnOpponentSide(Team team, SquareIndex index) {
        bool isIndexOnLeftSide = IsIndexOnLeftSide(index);
        return !(isIndexOnLeftSide == team.isTeamOnLeft);
    }

    /// <summary>
    /// LeftCornerIndex is stored for the left team and mirrored through InverseIndex for the right.
    /// </summary>
    public SquareIndex RetrieveCornerIndex(bool isTeamOnLeft) {
        return !isTeamOnLeft ? InverseIndex(boardConfig.LeftCornerIndex) : boardConfig.LeftCornerIndex;
    }

    /// <summary>
    /// Right-team indexes are mirrored first so zones read from the team's own end. Example: sizex
    /// 11 gives half 5 and zone width ceil(2.5) = 3, so x 0..3 is Defence, x 8..10 Attack and x
    /// 4..7 Center.
    /// </summary>
    public Zone RetrieveBoardZone(SquareIndex index, bool isTeamOnLeft) {
        if (!isTeamOnLeft) {
            index = InverseIndex(index);
        }
        int boardHalf = boardConfig.sizex / 2;
        int zoneOneIndex = Mathf.CeilToInt((float)boardHalf / 2);

        if (index.x <= zoneOneIndex) {
            return Zone.Defence;
        }

        if (index.x >= boardConfig.sizex - zoneOneIndex) {
            return Zone.Attack;
        }

        return Zone.Center;
    }

    /// <summary>
    /// Dictionary.Add throws if a barrier already exists at that key; the cell's Info becomes
    /// Barrier, replacing any previous mark. The tile is not parented to the board.
    /// </summary>
    public void AddBarrierToSquare(SquareIndex index, Player player) {
        BarrierTile barrier = Instantiate(barrierTilePrefab).GetComponent<BarrierTile>();
        barrier.Init(index, player.team.isTeamOnLeft);
        barrier.transform.position = IndexToWorld(index);

        string key = index.x + "_" + index.y;
        barrierTileDictionary.Add(key, barrier);

        boardData[index.x][index.y].info = BoardSquareData.Info.Barrier;
    }

    /// <summary>
    /// Keys are collected during enumeration and removed afterwards, because removing from a
    /// Dictionary while enumerating it throws InvalidOperationException.
    /// </summary>
    public void RemoveBarrierTiles(bool isOwnerTeamOnLeft) {
        List<string> keyToRemoveList = new List<string>();
        foreach (var keyValue in barrierTileDictionary) {
            if(keyValue.Value.isOwnerTeamOnLeft == isOwnerTeamOnLeft) {
                keyToRemoveList.Add(keyValue.Key);
                RemoveBarrierFromSquare(keyValue.Value.index);
            }
        }

        foreach(string key in keyToRemoveList) {
            barrierTileDictionary.Remove(key);
        }
    }

    /// <summary>
    /// The column of three around index, keeping on-board squares without a player; validity and
    /// existing barriers are not checked.
    /// </summary>
    public List<SquareIndex> RetrieveBarrierIndexList(SquareIndex index) {
        List<SquareIndex> barrierIndexList = new List<SquareIndex>();

        for (int i = 0; i < 3; i++) {
            int y = index.y - 1 + i;

            SquareIndex barrierIndex = new SquareIndex(index.x, y);
            
            if (IsOnBounds(barrierIndex) && !IsPlayerOnSquare(barrierIndex)) {
                barrierIndexList.Add(barrierIndex);
            }
        }

        return barrierIndexList;
    }

    /// <summary>
    /// Resets Info and calls Remove on the tile; the dictionary entry stays for the caller to
    /// delete.
    /// </summary>
    private void RemoveBarrierFromSquare(SquareIndex index) {
        boardData[index.x][index.y].info = BoardSquareData.Info.Empty;

        string key = index.x + "_" + index.y;
        BarrierTile barrier = barrierTileDictionary[key];
        barrier.Remove();
    }

    /// <summary>
    /// A square already marked Spikes is skipped; otherwise a tile is spawned, recorded and the
    /// cell's Info replaced.
    /// </summary>
    public void AddSpikesToSquare(SquareIndex index) {
        if (!HasSquareSpikes(index)) {
            SpikesTile spikes = Instantiate(spikesTilePrefab).GetComponent<SpikesTile>();
            spikes.Init(index);
            spikes.transform.position = IndexToWorld(index);

            string key = index.x + "_" + index.y;
            spikesTileDictionary.Add(key, spikes);

            boardData[index.x][index.y].info = BoardSquareData.Info.Spikes;
        }
    }

    /// <summary>
    /// Removes spikes of both sides, with the same collect-then-remove pattern as
    /// RemoveBarrierTiles.
    /// </summary>
    public void RemoveSpikesTiles() {
        List<string> keyToRemoveList = new List<string>();
        foreach (var keyValue in spikesTileDictionary) {
            keyToRemoveList.Add(keyValue.Key);
            RemoveSpikesFromSquare(keyValue.Value.index);
        }

        foreach (string key in keyToRemoveList) {
            spikesTileDictionary.Remove(key);
        }
    }

    /// <summary>
    /// Leaves the dictionary entry in place; the caller removes the key, as RemoveSpikesTiles does.
    /// </summary>
    public void RemoveSpikesFromSquare(SquareIndex index) {
        boardData[index.x][index.y].info = BoardSquareData.Info.Empty;

        string key = index.x + "_" + index.y;
        SpikesTile spikes = spikesTileDictionary[key];
        Destroy(spikes.gameObject);
    }

    /// <summary>
    /// Reads only Info, without a bounds check; the cell's player field is not consulted.
    /// </summary>
    public bool CanPlayerMoveToIndex(SquareIndex index) {
        return boardData[index.x][index.y].info != BoardSquareData.Info.Player
            && boardData[index.x][index.y].info != BoardSquareData.Info.Barrier;
    }

    public bool IsGoalPostIndex(SquareIndex index, bool isTeamOnLeft) {
        SquareIndex upperIndex = boardConfig.RetrievePostSquareIndex(false, isTeamOnLeft);
        SquareIndex lowerIndex = boardConfig.RetrievePostSquareIndex(true, isTeamOnLeft);

        return index == upperIndex || index == lowerIndex;
    }

    /// <summary>
    /// AI shots draw from the AI pool, all others from the user pool.
    /// </summary>
    public bool HasBallHitPost(bool isAI) {
        if (isAI) {
            return aiHitPostRandomPool.Next();
        }

        return userHitPostRandomPool.Next();
    }

    /// <summary>
    /// True only when every on-board orthogonal neighbour, invalid ones included, holds an
    /// opponent, so edge squares need fewer. Example: a corner square is blocked by two opponents.
    /// </summary>
    public bool IsIndexBlocked(SquareIndex index, Team opponentTeam) {
        List<SquareIndex> indexList = RetrieveAdjacentIndexList(index, 1, false, true);
        foreach (var adjacentIndex in indexList) {
            Player opponentPlayer = RetrievePlayerOnSquare(adjacentIndex);
            if (opponentPlayer == null || opponentPlayer.team != opponentTeam) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// First field player fully surrounded by opponents, or null when none is.
    /// </summary>
    public Player RetrieveBlockedPlayerInTeam(Team team) {
        for (int i = 0; i < team.FieldPlayerList.Count; i++) {
            Player player = team.FieldPlayerList[i];
            if (IsIndexBlocked(player.index, team.opponentTeam)) {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// Created in Init from GameConfig probabilities and drawn by HasBallHitPost.
    /// </summary>
    private RandomPool userHitPostRandomPool;
    private RandomPool aiHitPostRandomPool;
    #endregion

    public bool HasBarrier {
        get {
            // True while any barrier of either side is placed.
            return barrierTileDictionary.Count > 0;
        }
    }

    [HideInInspector]
    public Ball ball;

    /// <summary>
    /// Index 0 is used for the isTeamOnLeft case and index 1 for the other.
    /// </summary>
    public Goal[] goals;

    public GameObject sunFlare;

    public Transform regularCameraPosition;
    public Transform zoomCameraPosition;
}
