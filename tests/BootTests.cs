/*
 * Checks the boot sequence. After GameBoot.Fresh and GameBoot.Boot, the platform is authenticated,
 * each data store reports loaded, the language is English and Boot returns the Main scene name. A
 * story save slot written before a second Boot is still found afterwards, while the other slots
 * stay empty.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void InitialiseLoadsEverythingThenTheMainScene()
    {
        GameBoot.Fresh();

        Assert.Equal("Main", GameBoot.Boot());
        Assert.True(Singleton<PlatformManager>.Instance.IsAuthenticated);
        Assert.True(Singleton<GameDataManager>.Instance.hasLoaded);
        Assert.True(Singleton<SettingsStore>.Instance.hasLoaded);
        Assert.True(Singleton<TournamentDataManager>.Instance.hasLoaded);
        Assert.True(Singleton<LeagueDataManager>.Instance.hasLoaded);
        Assert.Equal("English", Singleton<LanguageManager>.Instance.currentLanguage);
    }

    [Fact]
    public void AStorySlotSavedIsFoundAfterANewBootAndTheOthersAreEmpty()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        Singleton<GameDataManager>.Instance.CreateGameSaveData("GameSave02");

        // Boot runs here without Fresh, so the slot can only be found if it was read back from
        // what the first boot saved.
        GameBoot.Boot();

        GameDataManager gameData = Singleton<GameDataManager>.Instance;
        Assert.True(gameData.CheckGameDataExists("GameSave02"));
        Assert.False(gameData.CheckGameDataExists("GameSave01"));
        Assert.False(gameData.CheckGameDataExists("GameSave03"));
    }
}
