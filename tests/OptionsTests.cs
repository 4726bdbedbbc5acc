/*
 * Drives the options menu through its buttons and checks that each choice reaches the code that
 * reads it. OpenOptions boots, gives the app a main menu prefab and an options menu resource,
 * creates the app, runs a frame and clicks the options button. The first test picks settings from
 * default data, then boots again from what was stored and plays a World Cup match to read the
 * difficulty and camera mode. The second test mutes music and sound effects separately.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests
{
    /// <summary>Boots with what is saved so far, starts on the main menu and opens Options from it.</summary>
    private static OptionsMenu OpenOptions()
    {
        GameBoot.Boot();
        UIMenuDatabase.Instance.mainMenuPrefab = Prefabs.Make<MainMenu>().gameObject;
        Resources.Register("Menus/OptionsMenu", Prefabs.Make<OptionsMenu>().gameObject);
        // Reading App.Instance only creates the app. The prefab and the resource are set first,
        // and the frame then lets it open the main menu.
        _ = App.Instance;
        Host.Frame();
        // Prefabs.Make leaves a live MainMenu of its own, so the "(Clone)" suffix picks the copy
        // the app opened. Single fails if there is none or more than one.
        Object.FindObjectsOfType<MainMenu>().Single(menu => menu.gameObject.name.EndsWith("(Clone)")).optionsButton.button.onClick.Invoke();
        return Object.FindObjectsOfType<OptionsMenu>().Single(menu => menu.gameObject.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void HardAndManualChosenInOptionsAreWhatTheStoryMatchAndTheCameraReadAfterANewBoot()
    {
        // Fresh runs before the boot in OpenOptions, so the menu opens on default settings, which
        // is why Normal is expected.
        GameBoot.Fresh();
        OptionsMenu options = OpenOptions();
        Assert.Equal(LocalisationManager.Retrieve("Normal").ToUpper(), options.difficultyButton.valueTitle.text);
        options.difficultyButton.button.onClick.Invoke();
        options.cameraButton.button.onClick.Invoke();
        Assert.Equal(LocalisationManager.Retrieve("Manual").ToUpper(), options.cameraButton.valueTitle.text);
        options.backButton.button.onClick.Invoke();
        Host.Frame();
        // Unity's == reports a destroyed object as null, so this checks that Back destroyed the
        // menu once the frame ran.
        Assert.True(options == null);
        Assert.True(Object.FindObjectsOfType<MainMenu>().Single(menu => menu.gameObject.name.EndsWith("(Clone)")).gameObject.activeSelf);

        // Booting again reloads from storage, so the match and camera below see only what was
        // saved.
        GameBoot.Boot();
        GameConfig.gameSaveId = "GameSave01";
        Singleton<GameDataManager>.Instance.CreateGameSaveData(GameConfig.gameSaveId);
        UserDataStore.StoreValue(GameConfig.gameSaveId, TournamentId.WorldCup + UserDataIds.teamFormationId, FormationId.Formation_442, false);
        UserDataStore.StoreMatchData(GameConfig.gameSaveId, MatchDatabase.RetrieveMatchData("worldCupGroupRound1"));
        MatchMenu matchMenu = Prefabs.Make<MatchMenu>();
        matchMenu.matchList.matchItemPrefab = Prefabs.Make<MatchItem>().gameObject;
        matchMenu.matchList.scrollRect.content = (RectTransform)new GameObject("Content").transform;
        matchMenu.Init();
        matchMenu.playButton.button.onClick.Invoke();
        Assert.Equal(1f, MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.statModifier);
        Assert.False(new GameObject("GameCamera").AddComponent<GameCamera>().IsAuto);
    }

    [Fact]
    public void MusicOffSilencesTheMusicButNotAPlayingSoundEffectWhichSoundEffectsOffSilences()
    {
        GameBoot.Fresh();
        OptionsMenu options = OpenOptions();
        AudioChannel music = AudioManager.Instance.PlayMusic(Resources.Load<AudioClip>("Theme"));
        AudioChannel effect = AudioManager.Instance.PlaySFX(Resources.Load<AudioClip>("Tornado"), true, 1f);

        options.musicButton.button.onClick.Invoke();
        Assert.Equal(LocalisationManager.Retrieve("off").ToUpper(), options.musicButton.valueTitle.text);
        Assert.True(music.mute);
        Assert.False(effect.mute);
        Assert.True(effect.isPlaying && effect.volume > 0f);

        options.soundEffectsButton.button.onClick.Invoke();
        Assert.True(effect.mute);
    }
}
