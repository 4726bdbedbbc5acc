/*
 * Boots the game on an empty save folder and checks the loaded data tables against each other.
 * Team configs, formations and player rows must agree. Every ability id constant must resolve to
 * an ability of the matching type, and the status and item tables must be complete. Localisation
 * must swap the action token for the button icon tag. The story matches must run 0 to 13, each
 * with three side quests. Each test calls Fresh and then Boot first, so every lookup reads the
 * tables that Initialise loaded during that boot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class DataTests
{
    [Fact]
    public void EveryTeamOfTeamIdHasItsPlayersAndFormation()
    {
        // Fresh gives this test a new save folder under the temp path; Boot then runs frames until
        // Initialise has switched to the Main scene, so the databases queried below are loaded.
        GameBoot.Fresh();
        GameBoot.Boot();

        // Both team lists are walked in one pass; which list a team came from decides the game
        // mode its config must declare.
        foreach (string teamId in TeamId.sevenASideTeamList.Concat(TeamId.elevenASideTeamList))
        {
            TeamConfig teamConfig = TeamConfigDatabase.RetrieveTeamConfig(teamId);
            // The formation is looked up with the team's own mode and formation id, so its place
            // count is the number of field players for that team.
            FormationData formation = FormationDatabase.RetrieveFormationData(teamConfig.gameMode, teamConfig.formationId);
            var rows = TeamPlayerDatabase.RetrieveTeamPlayerDataList(teamId);

            Assert.NotEmpty(teamConfig.name);
            Assert.Equal(TeamId.sevenASideTeamList.Contains(teamId) ? GameMode.SevenASide : GameMode.ElevenASide, teamConfig.gameMode);
            // Rows must carry formation indices 0, 1, 2 … in list order, with no gap or repeat; 12
            // rows must read 0 to 11.
            Assert.Equal(Enumerable.Range(0, rows.Count), rows.Select(r => r.formationIndex));
            // Rows past the formation's place count form the bench; their positions are checked
            // against the field players' positions.
            HasABenchOfEachPosition(rows.Select(r => r.playerId), formation.formationDataList.Count);
            // Single throws unless exactly one row is marked captain, and that row's player must
            // be the config's captainId.
            Assert.Equal(teamConfig.captainId, rows.Single(r => r.isCaptain).playerId);
            // Max SP is read at level 0 of 50 with modifier 1, in the same (level, maxLevel,
            // statModifier) order that MaxSP in MatchTests passes, and must be positive for every
            // squad player.
            Assert.All(rows, r => Assert.True(PlayersStore.RetrievePlayerConfig(r.playerId).playerCondition.RetrieveMaxSP(0, 50, 1) > 0));
        }

        // Exactly these four ids must appear across both modes together; sorting both sides
        // ignores order, but a duplicate or an extra id changes the count and fails.
        var formationIds = new[] { FormationId.Formation_312, FormationId.Formation_321, FormationId.Formation_442, FormationId.Formation_433 };
        Assert.Equal(formationIds.OrderBy(f => f), FormationDatabase.RetrieveFormationIdList(GameMode.SevenASide).Concat(FormationDatabase.RetrieveFormationIdList(GameMode.ElevenASide)).OrderBy(f => f));
        Assert.NotNull(PlayerConditionDatabase.RetrievePlayerConditionDataById("captain"));
        // The user's own squads are held to the same rules, with 7 field places in the national
        // cup and 11 in the world cup.
        foreach (var (tournamentId, numOnField) in new[] { (TournamentId.NationalCup, 7), (TournamentId.WorldCup, 11) })
        {
            var rows = UserPlayerDatabase.RetrieveUserPlayerDataListByTournament(tournamentId);
            Assert.Equal(Enumerable.Range(0, rows.Count), rows.Select(r => r.formationIndex));
            HasABenchOfEachPosition(rows.Select(r => r.playerId), numOnField);
        }
    }

    /// <summary>The players past the field places fit the bench's 5 places and hold each position of those on the field.</summary>
    static void HasABenchOfEachPosition(IEnumerable<string> squad, int numOnField)
    {
        var positions = squad.Select(id => PlayersStore.RetrievePlayerConfig(id).position).ToList();
        // The bench is the squad minus the field places and must hold 1 to 5 players; 12 players
        // on a 7-place field leave 5.
        Assert.InRange(positions.Count - numOnField, 1, 5);
        // Superset takes the field positions as the expected superset of the bench positions, so
        // every position found on the bench must also occur among the field players; duplicates
        // collapse in the sets.
        Assert.Superset(positions.Take(numOnField).ToHashSet(), positions.Skip(numOnField).ToHashSet());
    }

    [Fact]
    public void TheAbilitiesStatusesAndItemsTheCodeNamesAreInTheirTables()
    {
        GameBoot.Fresh();
        GameBoot.Boot();

        // Each id constants class is paired with the ability type its ids must resolve to; SkillId
        // ids must be of type Ability.
        var idClasses = new[] { (typeof(MoveId), AbilityType.Move), (typeof(PassId), AbilityType.Pass), (typeof(ShootId), AbilityType.Shoot),
            (typeof(TackleId), AbilityType.Tackle), (typeof(DribbleId), AbilityType.Dribble), (typeof(SaveId), AbilityType.Save), (typeof(SkillId), AbilityType.Ability) };
        foreach (var (idClass, abilityType) in idClasses)
        {
            // Every public static field is read through reflection and cast to a string id, so
            // these classes may only hold string fields.
            foreach (FieldInfo field in idClass.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                AbilityData ability = AbilityDatabase.RetrieveAbilityData((string)field.GetValue(null));
                Assert.Equal(abilityType, ability.type);
                Assert.NotEmpty(ability.name);
                Assert.NotEmpty(ability.description);
            }
        }

        // None is skipped; every other enum value must have a status entry whose id is that same
        // value.
        foreach (StatusEffect status in Enum.GetValues(typeof(StatusEffect)).Cast<StatusEffect>().Where(s => s != StatusEffect.None))
        {
            Assert.Equal(status, StatusDatabase.RetrieveStatusData(status).id);
        }

        foreach (ItemData item in ItemDatabase.RetrieveItemDataList())
        {
            Assert.Contains(item.type, new[] { ItemTypeId.boots, ItemTypeId.gloves, ItemTypeId.accessories });
            Assert.NotEmpty(item.name);
            Assert.NotEmpty(item.description);
            // value1 is an ability id for items that grant an ability, and a stat key for stat
            // items; that key must be present in the linear progression table.
            if (item.HasAbility) Assert.NotNull(AbilityDatabase.RetrieveAbilityData(item.value1));
            if (item.action == ItemActionId.stat) Assert.True(ParameterProgression.LinearFunction.ContainsKey(item.value1));
        }
    }

    [Fact]
    public void RetrieveGivesTheEnglishTextWithTheActionTokenReplaced()
    {
        GameBoot.Fresh();
        GameBoot.Boot();

        // The stored English text holds a token for the action button, which Retrieve replaces
        // with the gamepad icon sprite tag for Button1.
        Assert.Equal("Choose where to shoot and press " + GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Button1) + " to kick.",
            LocalisationManager.Retrieve("pkShootDescription"));
        // An unknown key yields an empty string.
        Assert.Equal(string.Empty, LocalisationManager.Retrieve("noSuchKey"));
    }

    [Fact]
    public void TheStoryMatchesEndAtIndexSixAndThirteenWithThreeSideQuestsEach()
    {
        GameBoot.Fresh();
        GameBoot.Boot();

        var matches = MatchDatabase.RetrieveMatchDataList();
        // National cup indices top out at 6 and world cup ones at 13; with the next check, the 14
        // matches hold each index from 0 to 13 exactly once.
        Assert.Equal(6, matches.Where(m => m.tournamentId == TournamentId.NationalCup).Max(m => m.index));
        Assert.Equal(13, matches.Where(m => m.tournamentId == TournamentId.WorldCup).Max(m => m.index));
        Assert.Equal(Enumerable.Range(0, 14), matches.Select(m => m.index).OrderBy(i => i));
        Assert.Equal(0, MatchDatabase.RetrieveMatchData("nationalCupGroupRound1").index);

        foreach (MatchData match in matches)
        {
            // Each match's mode must equal the mode of the team it is played against.
            Assert.Equal(match.gameMode, TeamConfigDatabase.RetrieveTeamConfig(match.teamId).gameMode);
            var sideQuests = SideQuestDatabase.RetrieveSideQuestDataList(match.id);
            Assert.Equal(3, sideQuests.Count);
            Assert.All(sideQuests, q => Assert.NotEmpty(q.desc));
            // The item slots of each side quest are gathered; "none" marks an empty slot and is
            // skipped, and every other id must be in the item table.
            Assert.All(sideQuests.SelectMany(q => new[] { q.itemId1, q.itemId2 }).Where(i => i != "none"), i => Assert.NotNull(ItemDatabase.RetrieveItemData(i)));
        }
    }
}
