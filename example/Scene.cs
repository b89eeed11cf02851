/*
 * The host's part, as Unity's editor would have set it up: the prefabs, and the scene with every
 * object that the scripts' fields and messages need, wired before the first activation. Art is
 * blank: plain materials, silent clips of a set length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Reference size for the canvas, the panels and the scroll view; level buttons are spaced by
    /// half its width.
    /// </summary>
    static readonly Vector2 screen = new Vector2(1280, 720);

    /// <summary>A new scene, started with its first frame.</summary>
    public static void Load()
    {
        // Clears what an earlier Load left, registers the prefabs, builds the scene and runs one
        // frame, so the first command finds every active script started.
        Engine.Reset();
        RegisterPrefabs();
        Build();
        Engine.Step();
    }

    static void RegisterPrefabs()
    {
        // Resources.Load of this path returns this material, since registered assets are looked up
        // before files.
        Engine.Register("objects/Materials/Untitled-1", new Material(Shader.Find("Standard")));

        // Made with no parent, so it starts inactive as Register requires, and nothing on it wakes
        // while its fields are wired.
        GameObject bear = Make("p", null, typeof(Player), typeof(Animator));
        Player player = bear.GetComponent<Player>();
        // Silent clips on the bear, added in this order: die and breath last 1 s, and walk lasts
        // 0.5 s and loops.
        Sound(bear, "die", 1, false);
        Sound(bear, "walk", 0.5f, true);
        Sound(bear, "breath", 1, false);
        player.bearRenderer = Painted<MeshRenderer>(bear);
        // The Body child's skinned renderer is added to playerRenderers, while the bear's own
        // MeshRenderer goes to bearRenderer.
        player.playerRenderers.Add(Painted<SkinnedMeshRenderer>(Make("Body", bear)));
        player.dieParticle = Make("DieParticle", bear, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The prefab's own fall speed, the top of the field's range.
        player.fallSpeed = 10;
        Engine.Register("Prefabs/p", bear);

        // One cube prefab per code, all alike except for the clip named after the code and, for tm
        // only, a LifeTime TextMesh. Each is registered as Prefabs/ plus the code.
        foreach (string code in new[] { "o", "f", "d", "b", "bc", "l", "n", "t", "td", "rm", "tm" })
        {
            GameObject cube = Make(code, null, typeof(Cube));
            Cube script = cube.GetComponent<Cube>();
            Painted<MeshRenderer>(cube);
            script.cubeAudio = Sound(cube, code, 1, false);
            script.bornParticle = Particle("BornParticle", cube);
            script.killParticle = Particle("KillParticle", cube);
            script.doubleCubeChangeParticle = Particle("DoubleParticle", cube);
            script.transportEnterParticle = Particle("TransportEnterParticle", cube);
            script.transportEnterParticle.gameObject.AddComponent<CFX2_AutoRotate>();
            script.transportExitParticle = Particle("TransportExitParticle", cube);
            script.playerLockParticle = Particle("LockParticle", cube);
            script.playerLockParticle.gameObject.AddComponent<CFX_ShurikenThreadFix>();
            // The lock particle and, below, the tutorial arrow are inactive in the prefab, so each
            // copy starts with them hidden.
            script.playerLockParticle.gameObject.SetActive(false);
            script.finishParticle = Particle("FinishParticle", cube);
            script.tutorialArrow = Make("TutorialArrow", cube);
            Painted<MeshRenderer>(script.tutorialArrow).gameObject.AddComponent<FadeInOutAnimation>();
            script.tutorialArrow.SetActive(false);
            if (code == "tm")
            {
                script.lifeTimeObject = Make("LifeTime", cube, typeof(TextMesh));
            }
            Engine.Register("Prefabs/" + code, cube);
        }
    }

    static void Build()
    {
        // The camera root holds the game's controlling scripts. Like every root from Make it stays
        // inactive, so none wakes until the end of Build, after all fields are set.
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(GameScript), typeof(PanelTransition), typeof(SoundController));
        GameScript game = camera.GetComponent<GameScript>();
        PanelTransition transition = camera.GetComponent<PanelTransition>();
        SoundController sound = camera.GetComponent<SoundController>();
        // Eight sources on the camera: four 3 s effects, then four looping 60 s tracks.
        foreach (string clip in new[] { "death-up", "death-down", "level-passed", "button" }) Sound(camera, clip, 3, false);
        foreach (string clip in new[] { "intro", "music1", "music2", "music3" }) Sound(camera, clip, 60, true);
        Advetisement ads = camera.AddComponent<Advetisement>();
        KiraWakeUp kira = camera.AddComponent<KiraWakeUp>();
        AppleTvSupport appleTv = camera.AddComponent<AppleTvSupport>();

        // Asking for RectTransform makes the canvas a UI root, so Make gives every object under it
        // a RectTransform too.
        GameObject canvas = Make("Canvas", null, typeof(RectTransform));
        Size(canvas, screen);

        GameObject lobby = Panel("Lobby", canvas);
        lobby.AddComponent<LobbyScript>();
        Label("Title", lobby, "Cubesc");
        Label("Hint", lobby, "Tap to play");
        SpriteRenderer lobbyBlock = Block(lobby);
        // Stars at x = -400 + 400 i, that is 0, 400 and 800 for i = 1, 2, 3, all at y 250.
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Make("Star" + i, lobby, typeof(Image), typeof(Animation), typeof(StarMoveAnimationBuilder), typeof(RotateAnimation));
            star.transform.localPosition = new Vector3(-400 + 400 * i, 250, 0);
        }

        GameObject levels = Panel("Levels", canvas);
        SpriteRenderer levelBlock = Block(levels);
        GameObject scroll = Make("Scroll", levels, typeof(ScrollRect));
        Size(scroll, screen);
        GameObject content = Make("Content", scroll);
        GameObject background = Make("Background", content, typeof(Image));
        // Counts the registered assets whose path starts with Levels/ plus the files in the
        // Resources/Levels folder. With 10 levels the background is 12800 wide.
        int levelCount = Resources.LoadAll("Levels/").Length;
        Size(background, new Vector2(screen.x * levelCount, screen.y));
        for (int level = 1; level <= levelCount; level++)
        {
            Button button = Make(level.ToString(), content, typeof(Image), typeof(Button), typeof(LevelButtonFade)).GetComponent<Button>();
            // Button x = 640 × level: level 1 sits at 640 and level 4 at 2560, past the screen,
            // inside the scrolling content. Each button goes to both lists in the same order.
            button.transform.localPosition = new Vector3(screen.x / 2 * level, 0, 0);
            game.levelButtons.Add(button);
            appleTv.levelButtons.Add(button.gameObject);
        }
        // goLobbyPanel is bound to this GameScript here, so the button calls it on that instance.
        Clickable("lobby", levels, game.goLobbyPanel);

        GameObject gamePanel = Panel("Game", canvas);
        SpriteRenderer gameBlock = Block(gamePanel);
        Clickable("menu", gamePanel, game.goGameOverPanel);
        GameObject tutorialHand = Make("TutorialHand", gamePanel, typeof(Image));
        GameObject tutorialArrow = Make("TutorialArrow", gamePanel, typeof(Image));
        Text tutorialText = Label("TutorialText", gamePanel, "");
        GameObject intro = Panel("Intro", gamePanel);
        GameObject introImage = Make("IntroImage", intro, typeof(Image), typeof(CanvasRenderer), typeof(GameIntroAnimation));
        GameIntroAnimation introAnimation = introImage.GetComponent<GameIntroAnimation>();
        Text introText = Label("IntroText", intro, "");
        Button play = Clickable("play", intro, introAnimation.playGame);
        GameObject kiraPanel = Make("Kira", gamePanel);
        kira.bear = Make("Bear", kiraPanel, typeof(Image), typeof(Animator));
        kira.bearEye = Make("Eye", kiraPanel, typeof(Image), typeof(Animator));
        for (int i = 1; i <= 4; i++)
        {
            GameObject sprite = Make("Sprite" + i, kiraPanel, typeof(SpriteRenderer));
            // Only Sprite1 starts active; all four go to kiraSprites in order 1 to 4.
            sprite.SetActive(i == 1);
            kira.kiraSprites.Add(sprite);
        }
        GameObject credits = Panel("Credits", gamePanel);
        CreditsAnimationUp creditsAnimation = Make("Background", credits, typeof(Image), typeof(CanvasRenderer), typeof(CreditsAnimationUp)).GetComponent<CreditsAnimationUp>();
        // Three labels, all named Credit, whose objects are added to texts in this order.
        foreach (string line in new[] { "Cubesc", "Thanks for playing", "The end" }) creditsAnimation.texts.Add(Label("Credit", credits, line).gameObject);

        GameObject gameOver = Panel("GameOver", canvas);
        Clickable("restart", gameOver, game.restartGame);
        Clickable("levels", gameOver, game.goLevelPanel);

        Button audioButton = Clickable("audio", canvas, sound.audioPanelOnOff);
        GameObject audioPanel = Panel("AudioPanel", canvas);
        Button music = Clickable("music", audioPanel, sound.musicOnOff);
        Button soundButton = Clickable("sound", audioPanel, sound.soundOnOff);
        // Removing ads ends a store purchase that the game does not hold, so the button calls nothing.
        Button removeAds = Make("removeads", audioPanel, typeof(Image), typeof(Button)).GetComponent<Button>();

        GameObject eventSystem = Make("EventSystem", null, typeof(EventSystem));
        // Platform is not in the list switched on at the end, so it stays inactive after Build.
        GameObject platform = Make("Platform", null);

        // Shared objects go to several scripts at once by chained assignment. All of this happens
        // before any root is activated, so Awake, OnEnable and Start already see the fields set.
        game.platform = transition.platform = sound.platform = introAnimation.platform = platform;
        game.lobbyObject = transition.lobbyObject = lobby;
        game.gameOverObject = transition.gameOverObject = gameOver;
        game.levelObject = transition.levelObject = creditsAnimation.levelPanel = levels;
        game.gamePanel = transition.gamePanel = sound.gamePanel = creditsAnimation.gamePanel = gamePanel;
        game.introductionText = introText;
        game.introductionTextImage = introImage.GetComponent<Image>();
        game.creditsBgImage = creditsAnimation.GetComponent<Image>();
        game.bgAnimatedImage = background.GetComponent<Image>();
        // The cast holds because content sits under the canvas and so has a RectTransform.
        game.scrollContent = (RectTransform)content.transform;
        game.levelScrollRect = scroll.GetComponent<ScrollRect>();
        game.tutorialHand = sound.tutorialHand = tutorialHand;
        game.tutorialArrow = sound.tutorialArrow = tutorialArrow;
        game.tutorialText = tutorialText;
        sound.tutorialText = tutorialText.gameObject;
        transition.lobbyBlockObject = lobbyBlock;
        transition.levelBlockObject = creditsAnimation.levelBlock = levelBlock;
        transition.gameBlockObject = creditsAnimation.gameBlock = gameBlock;
        transition.audioSoundButon = sound.audioButton = audioButton.gameObject;
        sound.audioPanel = lobby.GetComponent<LobbyScript>().audioPanel = audioPanel;
        sound.gameIntroPanel = introAnimation.gameIntroPanel = intro;
        // Each on/off pair sits under its own button; SoundController gets the GameObjects, not
        // their Images.
        sound.musicOn = Make("MusicOn", music.gameObject, typeof(Image));
        sound.musicOff = Make("MusicOff", music.gameObject, typeof(Image));
        sound.soundOn = Make("SoundOn", soundButton.gameObject, typeof(Image));
        sound.soundOff = Make("SoundOff", soundButton.gameObject, typeof(Image));
        ads.disableAdsButton = removeAds;
        ads.removeAdsText = Label("RemoveAdsText", removeAds.gameObject, "Remove ads");
        ads.removeAdsPriceText = sound.localizedPriceText = Label("PriceText", removeAds.gameObject, "");
        ads.adsRemovedText = Label("AdsRemovedText", removeAds.gameObject, "Ads removed");
        appleTv.introPlayButton = play;
        introAnimation.transitionObject = camera;
        introAnimation.background = introImage.GetComponent<CanvasRenderer>();
        introAnimation.playGameButton = play.GetComponent<CanvasRenderer>();
        introAnimation.animationObjects.Add(introText.GetComponent<CanvasRenderer>());
        creditsAnimation.gameCreditsPanel = credits;
        creditsAnimation.background = creditsAnimation.GetComponent<CanvasRenderer>();

        // Children are hidden before the roots are switched on. Engine wakes only objects that
        // turn active in the hierarchy, so these objects' scripts get no Awake or OnEnable now.
        foreach (GameObject hidden in new[] { levels, gamePanel, tutorialHand, tutorialArrow, tutorialText.gameObject, intro, credits, gameOver, audioButton.gameObject, audioPanel }) hidden.SetActive(false);
        // The camera comes first, so its scripts wake before those under the canvas.
        foreach (GameObject shown in new[] { camera, canvas, eventSystem }) shown.SetActive(true);
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        // A root is UI only if it asks for RectTransform; a child is UI when its parent is, as
        // every panel under the canvas is.
        bool ui = parent == null ? components.Contains(typeof(RectTransform)) : parent.transform is RectTransform;
        var made = new GameObject(name, ui ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        // A root starts inactive so that nothing wakes while it is built. A child keeps its local
        // position, since worldPositionStays is false.
        if (parent == null) made.SetActive(false);
        else made.transform.SetParent(parent.transform, false);
        // RectTransform is skipped here, having come with the constructor; the rest are added in
        // the order given.
        foreach (Type type in components.Where(t => t != typeof(RectTransform))) made.AddComponent(type);
        return made;
    }

    static GameObject Panel(string name, GameObject canvas)
    {
        GameObject panel = Make(name, canvas);
        Size(panel, screen);
        return panel;
    }

    /// <summary>
    /// Only for objects under the canvas; on a plain Transform the cast throws
    /// InvalidCastException.
    /// </summary>
    static void Size(GameObject ui, Vector2 size) => ((RectTransform)ui.transform).sizeDelta = size;

    static SpriteRenderer Block(GameObject panel)
    {
        SpriteRenderer block = Make("Block", panel, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // Fully transparent black, so Show prints the block as "alpha 0.00".
        block.color = new Color(0, 0, 0, 0);
        return block;
    }

    static Text Label(string name, GameObject parent, string words)
    {
        Text text = Make(name, parent, typeof(Text), typeof(CanvasRenderer)).GetComponent<Text>();
        text.text = words;
        return text;
    }

    static Button Clickable(string name, GameObject parent, Action click)
    {
        Button button = Make(name, parent, typeof(Image), typeof(CanvasRenderer), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static T Painted<T>(GameObject owner) where T : Renderer
    {
        T renderer = owner.AddComponent<T>();
        // Each renderer gets a new material rather than sharing one, so changing one material's
        // color leaves the others alone.
        renderer.sharedMaterial = new Material(Shader.Find("Standard"));
        return renderer;
    }

    static AudioSource Sound(GameObject owner, string clip, float seconds, bool loop)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        // Mono at 44100 samples a second, so samples = seconds × 44100: 0.5 s gives 22050 and 60 s
        // gives 2646000.
        source.clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false);
        source.loop = loop;
        return source;
    }

    /// <summary>
    /// A child object holding only a ParticleSystem, which Show leaves out.
    /// </summary>
    static ParticleSystem Particle(string name, GameObject owner) => Make(name, owner, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
}
