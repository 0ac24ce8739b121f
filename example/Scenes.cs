/*
 * Builds the three scenes in code: Register hands Host one builder per scene index, and each
 * builder creates game objects through a few small helpers (Make, Ui, Label, Press, Solid) and
 * then fills the public fields of the game's components with them. BuildMenu and BuildGameplay
 * also store the buttons a player can press in the static fields that Program's key handler passes
 * to Tap. Gameplay places its lanes on the shared columns array. Its audio bar reads
 * MusicController.mc, so a MusicController, such as the one BuildSplash makes, must already be set
 * when that builder runs.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the three scenes: each builder makes its scene from the game's own
/// components, wired as the scene wires them. Art is blank placeholders.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Scene indices. They are the keys given to Host.Register, the scene Program loads first
    /// (Splash), and the arguments the end-panel buttons pass to HideEndPanel.
    /// </summary>
    public const int Splash = 0, Menu = 1, Gameplay = 2;
    /// <summary>
    /// Five lane x positions, 1.4 apart, matching the 1.4 gap given to Controls. Pad and strip i
    /// both sit at columns[i], so lane 0 is at -2.8, lane 2 at the middle 0 and lane 4 at 2.8.
    /// </summary>
    public static readonly float[] columns = { -2.8f, -1.4f, 0, 1.4f, 2.8f };

    // What a player taps on the screens.
    public static Button left, right, play, tutorial, retry, menu, watchAd, freeContinue;

    /// <summary>
    /// Must run before the first Host.Load; Program calls it just ahead of loading Splash.
    /// </summary>
    public static void Register() {
        Host.Register(Splash, BuildSplash);
        Host.Register(Menu, BuildMenu);
        Host.Register(Gameplay, BuildGameplay);
    }

    // Pointer down, then click.
    public static void Tap(Button button) {
        PressButtonEffect effect = button.GetComponent<PressButtonEffect>();
        // Of the buttons built here, only those made by Effect and the remove-ads button carry a
        // PressButtonEffect. The rest (arrows, play, retry, menu, ad and free-continue) go
        // straight to the click.
        if (effect) effect.PressButtonDown(-10);
        button.onClick.Invoke();
    }

    /// <summary>
    /// The components are attached as the object is constructed, and the parent is set afterwards;
    /// a null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, params Type[] components) {
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The cast holds because the object is constructed with a RectTransform, which takes the place
    /// of its plain Transform.
    /// </summary>
    static RectTransform Ui(string name, Transform parent = null) {
        return (RectTransform)Make(name, parent, typeof(RectTransform)).transform;
    }

    static T Ui<T>(string name, Transform parent = null) where T : Component {
        return Ui(name, parent).gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Returns the GameObject rather than the transform so the result can go straight into
    /// EndPanel's GameObject fields.
    /// </summary>
    static GameObject At(RectTransform t, float x, float y) {
        t.anchoredPosition = new Vector2(x, y);
        return t.gameObject;
    }

    static Text Label(string name, Transform parent = null, string text = "") {
        Text t = Ui<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// The listener is attached before the button is returned, so a Tap right after building
    /// already reaches the action.
    /// </summary>
    static Button Press(string name, Transform parent, UnityAction action) {
        Button b = Ui<Button>(name, parent);
        b.onClick.AddListener(action);
        return b;
    }

    /// <summary>
    /// Placeholder materials differ only in name and colour.
    /// </summary>
    static Material Paint(string name, Color c) {
        return new Material(name) { color = c };
    }

    // A blank clip holding a quiet tone.
    static AudioClip Tone(string name, float hz) {
        // One second of mono audio at 44100 samples per second, amplitude 0.2. For hz = 220,
        // sample i is 0.2·sin(2π·220·i/44100), which gives 220 full cycles across the clip.
        var data = new float[44100];
        for (int i = 0; i < data.Length; i++) data[i] = 0.2f * (float)Math.Sin(2 * Math.PI * hz * i / 44100);
        AudioClip clip = AudioClip.Create(name, data.Length, 1, 44100, false);
        clip.SetData(data, 0);
        return clip;
    }

    static Mesh Cube() {
        var v = new Vector3[8];
        // Bits 0, 1 and 2 of i choose x, y and z as -0.5 or +0.5. For example, i = 5 (binary 101)
        // gives (0.5, -0.5, 0.5), so the eight vertices are the corners of a unit cube centred on
        // the origin. Each call makes a new mesh.
        for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f);
        return new Mesh { name = "Cube", vertices = v, colors = new Color[8] };
    }

    /// <summary>
    /// The mesh is always the unit cube, while the collider takes the given size, so the two can
    /// differ in shape (the pads have a 1.2×0.4×1.2 collider). T is added last, once the filter,
    /// renderer and collider already exist on the object.
    /// </summary>
    static T Solid<T>(string name, Vector3 position, Vector3 size, Material material, Transform parent = null) where T : Component {
        GameObject go = Make(name, parent);
        go.transform.position = position;
        go.AddComponent<MeshFilter>().sharedMesh = Cube();
        go.AddComponent<MeshRenderer>().material = material;
        go.AddComponent<BoxCollider>().size = size;
        return go.AddComponent<T>();
    }

    static void BuildSplash() {
        // Controller gets a single Character whose mesh is a placeholder cube.
        Controller controller = Make<Controller>("Controller");
        Character character = ScriptableObject.CreateInstance<Character>();
        character.name = "Cube";
        character.mesh = Cube();
        controller.chars = new[] { character };
        Make<Connections>("Connections");

        GameObject music = Make("MusicController");
        AudioSource musicSource = music.AddComponent<AudioSource>();
        MusicController mc = music.AddComponent<MusicController>();
        var mixer = new AudioMixer { name = "Mixer" };
        // The looping music source starts out holding the same clip that MusicController is given
        // as its menu music.
        mc.menuMusic = musicSource.clip = Tone("Menu", 220);
        musicSource.loop = true;
        mc.gameMusic = new[] { Tone("Game 1", 330), Tone("Game 2", 440) };
        // All five snapshots belong to the one mixer made above.
        mc.gameplaySnapshot = new AudioMixerSnapshot(mixer, "Gameplay");
        mc.menuSnapshot = new AudioMixerSnapshot(mixer, "Menu");
        mc.endPanelSnapshot = new AudioMixerSnapshot(mixer, "EndPanel");
        mc.muteSnapshot = new AudioMixerSnapshot(mixer, "Mute");
        mc.tutorialSnapshot = new AudioMixerSnapshot(mixer, "Tutorial");

        GameObject audio = Make("AudioController");
        audio.AddComponent<AudioSource>();
        AudioController ac = audio.AddComponent<AudioController>();
        ac.toggleSFX = Tone("Toggle", 880);
        ac.buttonDownSFX = Tone("ButtonDown", 660);
        ac.buttonUpSFX = Tone("ButtonUp", 550);

        Make<FacebookManager>("FacebookManager");
        PlayFabManager playFab = Make<PlayFabManager>("PlayFabManager");
        playFab.PlayFabId = playFab.DisplayName = "";
        Make<UnityIAPManager>("UnityIAPManager");

        RectTransform canvas = Ui("LoadingCanvas");
        LoadingCanvas loading = canvas.gameObject.AddComponent<LoadingCanvas>();
        // The tip text is a child of its backing, while the loading label that LoadingText is
        // given is a sibling under the canvas.
        loading.tipBacking = Ui("TipBacking", canvas);
        loading.tipText = Label("Tip", loading.tipBacking);
        Ui<LoadingText>("LoadingText", canvas).loadingText = Label("Loading", canvas);
    }

    static void BuildMenu() {
        Make<CanvasController>("CanvasController");
        RectTransform canvas = Ui("MenuCanvas");

        GameObject cube = Make("MenuCube");
        cube.transform.position = new Vector3(0, 1, 0);
        cube.AddComponent<MeshFilter>().sharedMesh = Cube();
        // Kinematic, so physics does not move the menu cube.
        cube.AddComponent<Rigidbody>().isKinematic = true;
        MenuControls controls = cube.AddComponent<MenuControls>();
        controls.splatSFX = Tone("Splat", 200);
        controls.leftArrow = Ui<Image>("LeftArrow", canvas);
        controls.rightArrow = Ui<Image>("RightArrow", canvas);
        controls.splatPS = Make<ParticleSystem>("Splat", cube.transform);
        controls.playfabIDText = Label("PlayFabID", canvas, "ID");
        controls.versionText = Label("Version", canvas, "v1.0");
        // The ID and version labels start with their Text components disabled.
        controls.playfabIDText.enabled = controls.versionText.enabled = false;
        controls.restoreButtonText = Label("Restore", canvas, "Restore Purchases");
        controls.green = new Color(0.3f, 0.8f, 0.3f);
        controls.orange = new Color(1, 0.6f, 0.2f);
        controls.lightBlue = new Color(0.4f, 0.7f, 1);
        controls.purple = new Color(0.6f, 0.3f, 0.8f);
        // The arrow Images become buttons by adding a Button to the same object. Their clicks go
        // to MenuControls.MoveLeft and MoveRight, which are reached by the left and right arrow
        // keys.
        left = controls.leftArrow.gameObject.AddComponent<Button>();
        left.onClick.AddListener(controls.MoveLeft);
        right = controls.rightArrow.gameObject.AddComponent<Button>();
        right.onClick.AddListener(controls.MoveRight);
        // Play is routed to MenuControls.StartBoyOhBoyWowee on the menu cube.
        play = Press("PlayButton", canvas, controls.StartBoyOhBoyWowee);

        SettingsCanvas settings = Ui<SettingsCanvas>("SettingsCanvas", canvas);
        settings.musicToggle = Ui<Toggle>("MusicToggle", settings.transform);
        settings.SFXToggle = Ui<Toggle>("SFXToggle", settings.transform);

        RemoveAdsButton removeAds = Ui<RemoveAdsButton>("RemoveAdsButton", canvas);
        removeAds.t = Label("RemoveAdsLabel", removeAds.transform);
        PressButtonEffect purchase = removeAds.gameObject.AddComponent<PressButtonEffect>();
        // The click goes to PurchaseIAP on the PressButtonEffect of this same object. No static
        // field keeps this button, so Program has no key for it.
        removeAds.gameObject.AddComponent<Button>().onClick.AddListener(purchase.PurchaseIAP);

        // Only the tutorial button is kept for taps. The other Effect buttons are built but
        // reachable by no key, and the Facebook one is handed to SettingsCanvas as a GameObject.
        tutorial = Effect("TutorialButton", canvas, e => e.PlayTutorial);
        Effect("LeaderboardsButton", canvas, e => e.OpenLeaderboards);
        Effect("AchievementsButton", canvas, e => e.OpenAchievements);
        settings.FacebookButton = Effect("FacebookButton", canvas, e => e.ConnectFacebook).gameObject;
        Effect("VexentoTwitterButton", canvas, e => e.OpenVexentoTwitter);
        Effect("VexentoYoutubeButton", canvas, e => e.OpenVexentoYoutube);
        Effect("IxvaRenTwitterButton", canvas, e => e.OpenIxvaRenTwitter);

        Ui<SocialMenu>("SocialMenu", canvas).title = Label("SocialTitle", canvas);
        Ui<PlatformDependentButton>("PlatformButton", canvas).label = Label("PlatformLabel", canvas);
        TestAudio bar = Make<TestAudio>("AudioBar");
        bar.multiplier = 10;
        bar.max = 2;
        bar.hasMax = true;
    }

    /// <summary>
    /// The selector is called with the newly made effect, so e =&gt; e.PlayTutorial binds the
    /// listener to this button's own PressButtonEffect and not to any other instance.
    /// </summary>
    static Button Effect(string name, Transform canvas, Func<PressButtonEffect, UnityAction> action) {
        PressButtonEffect effect = Ui<PressButtonEffect>(name, canvas);
        Button button = effect.gameObject.AddComponent<Button>();
        button.onClick.AddListener(action(effect));
        return button;
    }

    static void BuildGameplay() {
        // Index order is shared across the whole scene: 0 red, 1 orange, 2 purple, 3 blue, 4
        // green. Pool materials and colours, pads and ChangeColour.ColourList (this same array)
        // all rely on it.
        Color[] colours = { new Color(1, 0.2f, 0.2f), new Color(1, 0.5f, 0.1f), new Color(0.6f, 0.3f, 0.8f), new Color(0.3f, 0.5f, 1), new Color(0.3f, 0.8f, 0.3f) };
        Material[] paints = new Material[5];
        string[] names = { "Red", "Orange", "Purple", "Blue", "Green" };
        for (int i = 0; i < 5; i++) paints[i] = Paint(names[i], colours[i]);

        GameObject cam = Make("Main Camera", null, typeof(Camera));
        cam.transform.position = new Vector3(0, 1, -10);
        // The background matches MainCamera.blue and ChangeColour.regularColor, all (0.1, 0.2,
        // 0.5).
        cam.GetComponent<Camera>().backgroundColor = new Color(0.1f, 0.2f, 0.5f);
        MainCamera mainCamera = cam.AddComponent<MainCamera>();
        mainCamera.blue = new Color(0.1f, 0.2f, 0.5f);
        mainCamera.black = Color.black;
        mainCamera.white = Color.white;
        // Both screen effects are attached switched off.
        cam.AddComponent<CC_AnalogTV>().enabled = false;
        cam.AddComponent<CC_FastVignette>().enabled = false;
        cam.AddComponent<EnableCameraDepthInForward>();
        cam.AddComponent<CustomImageEffect>().effectMaterial = Paint("ScreenEffect", Color.white);

        RectTransform canvas = Ui("GameCanvas");
        ScoreController score = Make<ScoreController>("ScoreController");
        LevelController level = Make<LevelController>("LevelController");
        level.EnterMMSFX = Tone("EnterMegaMode", 500);
        level.ExitMMSFX = Tone("ExitMegaMode", 300);
        level.MM_Color_Strip = Paint("MegaStrip", Color.white);
        level.MM_Color_Block = Paint("MegaBlock", Color.white);
        level.R_Color_Strip = Paint("Strip", new Color(0.2f, 0.2f, 0.3f));
        level.fallingStarsPS = Make<ParticleSystem>("FallingStars");

        ChangeColour change = level.changeColour = Make<ChangeColour>("Background");
        change.spriteColour = Paint("Sprite", Color.white);
        change.regularColor = new Color(0.1f, 0.2f, 0.5f);
        change.comboColor = Color.white;
        change.changeTime = 0.5f;
        change.ColourList = colours;
        TestAudioInspector bar = Make<TestAudioInspector>("AudioFX", change.transform);
        // Reads an AudioSource through the static MusicController.mc, so that field must be set
        // before this builder runs. The only MusicController created in this file is the one made
        // in BuildSplash.
        bar.audio = MusicController.mc.audioSource;
        bar.multiplier = 10;
        bar.max = 2;
        bar.hasMax = true;

        EndPanel end = level.endPanel = Ui<EndPanel>("EndPanel", canvas);
        // Off, and laid out where HideEndPanel sends it, so that ShowEndPanel slides it in.
        retry = Press("RetryButton", end.transform, () => end.HideEndPanel(Gameplay));
        // Both end-panel buttons leave through HideEndPanel with a scene index: retry passes
        // Gameplay (2) and menu passes Menu (1).
        menu = Press("MenuButton", end.transform, () => end.HideEndPanel(Menu));
        end.header = At(Ui("Header", end.transform), 0, 300);
        end.retryButton = At((RectTransform)retry.transform, 400, 0);
        end.menuButton = At((RectTransform)menu.transform, -200, 0);
        end.LBButton = At(Ui("LBButton", end.transform), 0, -300);
        end.retryShadow = At(Ui("RetryShadow", end.transform), 1015, 0);
        end.menuShadow = At(Ui("MenuShadow", end.transform), -958, 0);
        end.LBShadow = At(Ui("LBShadow", end.transform), 0, -923.9f);
        end.scoreLabel = Label("ScoreLabel", end.transform, "Score");
        // The chained assignments give ScoreController and EndPanel the same Text objects for
        // score, combo and mega combo, so a value written by either shows in one place.
        end.scoreText = score.EPScoreText = Label("EndScore", end.transform);
        end.comboLabel = Label("ComboLabel", end.transform, "Best Combo");
        end.comboText = score.EPComboText = Label("EndCombo", end.transform);
        end.megaComboLabel = Label("MegaComboLabel", end.transform, "Mega Combo");
        end.megaComboText = score.EPMegaComboText = Label("EndMegaCombo", end.transform);
        end.SSThumb = Ui<Image>("Thumbnail", end.transform);
        // Deactivated only after every child is wired. While it is off, retry and menu are not
        // activeInHierarchy, so Program's Tap ignores them until the panel is shown.
        end.gameObject.SetActive(false);

        RectTransform adRoot = Ui("AdPanel", canvas);
        // Off at the start, so the watch-ad tap does nothing until the panel is activated.
        adRoot.gameObject.SetActive(false);
        AdPanel ad = level.adPanel = adRoot.gameObject.AddComponent<AdPanel>();
        ad.msg = Label("AdMessage", adRoot, "Watch an ad to continue?");
        ad.timer = Ui<Image>("AdTimer", adRoot);
        watchAd = Press("WatchAdButton", adRoot, ad.WatchAd);

        RectTransform freeRoot = Ui("FreePanel", canvas);
        // Likewise off, so free-continue needs the panel to be shown first.
        freeRoot.gameObject.SetActive(false);
        FreePanel free = level.freePanel = freeRoot.gameObject.AddComponent<FreePanel>();
        free.circle = Ui("FreeCircle", freeRoot);
        free.scaleAmount = new Vector3(0.1f, 0.1f, 0.1f);
        freeContinue = Press("FreeContinueButton", freeRoot, free.FreeContinue);

        PoolController pool = Make<PoolController>("PoolController");
        // Both difficulty curves are created with no keys.
        pool.difficulty = new AnimationCurve();
        pool.megaDifficulty = new AnimationCurve();
        pool.redMat = paints[0];
        pool.orangeMat = paints[1];
        pool.purpleMat = paints[2];
        pool.blueMat = paints[3];
        pool.greenMat = paints[4];
        pool.special = Paint("Special", Color.white);
        pool.redCol = colours[0];
        pool.orangeCol = colours[1];
        pool.purpleCol = colours[2];
        pool.blueCol = colours[3];
        pool.greenCol = colours[4];

        Box box = Solid<Box>("Box", Vector3.zero, Vector3.one, paints[0]);
        box.rb = box.gameObject.AddComponent<Rigidbody>();
        box.bc = box.GetComponent<BoxCollider>();
        box.specialMat = pool.special;
        box.megaMat = Paint("Mega", Color.black);
        box.vertexColorMat = Paint("VertexColour", Color.white);
        box.bouncyMat = new PhysicMaterial { name = "Bouncy" };
        box.regularMat = new PhysicMaterial { name = "Regular" };
        // The model is the same mesh instance that the box's MeshFilter holds.
        box.cubeModel = box.GetComponent<MeshFilter>().sharedMesh;
        box.ps = Make<ParticleSystem>("BoxParticles", box.transform);
        box.tr = box.gameObject.AddComponent<TrailRenderer>();
        // The pool keeps what Host.Asset returns for the built box, not the box reference itself;
        // the same is done for the pulse below.
        pool.box = Host.Asset(box);

        Pulse pulse = Solid<Pulse>("Pulse", Vector3.zero, Vector3.one, paints[0]);
        // The pulse's collider is a trigger and its body ignores gravity.
        pulse.GetComponent<BoxCollider>().isTrigger = true;
        pulse.rb = pulse.gameObject.AddComponent<Rigidbody>();
        pulse.rb.useGravity = false;
        pool.pulse = Host.Asset(pulse);

        var blocks = new ColorBlock[5];
        for (int i = 0; i < 5; i++) {
            // Each pad sits at its lane's x, at y -0.3 and z -6. For i = 3 that is the blue pad at
            // x 1.4, given a 400 Hz splat (250 + 50·3).
            ColorBlock block = blocks[i] = Solid<ColorBlock>("Pad " + names[i], new Vector3(columns[i], -0.3f, -6), new Vector3(1.2f, 0.4f, 1.2f), paints[i]);
            block.originalMaterial = paints[i];
            block.originalColor = colours[i];
            block.splatSFX = Tone("Splat " + names[i], 250 + 50 * i);
            Make<ParticleSystem>("Splat", block.transform);
            // Each strip is centred at z 4 with depth 16, so it spans z -4 to 12 ahead of the
            // pads. Every strip uses the level's single R_Color_Strip material whatever its lane.
            Solid<ColorStrip>("Strip " + names[i], new Vector3(columns[i], -0.25f, 4), new Vector3(1.2f, 0.5f, 16), level.R_Color_Strip);
        }
        level.colorBlocks = blocks;
        BoxCollider start = Make<StartTrigger>("StartTrigger").gameObject.AddComponent<BoxCollider>();
        start.transform.position = new Vector3(0, 0.5f, -7);
        // Spans x -3.75 to 3.75 and z -7.25 to -6.75: all five lanes, just behind the pads at z
        // -6.
        start.size = new Vector3(7.5f, 2, 0.5f);
        start.isTrigger = true;
        BoxCollider far = Make<End>("End").gameObject.AddComponent<BoxCollider>();
        far.transform.position = new Vector3(0, 0, 14);
        // Spans z 13.5 to 14.5, beyond the far end of the strips at z 12.
        far.size = new Vector3(8, 3, 1);
        far.isTrigger = true;

        GameObject player = Make("Player");
        // Starts over the middle lane (x 0), above the pads at z -6.
        player.transform.position = new Vector3(0, 1.6f, -6);
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<BoxCollider>();
        Controls controls = player.AddComponent<Controls>();
        controls.gap = 1.4f;
        controls.movementSFX = Tone("Move", 700);
        controls.leftTeleporter = Make("LeftTeleporter").transform;
        controls.leftTeleporter.position = new Vector3(-3.5f, 0.5f, -6);
        // The teleporters sit at x ±3.5, just outside the outer lanes at ±2.8, and start at zero
        // scale.
        controls.leftTeleporter.localScale = Vector3.zero;
        controls.rightTeleporter = Make("RightTeleporter").transform;
        controls.rightTeleporter.position = new Vector3(3.5f, 0.5f, -6);
        controls.rightTeleporter.localScale = Vector3.zero;
        Player p = player.AddComponent<Player>();
        p.smashForce = -1500;
        p.hitSpecialSFX = Tone("HitSpecial", 900);
        p.hitMegaSFX = Tone("HitMega", 950);
        Make<SkinnedMeshRenderer>("PlayerMesh", player.transform);

        score.scoreText = Label("Score", canvas, "0");
        score.scoreBox = Ui("ScoreBox", canvas).gameObject;
        score.comboBox = Ui<Image>("ComboBox", canvas);
        score.comboText = Label("Combo", score.comboBox.transform, "0");
        score.comboBreakFXBox = Ui("ComboBreak", canvas);
        score.comboBreakFXBox.gameObject.AddComponent<Image>();
        // The combo-break box, control circle, highlight, movement section and slam section all
        // start inactive.
        score.comboBreakFXBox.gameObject.SetActive(false);
        score.comboBreakText = Label("ComboBreakText", score.comboBreakFXBox);
        score.ComboAlert = Label("ComboAlert", canvas);
        score.MMComboBox = Ui("MegaComboBox", canvas);
        score.MMComboText = Label("MegaCombo", score.MMComboBox);
        score.TutorialText = Label("TutorialText", canvas);
        score.TutorialTipText = Label("TutorialTip", canvas);
        score.controlCircle = Ui("ControlCircle", canvas);
        score.controlCircle.gameObject.SetActive(false);
        score.heartFX = Ui("Heart", canvas);
        score.heartPos = Ui("HeartPos", canvas);
        score.circle = Ui("Highlight", canvas);
        score.circle.gameObject.AddComponent<Image>();
        score.circle.gameObject.SetActive(false);
        score.movementSection = Ui<Image>("MovementSection", canvas);
        score.movementSection.gameObject.SetActive(false);
        score.slamSection = Ui<Image>("SlamSection", canvas);
        score.slamSection.gameObject.SetActive(false);

        // Program's printout skips text from any object carrying FPSDisplay, which keeps this
        // label out of the console.
        Label("FPS", canvas).gameObject.AddComponent<FPSDisplay>();
        TestVC vc = Make<TestVC>("VertexColours");
        vc.gameObject.AddComponent<MeshFilter>().sharedMesh = Cube();
        // The vertex-colour test object gets colours[2], the purple entry.
        vc.col = colours[2];
    }
}
