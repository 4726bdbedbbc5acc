/*
 * Holds one side of a match: its players and configs, ball possession, the per-turn tackle budget,
 * substitutions left, and logs of goals, used abilities and inflicted statuses for later queries.
 * Turn calls and isAI go through teamController, which must be assigned before they are used.
 * opponentTeam must be set before GiveBall. Field players are those with a positive formation
 * index, while the keeper is held separately in GK. CalculatePlayerListMatchExp pools half of each
 * player's match experience and shares it out.
 */
using System.Linq;

/// <summary>
/// One record per ability use; the same pair can be added any number of times.
/// </summary>
public struct UsedAbilityData
{
    public string playerId;
    public string abilityId;

    public UsedAbilityData(string playerId, string abilityId)
    {
        this.playerId = playerId;
        this.abilityId = abilityId;
    }
}

/// <summary>
/// One record per status landing on a player; HasBeenInflictedStatus checks only the status id.
/// </summary>
public struct InflictedStatusData
{
    public string playerId;
    public string statusId;

    public InflictedStatusData(string playerId, string statusId)
    {
        this.playerId = playerId;
        this.statusId = statusId;
    }
}

public class Team
{
    /// <summary>
    /// Raised only by UpdateNumTackles. The constructor and ResetMoves set the count without
    /// raising it.
    /// </summary>
    public event System.Action<int> OnNumTacklesChange;

    private Player m_gk;

    private Match match;
    private Board board;

    public TeamConfig teamConfig;
    public Team opponentTeam;
    public TeamController teamController;

    /// <summary>
    /// One entry per goal, so its length is the score.
    /// </summary>
    private System.Collections.Generic.List<GoalData> goalList;
    private System.Collections.Generic.List<UsedAbilityData> usedAbilityList;
    private System.Collections.Generic.List<InflictedStatusData> inflictedStatusList;

    public System.Collections.Generic.List<Player> playerList;
    /// <summary>
    /// The first playerList.Count entries are read as the configs of the players in playerList and
    /// the rest as the bench, as BenchPlayerConfigList shows.
    /// </summary>
    public System.Collections.Generic.List<PlayerConfig> playerConfigList;

    /// <summary>
    /// Null while the team lacks the ball; GiveBall clears the opponent's holder.
    /// </summary>
    public Player playerWithTheBall { get; private set; }
    public bool isTeamOnLeft { get; private set; }
    public bool useAwayKit;

    /// <summary>
    /// Tackles left this turn, refilled to GameConfig.NumTacklesPerTurn at construction and in
    /// ResetMoves.
    /// </summary>
    public int numTackles { get; private set; }
    public int numAvailableSubs;

    public Team(Match match, Board board, TeamConfig teamConfig)
    {
        this.match = match;
        this.board = board;
        this.teamConfig = teamConfig;

        this.playerList = new System.Collections.Generic.List<Player>();
        this.playerConfigList = new System.Collections.Generic.List<PlayerConfig>();

        this.goalList = new System.Collections.Generic.List<GoalData>();
        this.usedAbilityList = new System.Collections.Generic.List<UsedAbilityData>();
        this.inflictedStatusList = new System.Collections.Generic.List<InflictedStatusData>();

        numTackles = GameConfig.NumTacklesPerTurn;
        numAvailableSubs = match.matchConfig.NumPlayerSubs;
    }

    public bool hasTheBall
    {
        get { return playerWithTheBall != null; }
    }

    public void StartTurn()
    {
        // The controller's StartTurn runs before moves and the tackle count are reset.
        teamController.StartTurn();
        ResetMoves();
    }

    /// <summary>
    /// true adds the finished action to the controller's per-turn action tally.
    /// </summary>
    public void ResumeTurn(bool increaseActionNumber)
    {
        teamController.StartNextMove(increaseActionNumber);
    }

    public void ResetMoves()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].ResetMoves();
        }
        numTackles = GameConfig.NumTacklesPerTurn;
    }

    /// <summary>
    /// Resets each player's moves but not numTackles, which ResetMoves restores at the next
    /// StartTurn.
    /// </summary>
    public void EndTurn()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            playerList[i].ResetMoves();
        }

        teamController.EndTurn();
    }

    public void AddPlayer(Player player)
    {
        playerList.Add(player);
    }

    public void RemovePlayerList()
    {
        playerList.Clear();
    }

    public bool isPlayerMine(Player player)
    {
        // Matches by reference within playerList.
        return playerList.Contains(player);
    }

    public System.Collections.Generic.List<Player> RetrievePlayerListOnDefenceLine()
    {
        return playerList.Where(RuleManager.IsOnDefenceLine).ToList();
    }

    public System.Collections.Generic.List<Player> RetrievePlayerListByZone(Board.Zone zone)
    {
        // Each zone is computed relative to the player's own team side.
        return playerList.Where(p => board.RetrieveBoardZone(p.index, p.team.isTeamOnLeft) == zone).ToList();
    }

    /// <summary>
    /// Returns the first config with a matching id, or null if none matches.
    /// </summary>
    public PlayerConfig RetrievePlayerConfigById(string playerId)
    {
        for (int i = 0; i < playerConfigList.Count; i++)
        {
            PlayerConfig playerConfig = playerConfigList[i];
            if (playerConfig.id == playerId)
            {
                return playerConfig;
            }
        }
        return null;
    }

    public System.Collections.Generic.List<Player> retrievePlayerListByFormationPosition(string positionId)
    {
        return playerList.Where(p => p.playerConfig.formationPositionId == positionId).ToList();
    }

    /// <summary>
    /// The opponent is cleared first, so these calls never leave both teams holding the ball. The
    /// player is not checked against playerList.
    /// </summary>
    public void GiveBall(Player player)
    {
        opponentTeam.RemoveBall();
        playerWithTheBall = player;
    }

    public void RemoveBall()
    {
        playerWithTheBall = null;
    }

    public void userControllerEndTurn()
    {
        teamController.EndTurn();
    }

    public void setTeamOnLeft(bool isOnLeft)
    {
        isTeamOnLeft = isOnLeft;
    }

    public void UpdateNumTackles(int numTackles)
    {
        this.numTackles = numTackles;
        if (OnNumTacklesChange != null) OnNumTacklesChange(numTackles);
    }

    public void AddGoal(Player player, AbilityData shootAbilityData, Match match)
    {
        // Stored time is duration minus match.time, truncated: 90 and 32.7 give 57.
        int time = (int)(match.matchConfig.duration - match.time);
        goalList.Add(new GoalData(player.playerConfig.FullName, shootAbilityData.id, match.CurrentHalfId, time));
    }

    public void AddPKGoal(Player player, AbilityData shootAbilityData)
    {
        // Penalty goals are tagged with GoalId.pkGoal and time 0 instead of a half id, so they
        // count toward Score but not toward a half in RetrieveGoalListScoredInHalf.
        goalList.Add(new GoalData(player.playerConfig.FullName, shootAbilityData.id, GoalId.pkGoal, 0));
    }

    public void AddUsedAbility(string playerId, string abilityId)
    {
        usedAbilityList.Add(new UsedAbilityData(playerId, abilityId));
    }

    public void AddInflictedStatus(string playerId, string statusId)
    {
        inflictedStatusList.Add(new InflictedStatusData(playerId, statusId));
    }

    /// <summary>
    /// Mirrors only the stored start and regular positions; current squares and isTeamOnLeft are
    /// left untouched.
    /// </summary>
    public void SwapFieldSide()
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            Player player = playerList[i];
            player.playerConfig.startPositionIndex = board.InverseIndex(player.playerConfig.startPositionIndex);
            player.playerConfig.regularPositionIndex = board.InverseIndex(player.playerConfig.regularPositionIndex);
        }
    }

    /// <summary>
    /// Scans field players from last to first and returns the last one who can act. If none can, it
    /// logs an error and returns null.
    /// </summary>
    public Player RetrieveKickOffPlayer()
    {
        for (int i = FieldPlayerList.Count - 1; i >= 0; --i)
        {
            Player player = FieldPlayerList[i];
            if (player.CanPerformAction)
            {
                return player;
            }
        }

        UnityEngine.Debug.LogError("There is no player available for kick off.");
        return null;
    }

    /// <summary>
    /// Takes the last field player without checks; an empty field list makes the index negative and
    /// the list throws.
    /// </summary>
    public Player RetrieveTopFW()
    {
        return FieldPlayerList[FieldPlayerList.Count - 1];
    }

    /// <summary>
    /// Strict greater-than keeps the first of tied players. Because the maximum starts at 0, the
    /// first field player is returned when every value is 0 or less.
    /// </summary>
    public Player RetrievePlayerWithHighestParam(string paramId)
    {
        int maxParam = 0;
        Player designatedPlayer = FieldPlayerList[0];
        foreach (Player player in FieldPlayerList)
        {
            int param = player.RetrieveParam(paramId);
            if (param > maxParam)
            {
                maxParam = param;
                designatedPlayer = player;
            }
        }
        return designatedPlayer;
    }

    public Player GK
    {
        get { return m_gk; }
        set { m_gk = value; }
    }

    public bool isAI
    {
        get { return teamController.isAI; }
    }

    /// <summary>
    /// Builds a new filtered list on every read.
    /// </summary>
    public System.Collections.Generic.List<Player> FieldPlayerList
    {
        get
        {
            return playerList.Where(p => p.playerConfig.playerCondition.formationIndex > 0).ToList();
        }
    }

    /// <summary>
    /// With 16 configs and 11 players this returns entries 11 to 15. GetRange throws if playerList
    /// outnumbers playerConfigList.
    /// </summary>
    public System.Collections.Generic.List<PlayerConfig> BenchPlayerConfigList
    {
        get
        {
            int firstIndex = playerList.Count;
            int listCount = playerConfigList.Count - playerList.Count;
            return playerConfigList.GetRange(firstIndex, listCount);
        }
    }

    public int Score
    {
        get { return goalList.Count; }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<GoalData> GoalList
    {
        // A read-only view of the live list, so later goals show up in it.
        get { return goalList.AsReadOnly(); }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<UsedAbilityData> UsedAbilityList
    {
        get { return usedAbilityList.AsReadOnly(); }
    }

    public System.Collections.Generic.List<GoalData> RetrieveGoalListScoredInHalf(string matchHalfId)
    {
        System.Collections.Generic.List<GoalData> result = new System.Collections.Generic.List<GoalData>();
        for (int i = 0; i < goalList.Count; ++i)
        {
            GoalData goalData = goalList[i];
            if (goalData.goalId == matchHalfId)
            {
                result.Add(goalData);
            }
        }

        return result;
    }

    public bool HasScoreWithAbility(string abilityId)
    {
        for (int i = 0; i < goalList.Count; ++i)
        {
            if (goalList[i].abilityId == abilityId)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasUsedAbility(string abilityId)
    {
        for (int i = 0; i < usedAbilityList.Count; ++i)
        {
            if (usedAbilityList[i].abilityId == abilityId)
            {
                return true;
            }
        }

        return false;
    }

    public bool HasBeenInflictedStatus(string statusId)
    {
        for (int i = 0; i < inflictedStatusList.Count; ++i)
        {
            if (inflictedStatusList[i].statusId == statusId)
            {
                return true;
            }
        }
        return false;
    }

    public System.Collections.Generic.List<PlayerConfig> RetrievePlayersWithMatchExpAndTp()
    {
        // Players who earned any experience or TP this match, bench and substituted players
        // included.
        return playerConfigList.Where(p => p.playerCondition.matchExp > 0 || p.playerCondition.matchTp > 0).ToList();
    }

    /// <summary>
    /// Eligible players are those with matchExp, current field players, the keeper, and anyone
    /// substituted. Half of every positive matchExp is pooled and split evenly among them, and each
    /// keeps half their own. Example: 40, 20 and two eligible players at 0 give a pool of 30 and a
    /// share of 7.5, so the results are 27, 17, 7 and 7.
    /// </summary>
    public void CalculatePlayerListMatchExp()
    {
        float totalExp = 0;
        System.Collections.Generic.List<PlayerConfig> activePlayerConfigList = FieldPlayerList.Select(p => p.playerConfig).ToList();
        System.Collections.Generic.List<PlayerConfig> otherPlayerConfigList = new System.Collections.Generic.List<PlayerConfig>();

        // GK must be set; adding it lets the keeper share the pool even without experience.
        activePlayerConfigList.Add(GK.playerConfig);
        for (int i = 0; i < playerConfigList.Count; ++i)
        {
            PlayerConfig playerConfig = playerConfigList[i];

            if (playerConfig.playerCondition.matchExp > 0)
            {
                totalExp += (playerConfig.playerCondition.matchExp / 2f);
                otherPlayerConfigList.Add(playerConfig);
            }
            else if (activePlayerConfigList.Contains(playerConfig) || playerConfig.playerCondition.hasBeenSubstituted)
            {
                otherPlayerConfigList.Add(playerConfig);
            }
        }

        // With no eligible players the loop below does not run.
        float equalPortion = totalExp / otherPlayerConfigList.Count;
        for (int i = 0; i < otherPlayerConfigList.Count; ++i)
        {
            PlayerConfig playerConfig = otherPlayerConfigList[i];
            float half = playerConfig.playerCondition.matchExp / 2;
            playerConfig.playerCondition.SetMatchExp((int)(equalPortion + half));
        }
    }

    public bool CanTackle
    {
        // The team not acting can always tackle; the acting team needs tackles left.
        get { return match.currentTeam != this || numTackles > 0; }
    }

    /// <summary>
    /// Counts field players with a disabling status or a red card; each counts once even if both
    /// apply.
    /// </summary>
    public int NumDisabledPlayers
    {
        get
        {
            int count = 0;
            for (int i = 0; i < FieldPlayerList.Count; ++i)
            {
                Player player = FieldPlayerList[i];
                if (player.playerConfig.playerCondition.statusManager.HasDisablingStatus() || player.HasRedCard)
                {
                    ++count;
                }
            }

            return count;
        }
    }

    public bool CanHaveMoreDisabledPlayers
    {
        get
        {
            // Another player may be disabled only while the count is strictly below the mode's
            // limit.
            if (match.matchConfig.gameMode == GameMode.SevenASide) return NumDisabledPlayers < GameConfig.MaxDisabledPlayers_SevenASide;
            return NumDisabledPlayers < GameConfig.MaxDisabledPlayers_ElevenASide;
        }
    }
}
