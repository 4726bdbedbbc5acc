/*
 * Tests that a new story slot survives a reboot unchanged and that equipping items, earning TP and
 * gaining experience update the stored player data. NewStory builds the slot through the same
 * static store calls the team menu uses, and every test begins with it, so all tests share the one
 * slot named by Slot. Json serialises the slot's in-memory GameSaveData, so two of its strings can
 * be compared to check the whole slot at once. The tests that read data back call GameBoot.Boot
 * after storing, so they read what was saved, not only what sits in memory.
 */
using System.Collections.Generic;
using System.Json;
using System.Linq;
using Xunit;

public class StorySaveTests
{
    /// <summary>
    /// Every store and retrieve call in these tests names this slot explicitly, and NewStory points
    /// GameConfig.gameSaveId at it too.
    /// </summary>
    const string Slot = "GameSave02";

    /// <summary>Boots and stores a new team the way CreateTeamMenu.CreateSaveData does.</summary>
    internal static void NewStory()
    {
        // Booting comes first, so the slot is created and filled only after the boot has run.
        GameBoot.Fresh();
        GameBoot.Boot();
        GameConfig.gameSaveId = Slot;
        // Creates the entry that Json later reads from gameSaveDataDictionary[Slot].
        Singleton<GameDataManager>.Instance.CreateGameSaveData(Slot);

        UserDataStore.StorePlayerName(Slot, UserDataIds.captainFirstName, false, "Kenta");
        UserDataStore.StorePlayerName(Slot, UserDataIds.captainLastName, false, "Mori");
        // The two formation keys are a tournament id joined to the formation key, so each
        // tournament keeps its own formation: the second test reads 312 back for the national cup
        // and 442 for the world cup.
        var values = new Dictionary<string, string> {
            { UserDataIds.teamName, "Ganbare FC" }, { UserDataIds.teamKitId, KitId.Kit03 }, { UserDataIds.teamKitColor01, "C81932" },
            { UserDataIds.teamKitColor02, "FFFFFF" }, { UserDataIds.teamKitColor03, "202020" }, { UserDataIds.captainHairId, "Hair02" },
            { UserDataIds.captainHairColor, "202020" }, { UserDataIds.captainSkinColor, "FFDBAC" }, { UserDataIds.captainFaceId, "Face_02" },
            { UserDataIds.teamEmblemBaseId, "Base01" }, { UserDataIds.teamEmblemBaseColor, "1E64C8" }, { UserDataIds.teamEmblemTopId, "Top01" },
            { UserDataIds.teamEmblemTopColor01, "FAC800" }, { UserDataIds.teamEmblemTopColor02, "FFFFFF" }, { UserDataIds.teamEmblemCenterId, "Center01" },
            { UserDataIds.teamEmblemBottomId, "Bottom01" }, { UserDataIds.teamEmblemBottomColor, "323232" },
            { TournamentId.NationalCup + UserDataIds.teamFormationId, FormationId.Formation_312 },
            { TournamentId.WorldCup + UserDataIds.teamFormationId, FormationId.Formation_442 } };
        foreach (var value in values) UserDataStore.StoreValue(Slot, value.Key, value.Value, false);

        // Stores the first match, which the first test reads back as the current match id.
        UserDataStore.StoreMatchData(Slot, MatchDatabase.RetrieveMatchData("nationalCupGroupRound1"));
        // Only the national cup gets a player list here; the second test creates the world cup
        // list itself after rebooting.
        UserDataStore.CreatePlayerDataListForTournament(Slot, TournamentId.NationalCup);
        // Saves the slot so that a later GameBoot.Boot can read it back.
        UserDataStore.Save(Slot);
    }

    static IEnumerable<string> UserPlayerIds(string tournamentId)
    {
        // Ordered by formationIndex so the result can be compared in order with a team's player
        // list; the sequence is lazy and runs when it is enumerated.
        return UserPlayerDatabase.RetrieveUserPlayerDataListByTournament(tournamentId).OrderBy(p => p.formationIndex).Select(p => p.playerId);
    }

    static string Json()
    {
        // Serialises the slot as typeof(GameSaveData), so equal strings before and after a boot
        // mean every serialised field read back equal.
        return JsonSerializer.Serialize(typeof(GameSaveData), Singleton<GameDataManager>.Instance.gameSaveDataDictionary[Slot]);
    }

    [Fact]
    public void ANewStoryIsReadBackEqualAfterANewBootAndDeletingItEmptiesTheSlot()
    {
        // After the story is built, a bool and a small negative float are stored with the flag set
        // to true, and the snapshot is taken only after those two extra values are in.
        NewStory();
        UserDataStore.StoreValue(Slot, UserDataIds.HasShownTackleMatchTutorial, true);
        UserDataStore.StoreValue(Slot, "storedFloat", -2.5e-5f, true);
        string saved = Json();

        GameBoot.Boot();

        Assert.Equal(saved, Json());
        Assert.True(UserDataStore.RetrieveValue<bool>(Slot, UserDataIds.HasShownTackleMatchTutorial));
        // A float such as -2.5e-5 checks that the value reads back exactly, not merely close.
        Assert.Equal(-2.5e-5f, UserDataStore.RetrieveValue<float>(Slot, "storedFloat"));
        Assert.Equal("nationalCupGroupRound1", UserDataStore.RetrieveUserCurrentMatchId(Slot));
        Assert.Equal("Kenta", UserDataStore.RetrievePlayerConfig(Slot, "captain").FirstName);
        // A key that was never stored reads as 0 through the typed read and as the string "0"
        // through the raw read.
        Assert.Equal(0, UserDataStore.RetrieveValue<int>(Slot, "neverStored"));
        Assert.Equal("0", Singleton<GameDataManager>.Instance.RetrieveUserData(Slot, "neverStored"));

        // Deletes the slot and boots again, so the check runs against what the boot finds, not
        // against the in-memory dictionary.
        Singleton<GameDataManager>.Instance.DeleteGameData(Slot);
        GameBoot.Boot();

        Assert.False(Singleton<GameDataManager>.Instance.CheckGameDataExists(Slot));
    }

    [Fact]
    public void TheUserTeamIsTheNewTeamForTheNationalCupAndJapanForTheWorldCup()
    {
        NewStory();
        GameBoot.Boot();

        TeamConfig nationalCup = UserDataStore.RetrieveUserTeamConfig(Slot, TournamentId.NationalCup);
        Assert.True(nationalCup.isUserTeam);
        Assert.Equal("Ganbare FC", nationalCup.name);
        Assert.Equal(KitId.Kit03, nationalCup.kitId);
        Assert.Equal(FormationId.Formation_312, nationalCup.formationId);
        Assert.Equal("Center01", nationalCup.emblemData.centerId);
        Assert.Equal(UserPlayerIds(TournamentId.NationalCup), TeamConfigDatabase.RetrieveTeamPlayerList(nationalCup, TournamentId.NationalCup).Select(p => p.id));

        // The world cup list is created only now, after the reboot, and the user team it yields is
        // Japan with the formation stored for that tournament.
        UserDataStore.CreatePlayerDataListForTournament(Slot, TournamentId.WorldCup);
        TeamConfig worldCup = UserDataStore.RetrieveUserTeamConfig(Slot, TournamentId.WorldCup);
        Assert.Equal(TeamId.Japan, worldCup.id);
        Assert.True(worldCup.isUserTeam);
        Assert.Equal(FormationId.Formation_442, worldCup.formationId);
        Assert.Equal(UserPlayerIds(TournamentId.WorldCup), TeamConfigDatabase.RetrieveTeamPlayerList(worldCup, TournamentId.WorldCup).Select(p => p.id));
        worldCup.isUserTeam = false; // the database's cached Japan is changed in place; later tests expect the plain team
    }

    [Fact]
    public void EquippingAStatItemRaisesTheParamAndUnequippingLowersItAgain()
    {
        NewStory();
        // Takes the first stat item: value1 names the param it changes and value2 holds the
        // amount, parsed as an int below.
        ItemData item = ItemDatabase.RetrieveItemDataList().First(i => i.action == ItemActionId.stat);
        // The baseline param is read with the same arguments as both later reads, so the only
        // difference between them is the item.
        int param = UserDataStore.RetrievePlayerConfig(Slot, "captain").playerCondition.RetrieveParam(item.value1, 0, 50, 1);

        ItemStore.EquipItem(Slot, "captain", item.id, item.type);
        Assert.Equal(param + int.Parse(item.value2), UserDataStore.RetrievePlayerConfig(Slot, "captain").playerCondition.RetrieveParam(item.value1, 0, 50, 1));
        // While the item is equipped, its in-use count for this slot is exactly 1.
        Assert.Equal(1, UserDataStore.RetrieveInUseItemCount(Slot, item.id));

        ItemStore.UnequipItem(Slot, "captain", item.type);
        Assert.Equal(param, UserDataStore.RetrievePlayerConfig(Slot, "captain").playerCondition.RetrieveParam(item.value1, 0, 50, 1));
        Assert.Null(ItemStore.RetrieveEquippedItem(Slot, "captain", item.type));

        // For each support item in turn, HasWeatherProtection must be true only for the protection
        // equal to its value1 and false for the other one. Each item is unequipped before the next
        // is equipped, so protections never pile up.
        var protections = new[] { ItemProtectionId.rainProtection, ItemProtectionId.heatProtection };
        foreach (ItemData support in ItemDatabase.RetrieveItemDataList().Where(i => i.action == ItemActionId.support))
        {
            ItemStore.EquipItem(Slot, "captain", support.id, support.type);
            PlayerCondition condition = UserDataStore.RetrievePlayerConfig(Slot, "captain").playerCondition;
            Assert.All(protections, p => Assert.Equal(p == support.value1, condition.HasWeatherProtection(p)));
            ItemStore.UnequipItem(Slot, "captain", support.type);
        }
    }

    [Fact]
    public void TpEarnedInMatchesTeachesTheAbilityOfAnEquippedItem()
    {
        NewStory();
        // Picks the first item that grants an ability the captain does not already have, so the
        // HasAbility check inside the loop can only pass because of the equipped item.
        ItemData item = ItemDatabase.RetrieveItemDataList().First(i => i.HasAbility && !UserDataStore.RetrievePlayerConfig(Slot, "captain").playerCondition.HasAbility(i.value1, true));
        int abilityTp = AbilityDatabase.RetrieveAbilityData(item.value1).tp;
        ItemStore.EquipItem(Slot, "captain", item.id, item.type);

        // Two matches, each adding abilityTp - 1. With abilityTp 10, the first match leaves 9 and
        // the second gives Min(18, 10) = 10, so the stored TP stops at the ability's cost.
        for (int match = 1; match <= 2; match++)
        {
            PlayerConfig captain = UserDataStore.RetrievePlayerConfig(Slot, "captain");
            Assert.True(captain.playerCondition.HasAbility(item.value1, true));
            captain.playerCondition.AddTp(abilityTp - 1);
            PlayerAbilityStore.UpdatePlayerListTP(Slot, new List<PlayerConfig> { captain });
            Assert.Equal(System.Math.Min(match * (abilityTp - 1), abilityTp), PlayerAbilityStore.RetrieveUserPlayerAbility(Slot, "captain", item.value1).playerTp);
        }

        // Once its TP reaches the cost, the ability counts as learned.
        UserPlayerAbility learned = PlayerAbilityStore.RetrieveUserPlayerAbility(Slot, "captain", item.value1);
        Assert.True(learned.IsLearned);
        Assert.Equal(abilityTp, learned.playerTp);
        ItemStore.UnequipItem(Slot, "captain", item.type);
        // After the item is removed the captain still has the ability, because it was learned.
        Assert.True(UserDataStore.RetrievePlayerConfig(Slot, "captain").playerCondition.HasAbility(item.value1, true));
    }

    [Fact]
    public void ExpFromAMatchRaisesTheLevelAndAStrongerOpponentGivesMore()
    {
        NewStory();
        TeamConfig team = UserDataStore.RetrieveUserTeamConfig(Slot, TournamentId.NationalCup);
        List<PlayerConfig> players = UserDataStore.RetrieveUserPlayerDataListByTournamentId(Slot, TournamentId.NationalCup);
        // The two players get the same base exp but different third arguments: the first its own
        // level, the second its level plus two.
        PlayerCondition first = players[0].playerCondition, second = players[1].playerCondition;
        int level = first.playerConditionData.RetrieveLevel(team.level, team.maxLevel);
        int maxSP = first.RetrieveMaxSP(team.level, team.maxLevel, team.statModifier);

        first.AddExp(team, 100, level);
        second.AddExp(team, 100, second.playerConditionData.RetrieveLevel(team.level, team.maxLevel) + 2);
        // At equal level the match exp equals the 100 given, and the higher value passed for the
        // second player must give it more.
        Assert.Equal(100, first.matchExp);
        Assert.True(second.matchExp > first.matchExp);
        // Writes the exp into the slot; the player is then read back from the store, not from the
        // local objects.
        UserDataStore.UpdatePlayerListExp(Slot, players);

        PlayerCondition after = UserDataStore.RetrievePlayerConfig(Slot, players[0].id).playerCondition;
        // The 100 exp must raise the first player exactly one level and raise its max SP.
        Assert.Equal(level + 1, after.playerConditionData.RetrieveLevel(team.level, team.maxLevel));
        Assert.True(after.RetrieveMaxSP(team.level, team.maxLevel, team.statModifier) > maxSP);
    }
}
