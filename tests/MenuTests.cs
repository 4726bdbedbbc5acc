/*
 * Tests drive the game's menus through simulated input and stepped frames, and every test first
 * resets and boots the game. Screens are built by reflection: Build adds the component to a new
 * GameObject, and Fill gives each public Text, RectTransform or UIButton field its own child
 * object. Prefab keeps a built screen alive across scene loads so it can serve as a template.
 * Shown then finds the single live instance whose name ends in "(Clone)", the suffix Unity gives
 * to instantiated copies, so the template itself is never matched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>Builds a screen as its prefab holds it: a child for each Text, button and RectTransform field.</summary>
    private static T Build<T>() where T : Component
    {
        T component = new GameObject(typeof(T).Name).AddComponent<T>();
        Fill(component);
        return component;
    }

    private static void Fill(Component component)
    {
        // GetFields without binding flags returns only public fields, and any field of another
        // type is left unset.
        foreach (FieldInfo field in component.GetType().GetFields())
        {
            System.Type type = field.FieldType;
            if (type != typeof(Text) && type != typeof(RectTransform) && !typeof(UIButton).IsAssignableFrom(type)) continue;
            GameObject child = new GameObject(field.Name);
            child.transform.SetParent(component.transform);
            // A RectTransform field receives the child's own transform instead of an added
            // component.
            Component part = type == typeof(RectTransform) ? child.transform : child.AddComponent(type);
            // Buttons are filled in turn so their own label, transform and nested button fields
            // exist. The recursion stops at parts that are not buttons.
            if (part is UIButton) Fill(part);
            field.SetValue(component, part);
        }
    }

    private static GameObject Prefab(Component component)
    {
        // The template must survive LoadScene, so that returning to the Main scene can instantiate
        // it again.
        Object.DontDestroyOnLoad(component.gameObject);
        return component.gameObject;
    }

    private static T Shown<T>() where T : Component
    {
        // Returns null when no clone exists, which the tests use to assert that a menu closed. It
        // throws if two clones are live at once.
        return Object.FindObjectsOfType<T>().SingleOrDefault(menu => menu.gameObject.name.EndsWith("(Clone)"));
    }

    private static void Press(KeyCode key, int frames = 1)
    {
        // The key is held for the given number of frames. It is then released, and one more frame
        // runs so the release is processed before the caller asserts.
        Input.Press(key);
        GameBoot.Frames(frames);
        Input.Release(key);
        Host.Frame();
    }

    private static MainMenu StartOnMainMenu()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        // The menu templates are registered before App.Instance is first touched and a frame runs,
        // because the main menu clone is expected to exist straight after that frame.
        UIMenuDatabase database = UIMenuDatabase.Instance;
        Object.DontDestroyOnLoad(database);
        database.mainMenuPrefab = Prefab(Build<MainMenu>());
        database.arcadeModeMenuPrefab = Prefab(Build<ArcadeModeMenu>());
        CreditsMenu credits = Build<CreditsMenu>();
        // The test later expects a Joystick1Button1 press to trigger this back button.
        credits.backButton.buttonName = InputController.ButtonName.Button2;
        // The credits menu is reached by resource path rather than through the database.
        Resources.Register("Menus/CreditsMenu", Prefab(credits));
        // The discarded read exists only to create the App singleton.
        _ = App.Instance;
        Host.Frame();
        return Shown<MainMenu>();
    }

    [Fact]
    public void TheMainMenuOpensArcadeAndCreditsAndBackReturnsToItEachTime()
    {
        MainMenu main = StartOnMainMenu();
        Assert.NotEmpty(main.storyModeButton.Text);
        Assert.Equal(LocalisationManager.Retrieve("storyMode").ToUpper(), main.storyModeButton.Text);

        main.arcadeModeButton.button.onClick.Invoke();
        // Opening arcade mode deactivates the main menu instead of removing it, so the same
        // instance comes back later.
        Assert.False(main.gameObject.activeSelf);
        Shown<ArcadeModeMenu>().backButton.button.onClick.Invoke();
        // A frame runs before the check so the closed arcade menu's removal has taken effect.
        Host.Frame();
        Assert.Null(Shown<ArcadeModeMenu>());
        Assert.True(main.gameObject.activeSelf);

        main.creditsButton.button.onClick.Invoke();
        CreditsMenu credits = Shown<CreditsMenu>();
        // Sixty one-second frames let the credits list scroll until it rests at maxListPosY.
        for (int i = 0; i < 60; i++) Host.Frame(1f);
        Assert.Equal(credits.maxListPosY, credits.listTransform.anchoredPosition.y);
        Input.SetJoystickNames("Xbox Controller");
        Press(KeyCode.Joystick1Button1);
        Assert.Null(Shown<CreditsMenu>());
        Assert.True(main.gameObject.activeSelf);
        // Closing credits returns the selection to the story mode button.
        Assert.Same(main.storyModeButton.gameObject, EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void BackFromTheGameSceneTheMainSceneReopensTheStartMenu()
    {
        MainMenu main = StartOnMainMenu();
        main.arcadeModeButton.button.onClick.Invoke();
        // This tells App which menu to reopen when the Main scene loads again.
        App.Instance.startFromMenuId = "MainMenu";

        App.Instance.LoadScene("Game");
        Host.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Null(Shown<ArcadeModeMenu>());

        App.Instance.LoadScene("Main");
        Host.Frame();
        // Unity's overloaded == reports a destroyed object as null, so the old main menu was
        // destroyed by the scene load while a new clone is shown.
        Assert.True(main == null);
        Assert.True(Shown<MainMenu>().gameObject.activeSelf);
        Assert.Null(Shown<ArcadeModeMenu>());
    }

    [Fact]
    public void CheckMenuAnswersYesAndNoByClickAndByThePadItIsGiven()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        CheckMenu check = Build<CheckMenu>();
        check.noButton.buttonName = InputController.ButtonName.Button2;
        int yes = 0, no = 0;
        check.OnYesClick += () => yes++;
        check.OnNoClick += () => no++;
        check.Show("?");
        Assert.Equal(LocalisationManager.Retrieve("no").ToUpper(), check.noButton.Text);

        check.yesButton.button.onClick.Invoke();
        Assert.Equal((1, 0), (yes, no));
        // Rebinding the menu to the second pad means the first pad's press below is ignored. The
        // second pad's press of the same button then counts as no.
        check.SetInputController(GUIManager.Instance.inputControllerArray[1]);
        Press(KeyCode.Joystick1Button1);
        Assert.Equal((1, 0), (yes, no));
        Press(KeyCode.Joystick2Button1);
        Assert.Equal((1, 1), (yes, no));
    }

    [Fact]
    public void KeyboardMenuReturnsTheTypedTextWithinItsLength()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        KeyboardMenu keyboard = Build<KeyboardMenu>();
        string typed = null;
        // The maximum length is 5. Typing "cdefg" appends "cde" to reach "Abcde" and drops "f" and
        // "g"; the backspace then removes "e", giving "Abcd".
        keyboard.Init("Ab", 5);
        keyboard.OnEnd += text => typed = text;

        Input.inputString = "cdefg\b";
        Host.Frame();
        Assert.Equal("Abcd", keyboard.inputLabel.text);
        // OnEnd fires only on accept, not while typing.
        Assert.Null(typed);
        keyboard.acceptButton.button.onClick.Invoke();
        Assert.Equal("Abcd", typed);
    }

    [Fact]
    public void AMenuListSelectsItsFirstItemScrollsToTheSelectedOneAndClicksIt()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        Input.SetJoystickNames("Xbox Controller");
        Assert.False(GUIManager.Instance.IsCurrentInputModeGamePad);
        // A pad press switches the GUI into gamepad mode before the box is built, so the
        // first-item selection below is checked in that mode.
        Press(KeyCode.Joystick1Button0);
        PreQuickMatchMenu_OptionBox box = Build<PreQuickMatchMenu_OptionBox>();
        box.scrollRect = Build<ScrollRect>();
        ((RectTransform)box.scrollRect.transform).sizeDelta = new Vector2(400f, 200f);
        RectTransform content = box.scrollRect.content = (RectTransform)new GameObject("Content").transform;
        box.itemButtonPrefab = Prefab(Build<OptionItemUIButton>());
        box.Init();

        List<OptionItemUIButton> items = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<OptionItemUIButton>()).ToList();
        Assert.Same(items[0].gameObject, EventSystem.current.currentSelectedGameObject);
        float step = items[0].transform.localPosition.y - items[1].transform.localPosition.y;
        Assert.True(step > 0f);
        Assert.Equal(step, items[4].transform.localPosition.y - items[5].transform.localPosition.y);
        // Items are evenly spaced downward by step, and the content is exactly tall enough for all
        // of them.
        Assert.Equal(items.Count * step, content.sizeDelta.y);
        EventSystem.current.SetSelectedGameObject(items[5].gameObject);
        // Selecting a lower item scrolls until the content's bottom meets the viewport's bottom,
        // so the offset is content height minus 200. Reselecting the first item returns the offset
        // to 0.
        Assert.Equal(content.sizeDelta.y - 200f, content.anchoredPosition.y);
        EventSystem.current.SetSelectedGameObject(items[0].gameObject);
        Assert.Equal(0f, content.anchoredPosition.y);

        QuickMatchMode before = box.MatchMode;
        QuickMatchMode? changed = null;
        box.OnMatchModeChanged += mode => changed = mode;
        // Submitting the second item changes the match mode and raises OnMatchModeChanged with the
        // new value.
        items[1].button.OnSubmit(null);
        Assert.NotEqual(before, box.MatchMode);
        Assert.Equal(box.MatchMode, changed);
    }

    [Fact]
    public void AStoryMatchConversationIsPlayedLineByLineToItsEnd()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        MatchData match = MatchDatabase.RetrieveMatchDataList()[0];
        TeamConfig player = new TeamConfig { name = "Ganbare" };
        TeamConfig opponent = TeamConfigDatabase.RetrieveTeamConfig(match.teamId);
        ConversationMenu conversation = Build<ConversationMenu>();
        bool ended = false;
        conversation.Init("MatchIntro", "MatchIntro_" + match.id, "Message_01", player, false, opponent, false, true);
        conversation.OnEnd += () => ended = true;

        // The localized text is split on '|' into lines. Each line begins with a three-character
        // speaker tag, where "P2:" means the opponent and anything else the player. For "P2: Hi",
        // the name shown is the opponent's in upper case and the message is "Hi".
        string[] lines = LocalisationManager.Retrieve("MatchIntro_" + match.id).Split('|');
        Assert.True(lines.Length > 1);
        foreach (string line in lines)
        {
            Assert.False(ended);
            Assert.Equal((line.StartsWith("P2:") ? opponent : player).name.ToUpper(), conversation.nameLabel.text);
            Assert.Equal(line.Substring(3).Trim(), conversation.messageLabel.text);
            // Each click advances one line, and OnEnd must not fire before the last one.
            conversation.nextButton.button.onClick.Invoke();
        }
        Assert.True(ended);
    }

    [Fact]
    public void EveryConversationTheGameOpensHasLines()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        List<string> ids = new List<string> { "Tutorial_ChangeFormation", "Tutorial_Match", "Tutorial_ExpAndTP", "Tutorial_WinNationalCup", "Tutorial_WinWorldCup" };
        // Every MatchTutorialId name is prefixed, and intro, win and lose ids are added for each
        // match. Every one must resolve to non-empty text.
        ids.AddRange(System.Enum.GetNames(typeof(MatchTutorialId)).Select(id => "MatchTutorial_" + id));
        foreach (MatchData match in MatchDatabase.RetrieveMatchDataList())
        {
            ids.AddRange(new[] { "MatchIntro_", "MatchWin_", "MatchLose_" }.Select(prefix => prefix + match.id));
        }
        Assert.All(ids, id => Assert.NotEmpty(LocalisationManager.Retrieve(id)));
    }

    [Fact]
    public void APadButtonHeldForFramesIsDownForOneFrameOnlyOnItsOwnPlayersPad()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        Input.SetJoystickNames("Xbox Controller", "Xbox Controller");
        int player1Downs = 0, player2Downs = 0;
        PadButton player1Button = Build<PadButton>();
        PadButton player2Button = Build<PadButton>();
        // Both buttons share one button name, but the second is bound to the second pad's
        // controller.
        player1Button.buttonName = player2Button.buttonName = InputController.ButtonName.Button3;
        player2Button.SetInputController(GUIManager.Instance.inputControllerArray[1]);
        player1Button.onClick += () => player1Downs++;
        player2Button.onClick += () => player2Downs++;

        // Holding the first pad's key for three frames counts as a single press, and only for
        // player one. The press also switches the input mode to gamepad.
        Press(KeyCode.Joystick1Button2, 3);
        Assert.Equal((1, 0), (player1Downs, player2Downs));
        Assert.True(GUIManager.Instance.IsCurrentInputModeGamePad);
    }
}
