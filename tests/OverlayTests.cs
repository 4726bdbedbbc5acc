/*
 * Drives the game's overlays, list rows, player sprites and small screen widgets on built objects,
 * and checks what they show, which sounds they start and when they call back. Overlays are made
 * with Prefabs.Make and set up with Init. PlayClip then stands in for the animation clip by firing
 * its events and its end message. Tests share one counter across all their callbacks, so the final
 * count proves each overlay called back once, and null checks after a frame prove each destroyed
 * itself. Scenes with players start from TutorialTests.OpenTutorial, which supplies a match, its
 * teams and a camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OverlayTests
{
    /// <summary>
    /// Matches any AudioSource in the scene holding this clip by reference. It shows that a source
    /// was given the clip, not that the clip is still sounding.
    /// </summary>
    private static bool Played(AudioClip clip)
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(source => source.clip == clip);
    }

    /// <summary>The clip of the overlay reaches an event, then its last frame, which calls the end method by name.</summary>
    private static void PlayClip<T>(T overlay, string end, params string[] events) where T : Component
    {
        // Events go through the AnimationEventHandler in the order passed, as the clip would raise
        // them. SendMessage then calls the end method by name, and the frame lets Unity carry out
        // any Destroy, which it defers to the end of a frame.
        foreach (string id in events) overlay.GetComponent<AnimationEventHandler>().OnAnimationEventTrigger(id);
        overlay.SendMessage(end);
        Host.Frame();
    }

    [Fact]
    public void BannerGoalAndPostCutScenesShowTheirTextSoundAtTheirCuesCallBackOnceAndGoAway()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        // Gives every AudioDatabase field a one-second clip, so Played can compare against the
        // same clip objects the overlays use.
        Prefabs.Sounds();
        AudioDatabase sounds = AudioDatabase.Instance;
        // One counter serves all three overlays. A count of 3 at the end means each called back
        // once and none twice.
        int ended = 0;
        Action end = () => ended++;

        PlayerTurnOverlay turn = Prefabs.Make<PlayerTurnOverlay>(typeof(AnimationEventHandler));
        turn.Init("Half time", end);
        // Init upper-cases the title, so "Half time" is shown as "HALF TIME".
        Assert.Equal("HALF TIME", turn.title.text);
        // AudioIn and AudioOut are the cues for the two whoosh sounds checked next.
        PlayClip(turn, "animationEnded", "AudioIn", "AudioOut");
        Assert.True(Played(sounds.WooshIn) && Played(sounds.WooshOut));

        GoalSceneOverlay goal = Prefabs.Make<GoalSceneOverlay>();
        goal.Init(false, end);
        // Given false, the overlay is mirrored by a negative x scale. The post scene below is
        // given true and keeps a positive scale.
        Assert.True(goal.transform.localScale.x < 0);
        PlayClip(goal, "EndAnimation");

        BallHitPostSceneOverlay post = Prefabs.Make<BallHitPostSceneOverlay>(typeof(AnimationEventHandler));
        post.Init(GameMode.ElevenASide, true, end);
        // ElevenASide selects the eleven-a-side background sprite.
        Assert.Same(post.elevenASideBackground, post.background.sprite);
        Assert.True(post.transform.localScale.x > 0);
        PlayClip(post, "OnAnimationEnded", "AudioIn");
        Assert.True(Played(sounds.BallHitPost));

        Assert.Equal(3, ended);
        // Unity's == treats destroyed objects as null, so this shows that every overlay destroyed
        // itself after its end message.
        Assert.True(turn == null && goal == null && post == null);
    }

    [Fact]
    public void TheVsAndResultScreensShowTheMatchTeamsAClickSkipsVsAndTheResultShowsADrawOrALoss()
    {
        // The tutorial supplies a live match that is still level here, so the first result screen
        // shows a draw.
        Tutorial tutorial = TutorialTests.OpenTutorial();
        Match match = tutorial.match;
        TeamConfig p1 = match.p1Team.teamConfig, p2 = match.p2Team.teamConfig;
        int ended = 0;
        VSOverlay vs = Prefabs.Make<VSOverlay>(typeof(AnimationEventHandler));
        vs.Init(p1, p2, () => ended++);
        // Both big name labels are upper-cased, while the emblems keep each team name as stored.
        Assert.Equal(new[] { p1.name.ToUpper(), p2.name.ToUpper(), p1.name, p2.name }, new[] { vs.p1TeamName.text, vs.p2TeamName.text, vs.p1TeamEmblem.teamName.text, vs.p2TeamEmblem.teamName.text });
        // A mouse press and release, each followed by a frame, skip the VS screen. It calls back
        // and is destroyed without its clip ending.
        Input.Press(KeyCode.Mouse0);
        Host.Frame();
        Input.Release(KeyCode.Mouse0);
        Host.Frame();
        Assert.True(ended == 1 && vs == null);

        WinLoseOverlay draw = Prefabs.Make<WinLoseOverlay>(typeof(AnimationEventHandler), typeof(Animation));
        draw.Init(match, () => ended++);
        // For a draw only the draw label and the left emblem are shown. The win and lose labels
        // stay hidden.
        Assert.Equal(new[] { false, false, true, true }, new Component[] { draw.winLabel, draw.loseLabel, draw.drawLabel, draw.leftTeamEmblem }.Select(part => part.gameObject.activeSelf));
        Assert.Equal("DrawOverlay_Animation", draw.GetComponent<Animation>().lastPlayed);
        PlayClip(draw, "animationEnded");

        // A penalty goal for p2, credited to a p2 player, puts p1 behind. The next result screen,
        // built on the same match, therefore shows a loss.
        match.p2Team.AddPKGoal(tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), new SquareIndex(5, 3), false, null), AbilityDatabase.RetrieveAbilityData("shoot"));
        WinLoseOverlay lost = Prefabs.Make<WinLoseOverlay>(typeof(AnimationEventHandler), typeof(Animation));
        lost.Init(match, () => ended++);
        Assert.Equal(new[] { false, true, false, false }, new Component[] { lost.winLabel, lost.loseLabel, lost.drawLabel, lost.leftTeamEmblem }.Select(part => part.gameObject.activeSelf));
        Assert.Equal(LocalisationManager.Retrieve("youLose").ToUpper(), lost.loseLabel.text);
        Assert.Same(lost.loseBackground, lost.background.sprite);
        // LoseAudioIn is the cue for the lose sound. After this, ended reaches 3, counting the VS
        // screen and the draw.
        PlayClip(lost, "animationEnded", "LoseAudioIn");
        Assert.True(Played(AudioDatabase.Instance.LoseMatch));
        Assert.True(ended == 3 && draw == null && lost == null);
    }

    /// <summary>
    /// Reads the tint from the SpriteRenderer that Prefabs.Add puts beside each GameImage.
    /// </summary>
    private static Color Tint(GameImage image)
    {
        return image.GetComponent<SpriteRenderer>().color;
    }

    [Fact]
    public void ShootSaveTackleAndBlockCutScenesDressThePlayersOfTheirTeamsAndEndOnTheClip()
    {
        Tutorial tutorial = TutorialTests.OpenTutorial();
        // Takao plays for p1 (true). Meiji and the keeper play for p2, so their overlays must wear
        // the other team's kit.
        Player takao = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), new SquareIndex(4, 3), true, null);
        Player meiji = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), new SquareIndex(5, 3), false, null);
        Player keeper = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("KazUetake"), new SquareIndex(6, 3), false, null);
        TeamConfig home = takao.team.teamConfig, away = meiji.team.teamConfig;
        int ended = 0;

        ShootSceneOverlay shoot = Prefabs.Make<ShootSceneOverlay>(typeof(AnimationEventHandler));
        shoot.Init("shoot", takao, GameMode.SevenASide, () => ended++);
        Host.Frame();
        // The shoot scene tints skin and hair from the player and the three kit parts from his
        // team's kit colours, in that order.
        Assert.Equal(new[] { takao.playerConfig.skinColor, takao.playerConfig.hairColor, home.kitColor1, home.kitColor2, home.kitColor3 },
            new[] { shoot.player.spriteSkin, shoot.player.spriteHair, shoot.player.spriteKit1, shoot.player.spriteKit2, shoot.player.spriteKit3 }.Select(Tint));
        Assert.Same(shoot.sevenASideBackground, shoot.background.sprite);
        // Every animated sprite starts as the placeholder "Face_01_Hair06_Kit05" from Prefabs.Add.
        // Each animator swaps only its own part, so the expected name is the placeholder with the
        // face id replaced by the player's.
        Assert.Equal("Face_01_Hair06_Kit05".Replace(FaceId.Face01, takao.playerConfig.faceId), shoot.faceCustomSpriteAnimator.customSprite.Sprite.name);
        Assert.Equal("Face_01_Hair06_Kit05".Replace(HairId.Hair06, takao.playerConfig.hairId), shoot.hairCustomSpriteAnimator.customSprite.Sprite.name);
        Assert.Equal("Face_01_Hair06_Kit05".Replace(KitId.Kit01, home.kitId), shoot.kitCustomSpriteAnimator.customSprite.Sprite.name);
        // The two cues are fired in clip order, before the end message that finishes the scene.
        PlayClip(shoot, "OnAnimationEnded", "ClimaxIn", "BeginShot");
        Assert.True(Played(AudioDatabase.Instance.ShootIntro) && Played(AudioDatabase.Instance.Climax) && Played(AudioDatabase.Instance.SceneShot));

        SaveSceneOverlay save = Prefabs.Make<SaveSceneOverlay>(typeof(AnimationEventHandler), typeof(Animator));
        AbilityData shot = AbilityDatabase.RetrieveAbilityData("superShot");
        save.Init(AbilityDatabase.RetrieveAbilityData("save"), shot, GameMode.ElevenASide, keeper, false, () => ended++);
        Host.Frame();
        // Passing false mirrors the save scene, as with the goal scene.
        Assert.True(save.transform.localScale.x < 0);
        Assert.Equal(new[] { keeper.playerConfig.skinColor, keeper.playerConfig.hairColor }, new[] { save.gkBuilder.spriteSkin, save.gkBuilder.spriteHair }.Select(Tint));
        Assert.Equal("Face_01_Hair06_Kit05".Replace(FaceId.Face01, keeper.playerConfig.faceId), save.faceCustomSpriteAnimator.customSprite.Sprite.name);
        // Setting the ball to the plain shoot frame and running a frame shows that the animator
        // renames it. With superShot it becomes "Ball_superShot_01", keeping the frame number.
        save.ballCustomSpriteAnimator.customSprite.Sprite = Resources.Load<Sprite>("Ball_shoot_01");
        Host.Frame();
        Assert.Equal("Ball_" + shot.id + "_01", save.ballCustomSpriteAnimator.customSprite.Sprite.name);
        // After Fail, the ball keeps the plain sprite it is given, so "Ball_shoot_02" stays as
        // set.
        save.GetComponent<AnimationEventHandler>().OnAnimationEventTrigger("Fail");
        save.ballCustomSpriteAnimator.customSprite.Sprite = Resources.Load<Sprite>("Ball_shoot_02");
        Host.Frame();
        Assert.Equal("Ball_shoot_02", save.ballCustomSpriteAnimator.customSprite.Sprite.name);
        PlayClip(save, "OnAnimationEnded");

        TackleSceneOverlay tackle = Prefabs.Make<TackleSceneOverlay>(typeof(AnimationEventHandler), typeof(Animator));
        AbilityData tackleAbility = AbilityDatabase.RetrieveAbilityData("tackle"), dribbleAbility = AbilityDatabase.RetrieveAbilityData("dribble");
        tackle.Init(meiji, takao, tackleAbility, dribbleAbility, GameMode.SevenASide,
            new TackleResult(TackleResult.Result.Win, meiji, takao, null, null, tackleAbility, dribbleAbility), () => ended++);
        Host.Frame();
        // The tackler wears the away kit, while the dribbler and the damaged player both wear the
        // home kit.
        Assert.Equal(new[] { away.kitColor1, home.kitColor1, home.kitColor1 },
            new[] { tackle.tacklerBuilder, tackle.dribblerBuilder, tackle.damagePlayerBuilder }.Select(builder => Tint(builder.spriteKit1)));
        // The tackler's kit sprite carries the away kit id in place of Kit05.
        Assert.Equal("Face_01_Hair06_Kit05".Replace(KitId.Kit05, away.kitId), tackle.tacklerKitCustomSpriteAnimator.customSprite.Sprite.name);
        Assert.Equal("Face_01_Hair06_Kit05".Replace(FaceId.Face01, takao.playerConfig.faceId), tackle.dribblerFaceCustomSpriteAnimator.customSprite.Sprite.name);
        PlayClip(tackle, "OnAnimationEnded", "Success");
        Assert.True(Played(AudioDatabase.Instance.SceneTackle));

        BlockSceneOverlay block = Prefabs.Make<BlockSceneOverlay>(typeof(AnimationEventHandler), typeof(Animator));
        block.Init(meiji, shot, GameMode.SevenASide, true, PlayerStatusManager.RetrieveHasInflictedStatus(shot.status, takao), () => ended++);
        Host.Frame();
        Assert.Equal("Face_01_Hair06_Kit05".Replace(FaceId.Face01, meiji.playerConfig.faceId), block.blockPlayerFaceCustomSpriteAnimator.customSprite.Sprite.name);
        // The block scene swaps the other way round. Before Hit, the ball keeps the plain sprite
        // it is given. After Hit, the frame is renamed for the shot, for example
        // "Ball_superShot_02".
        block.GetComponent<AnimationEventHandler>().OnAnimationEventTrigger("Block");
        block.ballCustomSpriteAnimator.customSprite.Sprite = Resources.Load<Sprite>("Ball_shoot_02");
        Host.Frame();
        Assert.Equal("Ball_shoot_02", block.ballCustomSpriteAnimator.customSprite.Sprite.name);
        block.GetComponent<AnimationEventHandler>().OnAnimationEventTrigger("Hit");
        Host.Frame();
        Assert.Equal("Ball_" + shot.id + "_02", block.ballCustomSpriteAnimator.customSprite.Sprite.name);
        PlayClip(block, "OnAnimationEnded");

        // Four cut scenes share the counter, one call each.
        Assert.Equal(4, ended);
        Assert.True(shoot == null && save == null && tackle == null && block == null);
    }

    [Fact]
    public void AnOptionButtonCyclesItsValuesOnClickAndItsImagesFollow()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        GameObject go = new GameObject("Option");
        // The object stays inactive while components are added and Fill sets their fields. Awake
        // and OnEnable then run only once everything is in place, at SetActive(true).
        go.SetActive(false);
        go.AddComponent<Button>();
        OptionItemUIButton option = go.AddComponent<OptionItemUIButton>();
        Prefabs.Fill(option);
        OptionItemImage images = go.AddComponent<OptionItemImage>();
        images.images = new[] { new GameObject("slow"), new GameObject("normal"), new GameObject("fast") };
        go.SetActive(true);
        List<object> changes = new List<object>();
        option.OnValueChanged += changes.Add;

        // Values start at index 0, so the title reads "SPEED" and the value "SLOW".
        option.Init("SPEED", new List<MultiButtonPair> { new MultiButtonPair("SLOW", 1), new MultiButtonPair("NORMAL", 2), new MultiButtonPair("FAST", 3) });
        Assert.Equal(new[] { "SPEED", "SLOW" }, new[] { option.title.text, option.valueTitle.text });
        Assert.False(option.valueTitle.gameObject.activeSelf);
        // Three clicks walk the values 1 to 2 to 3 and then wrap to 1. SetIndex(-1) wraps to the
        // last pair, 3, and SetIndexByValue("2") matches the value 2. Each change raises
        // OnValueChanged once, giving 2, 3, 1, 3, 2.
        option.button.onClick.Invoke();
        option.button.onClick.Invoke();
        option.button.onClick.Invoke();
        option.SetIndex(-1);
        option.SetIndexByValue("2");
        Assert.Equal(new object[] { 2, 3, 1, 3, 2 }, changes);
        Assert.Equal("NORMAL", option.valueTitle.text);
        // The images follow the index: only the second of three, "normal", is active.
        Assert.Equal(new[] { false, true, false }, images.images.Select(image => image.activeSelf));

        // When disabled, a click leaves the value at 2 and the title takes the disabled colour.
        option.SetActive(false);
        option.button.onClick.Invoke();
        Assert.Equal(2, option.CurrentValue);
        Assert.Equal(option.disabledTextColor, option.title.color);
    }

    [Fact]
    public void ListRowsShowAPlayersHeadAndParamAbilityCostsAndTp()
    {
        Tutorial tutorial = TutorialTests.OpenTutorial();
        Player keeper = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("KazUetake"), new SquareIndex(6, 3), false, null);
        PlayerConfig config = keeper.playerConfig;

        PlayerListActionMenuItem row = Prefabs.Make<PlayerListActionMenuItem>();
        row.Init(keeper, "SAVE", 40, Color.red, true);
        // The name shows the short name and position upper-cased, as "SHORTNAME (POS)", and the
        // value 40 shows as "40%".
        Assert.Equal(new[] { (config.ShortName + " (" + config.position + ")").ToUpper(), "SAVE", "40%" }, new[] { row.playerName.text, row.paramName.text, row.paramValue.label.text });
        // Head sprites are looked up as "PlayerHead_" plus the id. The kit is the Kit01 head even
        // for this p2 player, and the kit base colour is the fixed hex 323232.
        Assert.Equal(new[] { "PlayerHead_" + config.hairId, "PlayerHead_" + config.faceId, "PlayerHead_" + KitId.Kit01 },
            new[] { row.playerHead.hair, row.playerHead.face, row.playerHead.kit }.Select(image => image.sprite.name));
        Assert.Equal(new[] { config.skinColor, config.hairColor, ColorPalette.hexToColor("323232") }, new[] { row.playerHead.skin, row.playerHead.hair, row.playerHead.kitBase }.Select(image => image.color));
        Assert.False(row.card.gameObject.activeSelf);

        AbilityData ability = AbilityDatabase.RetrieveAbilityData("superSave");
        ListBoxItem item = Prefabs.Make<ListBoxItem>(typeof(Button));
        item.Init(keeper, ability, 1);
        // A power of zero shows as "-". The SP and AP columns come from the player's own costs,
        // not from the ability's base values.
        Assert.Equal(new[] { ability.name.ToUpper(), ability.power > 0 ? ability.power.ToString() : "-", keeper.RetrieveAbilitySP(ability).ToString(), keeper.RetrieveAbilityAP(ability).ToString() },
            new[] { item.itemName.text, item.itemPower.text, item.itemSp.text, item.itemAp.text });
        // For this keeper, the SP cost of superSave is below the ability's base cost.
        Assert.True(int.Parse(item.itemSp.text) < ability.sp);
        Assert.False(item.background.activeSelf);

        AbilityTpMenuItem tp = Prefabs.Make<AbilityTpMenuItem>();
        tp.Init(config.id, ability.id);
        // With no TP earned, the bar reads "0/" plus the ability's TP and is empty.
        Assert.Equal(new[] { ability.name.ToUpper(), "TP", "0/" + ability.tp }, new[] { tp.abilityName.text, tp.tpBar.titleLabel.text, tp.tpBar.valueLabel.text });
        Assert.Equal(0f, tp.tpBar.bar.fillAmount);
    }

    [Fact]
    public void AMatchPlayerWearsHisLookTakesStatusColoursAnswersClipEventsFacesTheCameraAndLeavesATrail()
    {
        Tutorial tutorial = TutorialTests.OpenTutorial();
        Player takao = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), new SquareIndex(4, 3), true, null);
        // The animator lives on a child of the player, with the PlayerBuilder beside it.
        PlayerAnimator animator = takao.GetComponentInChildren<PlayerAnimator>();
        PlayerBuilder builder = animator.GetComponent<PlayerBuilder>();
        TeamConfig home = takao.team.teamConfig;
        // A frame lets the animator apply the face and kit sprites and the colours before they are
        // read.
        Host.Frame();
        Assert.Equal("Face_01_Hair06_Kit05".Replace(FaceId.Face01, takao.playerConfig.faceId), animator.faceAnimator.customSprite.Sprite.name);
        Assert.Equal("Face_01_Hair06_Kit05".Replace(KitId.Kit05, home.kitId), animator.kitAnimator.customSprite.Sprite.name);
        Assert.Equal(home.kitColor1, Tint(builder.spriteKit1));

        // Frozen tints the skin and the first kit part with frozenColorList entries 1 and 2.
        // SetNoStatus restores the player's skin and team kit colour.
        animator.SetFrozen();
        Assert.Equal(new[] { ColorPalette.frozenColorList[1], ColorPalette.frozenColorList[2] }, new[] { Tint(builder.spriteSkin), Tint(builder.spriteKit1) });
        animator.SetNoStatus();
        Assert.Equal(new[] { takao.playerConfig.skinColor, home.kitColor1 }, new[] { Tint(builder.spriteSkin), Tint(builder.spriteKit1) });

        int hits = 0, damaged = 0;
        animator.OnDamageEnd += () => damaged++;
        // PassHit is raised twice, yet the shoot callback runs once. The Damage event ends the
        // damage and raises OnDamageEnd once.
        animator.Shoot(() => hits++);
        animator.Damage();
        AnimationHandler clips = animator.GetComponent<AnimationHandler>();
        clips.animationEnded(PlayerAnimationEventIds.PassHit);
        clips.animationEnded(PlayerAnimationEventIds.PassHit);
        clips.animationEnded(PlayerAnimationEventIds.Damage);
        Assert.Equal(new[] { 1, 1 }, new[] { hits, damaged });

        // Turning the camera's parent 45 degrees about y turns the player's RotateWithCamera to
        // match, compared to three decimal places.
        tutorial.gameCamera.cachedCamera.transform.parent.rotation = Quaternion.Euler(0, 45, 0);
        Host.Frame();
        Assert.Equal(45f, takao.GetComponent<RotateWithCamera>().transform.rotation.eulerAngles.y, 3);

        RainEmitter rain = new GameObject("Rain").AddComponent<RainEmitter>();
        rain.Init(tutorial.gameCamera);
        // 120 frames of 0.05 s, six seconds, let the projection change finish. The rain must then
        // have the camera's rotation, which is not the identity.
        tutorial.gameCamera.cameraProjectionChange.Lerp(new CameraConfiguration(90f, false));
        for (int frame = 0; frame < 120; frame++) Host.Frame(0.05f);
        Assert.Equal(tutorial.gameCamera.transform.rotation, rain.transform.rotation);
        Assert.NotEqual(Quaternion.identity, rain.transform.rotation);

        SpriteRenderer body = builder.spriteSkin.GetComponent<SpriteRenderer>();
        // The trail copies the skin sprite's renderer while the player moves one unit to the
        // right.
        SpriteTrail trail = takao.gameObject.AddComponent<SpriteTrail>();
        trail.init(takao.transform, body);
        trail.start();
        Host.Frame(0.03f);
        takao.transform.position += Vector3.right;
        Host.Frame(0.03f);
        trail.stop();
        Host.Frame(0.03f);
        SpriteTrail_Sprite[] ghosts = UnityEngine.Object.FindObjectsOfType<SpriteTrail_Sprite>();
        // Two ghosts remain, each with the body sprite, and only one sits at the player's new
        // position.
        Assert.Equal(2, ghosts.Length);
        Assert.All(ghosts, ghost => Assert.Same(body.sprite, ghost.GetComponent<SpriteRenderer>().sprite));
        Assert.Single(ghosts, ghost => ghost.transform.position == takao.transform.position);
        // Ten frames of 0.05 s, half a second, remove all the ghosts.
        for (int frame = 0; frame < 10; frame++) Host.Frame(0.05f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<SpriteTrail_Sprite>());
    }

    [Fact]
    public void ScreenWidgetsFadeFloatPageLayOutAnchorScrollAndSwapPadIcons()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        int faded = 0;
        FadeMenu fade = Prefabs.Make<FadeMenu>();
        // Fade-in starts transparent. Thirty frames of 0.05 s, 1.5 s in all, run the callback
        // exactly once.
        fade.Init(true, () => faded++);
        Assert.Equal(0f, fade.background.color.a);
        for (int frame = 0; frame < 30; frame++) Host.Frame(0.05f);
        Assert.Equal(1, faded);
        Assert.True(fade.background.color.a > 1f);

        FloatNumber number = Prefabs.Make<FloatNumber>();
        // Red gives the label a red channel of 1. The alpha set afterwards reaches the label's
        // colour after a frame.
        number.Init("-12", Color.red);
        number.alpha = 0.5f;
        Host.Frame();
        Assert.Equal(("-12", 1f, 0.5f), (number.numberLabel.text, number.numberLabel.color.r, number.numberLabel.color.a));

        MenuCrumbList crumbs = Prefabs.Make<MenuCrumbList>();
        // The crumb template gets an Image so each dot made from it has one to check.
        crumbs.crumb.AddComponent<Image>();
        // Four dots are made with index 2 selected. Sorted by x, only the third uses the selected
        // sprite, and all gaps between neighbours are equal.
        crumbs.init(4);
        crumbs.updateIndex(2);
        Image[] dots = crumbs.GetComponentsInChildren<Image>().OrderBy(dot => dot.transform.localPosition.x).ToArray();
        Assert.Equal(new[] { false, false, true, false }, dots.Select(dot => dot.sprite == crumbs.crumbSelectedSprite));
        Assert.Single(dots.Skip(1).Select((dot, i) => dot.transform.localPosition.x - dots[i].transform.localPosition.x).Distinct());

        VerticalList list = Prefabs.Make<VerticalList>();
        List<Transform> rows = Enumerable.Range(0, 3).Select(i => new GameObject("row" + i).transform).ToList();
        // The list parents each row and stacks the rows downward, 75 units apart.
        list.init(rows);
        Assert.All(rows, row => Assert.Same(list.listTransform, row.parent));
        Assert.Equal(new[] { 0f, 0f }, new[] { rows[0].localPosition.y - rows[1].localPosition.y - 75f, rows[1].localPosition.y - rows[2].localPosition.y - 75f });

        GameObject anchored = new GameObject("anchored");
        // The object is inactive while anchorType is set, so RightBottom applies when it is
        // enabled, placing it at the screen's right and bottom edges.
        anchored.SetActive(false);
        anchored.AddComponent<UIAnchor>().anchorType = AnchorType.RightBottom;
        anchored.SetActive(true);
        Assert.Equal(new Vector3(ScreenDimension.screenRight, ScreenDimension.screenBottom, 0f), anchored.transform.localPosition);

        UILabelAndImageHolder holder = Prefabs.Make<UILabelAndImageHolder>();
        holder.UpdateLabel("PRESS");
        Assert.Equal("PRESS", holder.label.text);
        // The label sits to the left of the image.
        Assert.True(holder.label.rectTransform.localPosition.x < holder.imageTransform.localPosition.x);

        HorizontalScrollLabel scroll = new GameObject("scroll", typeof(Text)).AddComponent<HorizontalScrollLabel>();
        // With eighty characters, after half a second the label's x is below 2 and its text is
        // left-aligned.
        scroll.SetText(new string('A', 80));
        Host.Frame(0.5f);
        Assert.True(scroll.transform.localPosition.x < 2f);
        Assert.Equal(TextAnchor.MiddleLeft, scroll.GetComponent<Text>().alignment);

        GamePadIconDatabase icons = Singleton<GamePadIconDatabase>.Instance;
        icons.xboxSpriteAsset = new TMPro.TMP_SpriteAsset();
        icons.playstationSpriteAsset = new TMPro.TMP_SpriteAsset();
        TMPro.TextMeshProUGUI prompt = new GameObject("prompt", typeof(TMPro.TextMeshProUGUI), typeof(UILabelGamepadIconHandler)).GetComponent<TMPro.TextMeshProUGUI>();
        // With no joystick named, the prompt uses the Xbox sprite asset.
        Assert.Same(icons.xboxSpriteAsset, prompt.spriteAsset);
        // A joystick named "Wireless Controller" switches the prompt to the PlayStation asset on
        // the next frame. The names are cleared before the check without running another frame.
        Input.SetJoystickNames("Wireless Controller");
        Host.Frame();
        Input.SetJoystickNames();
        Assert.Same(icons.playstationSpriteAsset, prompt.spriteAsset);
    }
}
