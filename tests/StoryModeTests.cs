/*
 * Walks story mode from the main menu through its sub menus with clicks and key presses. It then
 * checks, after booting again, what the save in slot "GameSave02" holds. StartOnMainMenu creates a
 * new story save, registers the menu prefabs and resources the path needs, and brings up the main
 * menu. OpenStoryMode then clicks story mode and the second load slot. Menu prefabs are built as
 * assets under an inactive holder so only their opened copies run, and Shown finds the one on
 * screen. Each test sets up its extra menus before opening story mode.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class StoryModeTests
{
    const string Slot = "GameSave02";

    static T Prefab<T>(params Type[] beside) where T : Component
    {
        // An asset never runs its own lifecycle, so a test sees only the copy a menu opens from
        // it.
        return Prefabs.Asset<T>(beside);
    }

    static T Part<T>(Component parent, params Type[] beside) where T : Component
    {
        // Made inactive and enabled only once parented, so its lifecycle runs under the parent.
        T part = Prefabs.Make<T>(false, beside);
        part.transform.SetParent(parent.transform);
        part.gameObject.SetActive(true);
        return part;
    }

    static T[] Parts<T>(Component parent, int count) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Part<T>(parent)).ToArray();
    }

    static RectTransform Content(Component scrollRect)
    {
        Transform content = new GameObject("Content").transform;
        content.SetParent(scrollRect.transform);
        return (RectTransform)content;
    }

    static T Shown<T>() where T : Component
    {
        // FindObjectOfType skips inactive objects, so assets under the inactive holder are never
        // returned. It gives null when no such menu is shown.
        return Object.FindObjectOfType<T>();
    }

    static void Click(UIButton button)
    {
        button.button.onClick.Invoke();
    }

    internal static void Press(KeyCode key)
    {
        // A frame runs after the press and after the release, so input read per frame sees both.
        Input.Press(key);
        Host.Frame();
        Input.Release(key);
        Host.Frame();
    }

    /// <summary>Boots into the main menu with a story save in slot 2 and the menus of the path to story mode.</summary>
    static void StartOnMainMenu()
    {
        StorySaveTests.NewStory();
        UIMenuDatabase database = UIMenuDatabase.Instance;
        database.mainMenuPrefab = Prefab<MainMenu>().gameObject;
        LoadGameMenu load = Prefab<LoadGameMenu>();
        // Back buttons answer Button2 here, and the same holds for the story menu below.
        load.backButton.buttonName = InputController.ButtonName.Button2;
        // Three load slots are made. OpenStoryMode clicks index 1, the second, which holds slot 2.
        load.loadGameButtonList = Parts<LoadGameItem>(load, 3);
        Resources.Register("Menus/LoadGameMenu", load.gameObject);
        StoryModeMenu story = Prefab<StoryModeMenu>();
        story.backButton.buttonName = InputController.ButtonName.Button2;
        story.playerButtonPrefab = Prefab<PlayerConfigDataButton>().gameObject;
        Resources.Register("Menus/StoryModeMenu", story.gameObject);
        database.conversationMenuPrefab = Prefab<ConversationMenu>().gameObject;
        _ = App.Instance;
        Host.Frame();
    }

    static StoryModeMenu OpenStoryMode()
    {
        Click(Shown<MainMenu>().storyModeButton);
        Click(Shown<LoadGameMenu>().loadGameButtonList[1].loadDataButton);
        return Shown<StoryModeMenu>();
    }

    static void EndConversation()
    {
        ConversationMenu conversation = Shown<ConversationMenu>();
        // Clicks next up to 20 times and stops once the conversation menu is destroyed, which
        // Unity's == reports as null. If no conversation is shown, nothing is clicked.
        for (int line = 0; line < 20 && conversation != null; line++)
        {
            Click(conversation.nextButton);
            Host.Frame();
        }
    }

    static PlayerConfigDataButton PlayerButton(string playerId)
    {
        string label = UserDataStore.RetrievePlayerConfig(Slot, playerId).ShortName.ToUpper();
        // Buttons read the short name followed by " (", so this picks one player. Single fails on
        // zero or two matches.
        return Object.FindObjectsOfType<PlayerConfigDataButton>().Single(button => button.Text.StartsWith(label + " ("));
    }

    [Fact]
    public void PlayShowsTheStoryMatchesAndBackReturnsToTheLoadMenu()
    {
        StartOnMainMenu();
        MatchMenu matches = Prefab<MatchMenu>();
        matches.matchList.matchItemPrefab = Prefab<MatchItem>().gameObject;
        matches.matchList.scrollRect.content = Content(matches.matchList.scrollRect);
        UIMenuDatabase.Instance.matchMenuPrefab = matches.gameObject;

        StoryModeMenu story = OpenStoryMode();
        Assert.Equal(LocalisationManager.Retrieve("customise").ToUpper(), story.customiseButton.Text);
        Click(story.playButton);
        // Play hides the story menu rather than destroying it, which is why Back later returns the
        // same instance.
        Assert.False(story.gameObject.activeSelf);
        // One match item is made per match in the database.
        Assert.Equal(MatchDatabase.RetrieveMatchDataList().Count, Object.FindObjectsOfType<MatchItem>().Length);

        EndConversation();
        Click(Shown<MatchMenu>().backButton);
        Host.Frame();
        Assert.Same(story, Shown<StoryModeMenu>());
        Click(story.backButton);
        Host.Frame();
        // Back from story mode destroys it and leaves the load menu.
        Assert.Null(Shown<StoryModeMenu>());
        Assert.NotNull(Shown<LoadGameMenu>());
    }

    /// <summary>The formation screens' container prefab: the seven-a-side layouts, the bench and the unnominated places.</summary>
    internal static ChangeFormationMenuContainer FormationBox()
    {
        // Seven-a-side only: each layout has seven places, and the bench and the unnominated list
        // have five each.
        ChangeFormationMenuContainer box = Prefab<ChangeFormationMenuContainer>();
        ChangeFormationMenu_Field field = box.field;
        field.benchButton.buttonName = InputController.ButtonName.LB;
        field.reservesButton.buttonName = InputController.ButtonName.RB;
        field.formationPlayerPrefab = Prefab<FormationMenuPlayer>().gameObject;
        field.formationManager.formationLayoutArray = FormationDatabase.RetrieveFormationIdList(GameMode.SevenASide).Select(id =>
        {
            FormationLayout layout = Part<FormationLayout>(field.formationManager);
            layout.formationId = id;
            layout.positionArray = Parts<FormationLayoutPosition>(layout, 7);
            return layout;
        }).ToArray();
        field.benchManager.formationLayoutArray = Parts<FormationLayoutPosition>(field.benchManager, 5);
        field.unnominatedManager.formationLayoutArray = Parts<FormationLayoutPosition>(field.unnominatedManager, 5);
        box.abilityList.abilityItemPrefab = Prefab<ChangeFormationMenu_AbilityItem>().gameObject;
        box.abilityList.scrollRect.content = Content(box.abilityList.scrollRect);
        return box;
    }

    [Fact]
    public void FormationChangesTheFormationAndSwapsABenchAndAFieldPlayerSavedAfterANewBoot()
    {
        StartOnMainMenu();
        ChangeFormationMenuContainer box = FormationBox();
        ChangeFormationMenu menu = Prefab<ChangeFormationMenu>();
        menu.changeFormationContainerPrefab = box.gameObject;
        UIMenuDatabase.Instance.changeFormationMenuPrefab = menu.gameObject;
        // Player ids in saved order before editing, indexed as the menu's places.
        string[] order = UserDataStore.RetrieveUserPlayerDataListByTournamentId(Slot, TournamentId.NationalCup).Select(p => p.id).ToArray();

        StoryModeMenu story = OpenStoryMode();
        Click(story.itemsButton);
        Click(story.formationButton);
        EndConversation();
        Click(Shown<ChangeFormationMenu_FormationSelector>().formationButton);
        // With an Xbox pad named, joystick buttons 2 and 0 act as pad buttons for the presses
        // below.
        Input.SetJoystickNames("Xbox Controller");
        Press(KeyCode.Joystick1Button2);
        Press(KeyCode.Joystick1Button0);
        // Selecting the place with index 7 and pressing button 0 swaps it with the first field
        // player. The reserves and bench buttons are then tried.
        EventSystem.current.SetSelectedGameObject(Object.FindObjectsOfType<FormationMenuPlayer>().Single(p => p.index == 7).gameObject);
        Press(KeyCode.Joystick1Button0);
        ChangeFormationMenu_Field field = Shown<ChangeFormationMenu_Field>();
        EventSystem.current.SetSelectedGameObject(field.reservesButton.gameObject);
        Host.Frame();
        Click(field.reservesButton);
        Assert.True(field.unnominatedManager.gameObject.activeInHierarchy);
        Click(field.benchButton);
        Click(Shown<ChangeFormationMenu>().backButton);
        Host.Frame();
        Assert.Same(story, Shown<StoryModeMenu>());
        // The player list stays hidden until Items is pressed, which then lists every player.
        Assert.False(story.playerList.gameObject.activeInHierarchy);
        Click(story.itemsButton);
        Assert.Equal(order.Length, Object.FindObjectsOfType<PlayerConfigDataButton>().Length);

        GameBoot.Boot();
        Assert.Equal(FormationId.Formation_321, UserDataStore.RetrieveUserTeamConfig(Slot, TournamentId.NationalCup).formationId);
        string[] swapped = UserDataStore.RetrieveUserPlayerDataListByTournamentId(Slot, TournamentId.NationalCup).Select(p => p.id).ToArray();
        // Indexes 7 and 0 have traded places. With ids p0 to p9, the saved order is p7, p1 to p6,
        // p0, p8, p9.
        Assert.Equal(new[] { order[7] }.Concat(order.Skip(1).Take(6)).Append(order[0]).Concat(order.Skip(8)), swapped);
    }

    [Fact]
    public void CustomiseRenamesAndRestylesAnEditablePlayerSavedAfterANewBootButRefusesAnEmptyName()
    {
        StartOnMainMenu();
        CustomiseCharacterMenu customise = Prefab<CustomiseCharacterMenu>();
        CustomiseCharacterPanel panel = customise.characterPanel;
        // Fills the arrays the prefab's inspector would: three kit images, five skin swatches and
        // three colour bars, each bar given a MeshFilter.
        panel.menuPlayer.kitSpriteList = Parts<UnityEngine.UI.Image>(panel.menuPlayer, 3);
        panel.skinColor.skinPalette.skinColors = Parts<UnityEngine.UI.Image>(panel.skinColor.skinPalette, 5);
        panel.hairColor.rgbBox.bars = Parts<RGBBar>(panel.hairColor.rgbBox, 3);
        foreach (RGBBar bar in panel.hairColor.rgbBox.bars) bar.bar.AddComponent<MeshFilter>();
        // An explicit right neighbour lets the test check that the input's navigation is the same
        // after editing.
        panel.firstNameInput.button.navigation = new UnityEngine.UI.Navigation { mode = UnityEngine.UI.Navigation.Mode.Explicit, selectOnRight = panel.lastNameInput.button };
        UIMenuDatabase.Instance.customiseCharacterMenuPrefab = customise.gameObject;
        UIMenuDatabase.Instance.keyboardMenuPrefab = Prefab<KeyboardMenu>().gameObject;
        UIMenuDatabase.Instance.okMenuPrefab = Prefab<OkMenu>(typeof(CustomAnimationHandler)).gameObject;
        PlayerConfig before = UserDataStore.RetrievePlayerConfig(Slot, "RyotaKanemori");
        StoryModeMenu story = OpenStoryMode();

        Click(story.customiseButton);
        Assert.Equal(UserDataStore.RetrieveUserPlayerDataListByTournamentId(Slot, TournamentId.NationalCup).Count(p => p.canBeEdited), Object.FindObjectsOfType<PlayerConfigDataButton>().Length);
        Click(PlayerButton("RyotaKanemori"));
        CustomiseCharacterMenu menu = Shown<CustomiseCharacterMenu>();
        UnityEngine.UI.Navigation shown = menu.characterPanel.firstNameInput.button.navigation;
        Click(menu.characterPanel.firstNameInput);
        // Twelve backspaces erase up to twelve characters, and the newline submits. Accept then
        // refuses the empty name with the invalid-data warning.
        Input.inputString = new string('\b', 12) + "\n";
        Host.Frame();
        Click(menu.acceptButton);
        OkMenu refusal = Shown<OkMenu>();
        Assert.Equal(LocalisationManager.Retrieve("invalidDataWarning").ToUpper(), refusal.label.text);
        Click(refusal.okButton);
        // Raises the end of the Hide animation by hand, as the popup's clip would.
        refusal.popUpAnimationHandler.animationEnded("Hide");

        Click(menu.characterPanel.firstNameInput);
        Input.inputString = "Hiro\n";
        Host.Frame();
        // Editing leaves the right-hand navigation as it was.
        Assert.Same(shown.selectOnRight, menu.characterPanel.firstNameInput.button.navigation.selectOnRight);
        // One step right on hair type and on skin colour changes both from their saved values.
        Click(menu.characterPanel.hairType.rightButton);
        Click(menu.characterPanel.skinColor.rightButton);
        Click(menu.acceptButton);
        Host.Frame();
        Assert.Same(story, Shown<StoryModeMenu>());

        // A new boot reloads the slot, so the name, hair and skin checked below come from storage.
        GameBoot.Boot();
        PlayerConfig after = UserDataStore.RetrievePlayerConfig(Slot, "RyotaKanemori");
        Assert.Equal("Hiro", after.FirstName);
        Assert.NotEqual(before.hairId, after.hairId);
        Assert.NotEqual(before.skinColor, after.skinColor);
    }

    [Fact]
    public void ItemsEquipBootsThatRaiseTheShootParamAndUnequipLowersItSavedAfterANewBoot()
    {
        StartOnMainMenu();
        // One pair of each boots goes into the slot's inventory before the item menu opens.
        UserDataStore.AddUserItemCount(Slot, "strikerBoots", 1);
        UserDataStore.AddUserItemCount(Slot, "teleportBoots", 1);
        ItemListMenu items = Prefab<ItemListMenu>();
        items.itemButtonPrefab = Prefab<StringDataButton>().gameObject;
        items.abilityTpItemPrefab = Prefab<AbilityTpMenuItem>().gameObject;
        Resources.Register("Menus/ItemListMenu", items.gameObject);
        // Reads the captain's shoot param from storage on each call, so each check sees what was
        // saved.
        Func<int> shoot = () => UserDataStore.RetrievePlayerConfig(Slot, "captain").playerCondition.RetrieveParam("shoot", 0, 50, 1);
        int plain = shoot();
        ItemData boots = ItemDatabase.RetrieveItemData("strikerBoots");

        Click(OpenStoryMode().itemsButton);
        Click(PlayerButton("captain"));
        ItemListMenu menu = Shown<ItemListMenu>();
        AbilityTpMenuItem teleport = Shown<AbilityTpMenuItem>();
        // The teleport ability's TP row starts at 0.
        Assert.Equal("0/" + AbilityDatabase.RetrieveAbilityData("teleport").tp, teleport.tpBar.valueLabel.text);
        Func<StringDataButton> row = () => Object.FindObjectsOfType<StringDataButton>().Single(b => b.Text.StartsWith(boots.name.ToUpper()));
        // Clicking the boots row equips them and raises shoot by the item's value2. A second click
        // unequips them and a third equips them again, with a frame between clicks.
        Click(row());
        Assert.Equal(plain + int.Parse(boots.value2), shoot());
        Assert.Contains(LocalisationManager.Retrieve("shoot").ToUpper() + " " + shoot(), menu.paramsLabel.text);
        Host.Frame();
        Click(row());
        Assert.Equal(plain, shoot());
        Host.Frame();
        Click(row());

        GameBoot.Boot();
        // After a new boot the boots are still equipped, and the raised shoot value is what is
        // stored.
        Assert.Equal(boots.id, ItemStore.RetrieveEquippedItem(Slot, "captain", ItemTypeId.boots).id);
        Assert.Equal(plain + int.Parse(boots.value2), shoot());
    }
}
