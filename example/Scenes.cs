/*
 * Builds each scene's objects in code and registers the builders with Host by scene name. The main
 * menu, both cutscenes and every level call Managers; level scenes also call PlayObjects, which
 * puts the player, camera, HUD and pause menu under one SingletonPersister root. Level(id) lays
 * each level out along x at id × LevelSpacing and then adds content for that id. Public fields are
 * assigned directly, and non-public ones go through Build.Set. Within MainMenu, pages are created
 * before the root navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The host's scenes, built in code: the main menu, the two cutscenes and the three levels.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each index is the id passed to Level and also the position of that level's LevelData in
    /// Managers.
    /// </summary>
    public static readonly string[] LevelNames = { "Alpha_Tutorial", "Alpha_Asian_Diff", "Alpha_Sandbox" };
    /// <summary>
    /// The x offset between levels, so level id 2 starts at x 400.
    /// </summary>
    public const float LevelSpacing = 200f;

    public static void Register()
    {
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("StartCutscene", () => Cutscene<StartCutscene>("Start"));
        // The end cutscene is registered under the name "EndCutscene UNLOAD", and its end text is
        // created at the scene root.
        Host.RegisterScene("EndCutscene UNLOAD", () => Cutscene<EndCutscene>("End").endText = Text("EndText", null, "The end."));
        for (int i = 0; i < LevelNames.Length; i++)
        {
            // The copy is needed because a for loop shares one variable across iterations; without
            // it every lambda would see LevelNames.Length.
            int id = i;
            Host.RegisterScene(LevelNames[i], () => Level(id));
        }
    }

    // MANAGERS: every scene holds them; the copies in later scenes remove themselves.
    static void Managers()
    {
        var go = Obj("Managers");
        go.AddComponent<GameManager>();
        var db = go.AddComponent<AssetDB>();
        // One LevelData per name, in the same order; signalLevel runs 1..3 and the display names
        // are "Level 1".."Level 3".
        db.allLevels = new LevelData[LevelNames.Length];
        for (int i = 0; i < LevelNames.Length; i++)
        {
            var level = ScriptableObject.CreateInstance<LevelData>();
            level.sceneName = LevelNames[i];
            level.displayName = "Level " + (i + 1);
            level.signalLevel = i + 1;
            level.cameraZoom = 8f;
            level.cameraLerpDur = 1f;
            db.allLevels[i] = level;
        }
        var audio = go.AddComponent<AudioManager>();
        // Music and sfx play from separate child objects, each with its own source and clip.
        audio.music = Audio(Obj("Music", go.transform));
        audio.sfx = Audio(Obj("Sfx", go.transform));
        audio.buttonPress = Card();
    }

    static Camera MakeCamera(Transform parent)
    {
        var cam = Add<Camera>("Main Camera", parent);
        // The tag is what lets Camera.main find this camera, which Program.Show relies on.
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 8f;
        return cam;
    }

    // MAIN MENU
    static void MainMenu()
    {
        Add<EventSystem>("EventSystem");
        Managers();
        var cam = MakeCamera(null);
        var camMove = cam.gameObject.AddComponent<MenuCamMovement>();
        // Fields set by name through Build.Set; the start and end points are bare objects at y -1
        // and y 1.
        Set(camMove, "YSpeed", 5f);
        Set(camMove, "StartPoint", Obj("CamLow", null, 0, -1));
        Set(camMove, "EndPoint", Obj("CamHigh", null, 0, 1));

        var canvas = Obj("Menu");
        var menu = canvas.AddComponent<MainMenu>();

        // Pages first: each page's Start hides its own links before the root's Start hides the pages.
        var levelSelect = LevelSelect(canvas.transform, "");
        var settings = Settings(canvas.transform, "");
        var credits = Add<CreditsScreen>("CreditsPage", canvas.transform);
        credits.back = Btn("CreditsBack", credits.transform);
        credits.cutscene = Btn("Ending", credits.transform);
        credits.firstSelected = credits.cutscene.gameObject;
        // Pages with no sub-pages get an empty link array.
        credits.pageLinksInspector = new SerialKeyValuePair<Button, UISubmodule>[0];
        Slides(credits.transform);
        // Builds a QuitPrompt page with ConfirmQuit and CancelQuit buttons.
        var quit = Exit(canvas.transform, "Quit");

        var root = Add<MenuNavigation>("Root", canvas.transform);
        menu.navigation = root;
        root.quit = quit;
        root.volume = Obj("Volume", canvas.transform);
        root.scoreboard = Text("Scoreboard", root.transform);
        root.play = Btn("Play", root.transform);
        root.firstSelected = root.play.gameObject;

        // Each pair links a root button to the page it opens; the Quit button opens the prompt
        // built above.
        root.pageLinksInspector = new[]
        {
            Link(Btn("LevelSelect", root.transform), levelSelect),
            Link(Btn("Settings", root.transform), settings),
            Link(Btn("Credits", root.transform), credits),
            Link(Btn("Quit", root.transform), root.quit),
        };

        // The alpha level buttons, wired as the inspector would.
        var levels = Add<Levels>("Levels", root.transform);
        // Listeners are added in code and point at the Levels component's own methods.
        Btn("Tutorial", levels.transform).onClick.AddListener(levels.tutorial);
        Btn("Asian", levels.transform).onClick.AddListener(levels.asian);
        Btn("Sandbox", levels.transform).onClick.AddListener(levels.sandbox);

        // Scenery
        var parallax = Add<ParallaxMenu>("Parallax", canvas.transform);
        // Each layer is 200 wider and 100 taller than the one behind it.
        parallax.layers = new[] { Rect("Back", parallax.transform, 1920, 1080), Rect("Middle", parallax.transform, 2120, 1180), Rect("Front", parallax.transform, 2320, 1280) };
        var look = Add<CursorFollowMenu>("Face", canvas.transform);
        look.bounds = Rect("EyeBounds", look.transform, 200, 100);
        // The eyes rect is a child of the bounds rect.
        look.eyes = Rect("Eyes", look.bounds, 80, 40);
    }

    static LevelSelectScreen LevelSelect(Transform parent, string prefix)
    {
        var page = Add<LevelSelectScreen>(prefix + "LevelSelectPage", parent);
        page.back = Btn(prefix + "LevelSelectBack", page.transform);
        Add<GridLayoutGroup>("Grid", page.transform);
        page.firstSelected = page.back.gameObject;
        page.pageLinksInspector = new SerialKeyValuePair<Button, UISubmodule>[0];
        // Host builds the prefab from this factory; the factory's objects are made without a
        // parent.
        page.btnPrefab = Host.BuildPrefab(() =>
        {
            var b = Add<LevelSelectButton>("LevelButton");
            b.btn = b.gameObject.AddComponent<Button>();
            b.title = Text("Title", b.transform);
            return b.gameObject;
        }).GetComponent<LevelSelectButton>();
        return page;
    }

    static SettingsScreen Settings(Transform parent, string prefix)
    {
        var page = Add<SettingsScreen>(prefix + "SettingsPage", parent);
        page.back = Btn(prefix + "SettingsBack", page.transform);
        page.keyboardConfig = Btn(prefix + "Keymap", page.transform);
        // Only the main-menu copy gets ResetStats; in the pause copy that field is never assigned.
        if (prefix == "") page.resetStats = Btn("ResetStats", page.transform);
        page.fullScreen = Btn(prefix + "Fullscreen", page.transform);
        page.musicVol = Slider(prefix + "Music", page.transform);
        page.soundVol = Slider(prefix + "Sound", page.transform);
        page.firstSelected = page.keyboardConfig.gameObject;

        // The keymap page is shown in place of the settings page, so it is a sibling.
        var keymap = Add<KeymapScreen>(prefix + "KeymapPage", parent);
        keymap.back = Btn(prefix + "KeymapBack", keymap.transform);
        keymap.preset1 = Btn(prefix + "ArrowKeys", keymap.transform);
        keymap.preset2 = Btn(prefix + "WASD", keymap.transform);
        Add<GridLayoutGroup>("Grid", keymap.transform);
        keymap.keySettings = new List<InputKey>();
        keymap.firstSelected = keymap.preset1.gameObject;
        keymap.pageLinksInspector = new SerialKeyValuePair<Button, UISubmodule>[0];
        keymap.inputKeyPrefab = Host.BuildPrefab(() =>
        {
            var row = Add<InputKey>("KeyRow");
            row.btn = row.gameObject.AddComponent<Button>();
            row.key = Text("Action", row.transform);
            row.value = Text("Key", row.transform);
            return row.gameObject;
        }).GetComponent<InputKey>();

        page.keymapScreen = keymap;
        // The keymap page is linked from the Keymap button and is also held directly in
        // keymapScreen.
        page.pageLinksInspector = new[] { Link(page.keyboardConfig, keymap) };
        return page;
    }

    static InputSlider Slider(string name, Transform parent)
    {
        var s = Add<InputSlider>(name, parent);
        s.valueTxt = Text(name + "Value", s.transform);
        // Both sliders use the labels "-" and "+", so only their object names pick one button out.
        s.decreaseBtn = Btn(name + "Down", s.transform, "-");
        s.increaseBtn = Btn(name + "Up", s.transform, "+");
        return s;
    }

    static ExitPrompt Exit(Transform parent, string name)
    {
        var page = Add<ExitPrompt>(name + "Prompt", parent);
        page.confirmAction = Btn("Confirm" + name, page.transform);
        page.back = Btn("Cancel" + name, page.transform);
        page.firstSelected = page.back.gameObject;
        page.pageLinksInspector = new SerialKeyValuePair<Button, UISubmodule>[0];
        return page;
    }

    static void Slides(Transform parent)
    {
        var slides = Add<UISlides>("Slides", parent);
        slides.slides = new[] { Obj("Slide1", slides.transform), Obj("Slide2", slides.transform), Obj("Slide3", slides.transform) };
        slides.nextSlide = Btn("NextSlide", slides.transform, ">");
        slides.prevSlide = Btn("PrevSlide", slides.transform, "<");
        slides.slideDisplay = Text("SlideNumber", slides.transform);
    }

    // CUTSCENES: one animator state per slide, named by its number.
    static T Cutscene<T>(string name) where T : Cutscene
    {
        // Cutscene scenes get the managers and a camera but no EventSystem.
        Managers();
        MakeCamera(null);
        var go = Obj(name + "Cutscene");
        go.AddComponent<Animator>();
        var cut = go.AddComponent<T>();
        cut.slideSound = Audio(go);
        cut.persistSound = Audio(Obj("Persist", go.transform));
        cut.totalSlides = 3;
        return cut;
    }

    // LEVELS: laid apart along x, each with ground, a spawn point, camera bounds and an end point.
    static void Level(int id)
    {
        // For example, id 1 gives ox 200: spawn at (202, 0) and camera bounds from (200, 0) to
        // (260, 20).
        float ox = id * LevelSpacing;
        Managers();
        var lm = Add<LevelManager>("LevelManager");
        lm.spawnPoint = Obj("Spawn", lm.transform, ox + 2, 0).transform;
        lm.cameraStartPoint = Obj("CamStart", lm.transform, ox + 0, 0).transform;
        lm.cameraEndPoint = Obj("CamEnd", lm.transform, ox + 60, 20).transform;
        // The LevelManager sits at the origin, so the spawn's world position equals its local one.
        PlayObjects(lm.spawnPoint.position);

        // All geometry hangs from a root at x ox, so the coordinates below are level-local.
        var geo = Obj("Level", null, ox, 0).transform;
        // Ground spans x -10..70 with its top at y 0; each wall is 1 wide, so its inner face meets
        // the ground's end, and it rises from y 0 to 20.
        Box("Ground", geo, 30, -0.5f, 80, 1);
        Box("Wall", geo, -10.5f, 10, 1, 20);
        Box("FarWall", geo, 70.5f, 10, 1, 20);
        // End trigger on layer 0, spanning x 57.5..58.5 and y 0..10.
        var end = Trigger("EndPoint", geo, 58, 5, 1, 10);
        end.gameObject.AddComponent<EndPoint>();
        var signal = end.gameObject.AddComponent<EndSignalEffects>();
        signal.endSound = Audio(end.gameObject);
        signal.ps = end.gameObject.AddComponent<ParticleSystem>();

        if (id == 0) Tutorial(geo);
        if (id == 1) Gadgets(geo);
        if (id == 2) Platforms(geo);
    }

    /// <summary>A 30° slope up to a step, a ladder to a loft, spikes, the tutorial popup, prompts, dialogue and small parts.</summary>
    static void Tutorial(Transform geo)
    {
        // The top face's midpoint sits at (14.27, 1.0) and runs ±2 along 30°, from (12.54, 0) on
        // the ground up to (16, 2), the step's top-left corner.
        Box("Slope", geo, 14.52f, 0.567f, 4, 1, angle: 30);
        Box("Step", geo, 19, 1, 6, 2);
        // Loft spans x 31..40 and y 5..6.
        Box("Loft", geo, 35.5f, 5.5f, 9, 1);
        var ladder = Trigger("Ladder", geo, 30.5f, 3, 1, 6, LadderLayer);
        var tiles = ladder.gameObject.AddComponent<UnityEngine.Tilemaps.Tilemap>();
        // Trigger placed the ladder's centre at (30.5, 3). Moving the transform to (30, 0) and
        // offsetting the collider by (0.5, 3) keeps the collider spanning y 0..6, up past the
        // loft, while the tile cells count up from the transform origin.
        ladder.transform.localPosition = new Vector3(30, 0, 0);
        ladder.offset = new Vector2(0.5f, 3);
        // Six cells, y 0..5, one for each unit of the collider's height.
        for (int y = 0; y < 6; y++) tiles.SetTile(new Vector3Int(0, y, 0), ScriptableObject.CreateInstance<UnityEngine.Tilemaps.Tile>());
        // Spikes span x 44..46 and y 0..0.5 on the hazard layer that the player's DeathChecker
        // masks.
        Trigger("Spikes", geo, 45, 0.25f, 2, 0.5f, HazardLayer);

        var tut = Trigger("TutorialZone", geo, 6, 1.5f, 4, 3).gameObject.AddComponent<Tutorial>();
        Audio(tut.gameObject);
        tut.enable = tut.disable = Card();
        // The mask for layer 3 is 8.
        tut.playerLayer = 1 << PlayerLayer;
        tut.popup = Rect("Popup", tut.transform, 300, 100);
        tut.popup.localPosition = new Vector3(0, 2, 0);
        Text("JumpPrompt", tut.popup).gameObject.AddComponent<KeybindPrompt>().action = InputMap.Jump;
        var move = Text("MovePrompt", tut.popup, "Move with [0] [1]").gameObject.AddComponent<KeybindTextSetter>();
        move.actions = new[] { InputMap.Left, InputMap.Right };
        Add<DirectionPrompt>("Arrow", tut.popup).direction = Dir8.NE;

        var box = Obj("DialogueBox", geo);
        // The box starts inactive; the trigger receives both the box and its dialogue through
        // private fields.
        box.SetActive(false);
        var dialogue = Add<Dialogue>("Dialogue", box.transform);
        dialogue.ParentObj = box;
        dialogue.textComponent = dialogue.gameObject.AddComponent<UnityEngine.UI.Text>();
        dialogue.sentences = new[] { "Hello there.", "Mind the spikes." };
        var talk = Trigger("DialogueZone", geo, 24, 1, 2, 2).gameObject.AddComponent<DialogueTrigger>();
        Set(talk, "_dialogue", dialogue);
        Set(talk, "_dialogueBox", box);

        Add<ObjectRotator>("Rotator", geo, 50, 3).rotateSpeed = 90;
        var reticle = Trigger("Reticle", geo, 52, 2, 1, 1);
        reticle.gameObject.AddComponent<SpriteRenderer>();
        reticle.gameObject.AddComponent<PointToObject>();
        // This camera has no MainCamera tag, so Camera.main still returns the player's camera.
        Add<Camera>("MeasuringCam", geo, 30, 10).gameObject.AddComponent<HideMeasuringCam>();
    }

    /// <summary>A battery, a dash amplifier, a toggle platform and one that works the opposite way, and a force field.</summary>
    static void Gadgets(Transform geo)
    {
        // The battery trigger stays on layer 0 and detects the player through its playerLayer
        // mask.
        var battery = Trigger("Battery", geo, 6, 1, 1, 1).gameObject.AddComponent<Battery>();
        battery.gameObject.AddComponent<Animator>();
        Audio(battery.gameObject);
        battery.playerLayer = 1 << PlayerLayer;
        battery.pickup = Card();

        var amp = Trigger("DashAmp", geo, 12, 1, 2, 2).gameObject.AddComponent<DashAmplifier>();
        Audio(amp.gameObject);
        amp.layer = 1 << PlayerLayer;
        amp.minPitch = 0.8f;
        amp.maxPitch = 1.5f;

        TogglePlatform("TogglePlatform", geo, 20, false);
        TogglePlatform("OppositePlatform", geo, 32, true);

        // The trigger is centred at y 0 with height 6; the offset of 3 moves it to y 0..6 above
        // the field's origin.
        var ff = Trigger("ForceField", geo, 26, 0, 2, 6).gameObject.AddComponent<ForceField>();
        ff.col = ff.GetComponent<BoxCollider2D>();
        ff.col.offset = new Vector2(0, 3);
        ff.forceStart = 120;
        ff.forceEnd = 80;
        ff.ps = ff.gameObject.AddComponent<ParticleSystem>();
        ff.gameObject.AddComponent<Animator>();
        Audio(ff.gameObject);
        // The relay's private _acceptor is the force field, with the player-layer bit as its mask.
        var push = ff.gameObject.AddComponent<TriggerEnterRelay>();
        Set(push, "_acceptor", ff);
        push.layer = 1 << PlayerLayer;
    }

    /// <summary>A death ray behind a crate, a leaping turret, a patrol platform and a yeety platform.</summary>
    static void Platforms(Transform geo)
    {
        // Crate spans x 24.5..25.5 and y 0..2 on the ground layer.
        Box("Crate", geo, 25, 1, 1, 2);
        Ray<DeathRay>("DeathRay", geo, 31, 1, 90);
        // Overrides the range of 10 that Ray sets.
        Ray<LeapingTurret>("Turret", geo, 40, 4, 0).maxRange = 8;

        var pp = Box("PatrolPlatform", geo, 6, 1, 3, 0.5f).gameObject.AddComponent<PatrolPlatform>();
        pp.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Audio(pp.gameObject);
        // The patrol points are siblings under geo rather than children of the platform, so they
        // stay put while it moves from (6, 1) to (12, 1).
        pp.pointA = Obj("PatrolA", geo, 6, 1).transform;
        pp.pointB = Obj("PatrolB", geo, 12, 1).transform;
        pp.directionIndicator = Add<SpriteRenderer>("Direction", pp.transform);

        var yp = Box("YeetyPlatform", geo, 16, 1, 3, 0.5f).gameObject.AddComponent<YeetyPlatform>();
        yp.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        yp.pointA = Obj("YeetA", geo, 16, 1).transform;
        // The yeety platform's points run vertically, from y 1 to y 5.
        yp.pointB = Obj("YeetB", geo, 16, 5).transform;
        yp.directionIndicator = Add<SpriteRenderer>("Direction", yp.transform);
    }

    static void TogglePlatform(string name, Transform geo, float x, bool opposite)
    {
        // Platform spans y 1..1.5; the Inside trigger is a child of the same size, so it moves
        // with the platform.
        var tp = Box(name, geo, x, 1.25f, 3, 0.5f).gameObject.AddComponent<TogglePlatform>();
        tp.oppositeToggle = opposite;
        tp.gameObject.AddComponent<SpriteRenderer>();
        Audio(tp.gameObject);
        tp.toggle = Add<SpriteRenderer>("Indicator", tp.transform);
        tp.toggleSound = Card();
        var inside = Trigger("Inside", tp.transform, 0, 0, 3, 0.5f).gameObject.AddComponent<TriggerEnterRelay>();
        Set(inside, "_acceptor", tp);
        inside.layer = 1 << PlayerLayer;
    }

    static T Ray<T>(string name, Transform geo, float x, float y, float angle) where T : DeathRay
    {
        var ray = Add<T>(name, geo, x, y);
        ray.transform.rotation = Quaternion.Euler(0, 0, angle);
        ray.gameObject.AddComponent<Animator>();
        Audio(ray.gameObject);
        // (1 << 6) | (1 << 3) = 72: ground and player both block the ray.
        ray.blockingLayers = (1 << GroundLayer) | (1 << PlayerLayer);
        ray.laserSprite = Add<SpriteRenderer>("Laser", ray.transform);
        ray.laserSprite.size = new Vector2(0.2f, 0.5f);
        ray.maxRange = 10;
        return ray;
    }

    /// <summary>
    /// The objects kept for play under one SingletonPersister root: EventSystem, player, camera, UI,
    /// RippleEnabler and ResourceManager.
    /// </summary>
    static void PlayObjects(Vector3 spawn)
    {
        // The root is at the origin; every play object below is placed under it.
        var root = Add<SingletonPersister>("Persist").transform;
        Add<EventSystem>("EventSystem", root);
        Add<ResourceManager>("Resources", root);
        var ripple = Add<RippleEnabler>("Ripple", root);
        ripple.ripple = Add<SpriteRenderer>("RippleSprite", ripple.transform);
        MakePlayer(root, spawn);

        // The dolly starts at the spawn, and its camera is a child at local zero.
        var dolly = Add<DollyCam>("Dolly", root, spawn.x, spawn.y);
        dolly.enableDebugControls = true;
        dolly.cam = MakeCamera(dolly.transform);
        dolly.cam.gameObject.AddComponent<ScreenShakeController>();

        var ui = Add<UI>("UI", root);
        var tv = ui.gameObject.AddComponent<TvStaticEnabler>();
        tv.staticOverlay = Obj("Static", ui.transform);
        tv.greyscaleOverlay = Obj("Greyscale", ui.transform);

        var hud = Add<Scoreboard>("HUD", ui.transform);
        hud.container = Obj("ScoreContainer", hud.transform);
        hud.scoreboard = Text("RunScore", hud.container.transform);
        hud.levelCounter = Text("LevelName", hud.transform);
        hud.signalBar = Add<Image>("Signal", hud.transform);
        // Four sprites, from no signal at index 0 to Signal3 at index 3.
        hud.signalLevels = new[] { new Sprite { name = "NoSignal" }, new Sprite { name = "Signal1" }, new Sprite { name = "Signal2" }, new Sprite { name = "Signal3" } };

        var pause = Add<PauseScreen>("PauseScreen", ui.transform);
        ui.pauseScreen = pause;
        // The "Pause" prefix gives names such as PauseSettingsBack; Exit(…, "Menu") builds
        // MenuPrompt with ConfirmMenu and CancelMenu.
        var levelSelect = LevelSelect(pause.transform, "Pause");
        var settings = Settings(pause.transform, "Pause");
        var menu = Exit(pause.transform, "Menu");
        var nav = Add<PauseNavigation>("PauseRoot", pause.transform);
        pause.navigation = nav;
        nav.resume = Btn("Resume", nav.transform);
        nav.retry = Btn("Retry", nav.transform);
        nav.firstSelected = nav.resume.gameObject;
        nav.menu = menu;
        nav.pageLinksInspector = new[]
        {
            Link(Btn("PauseLevelSelect", nav.transform), levelSelect),
            Link(Btn("PauseSettings", nav.transform), settings),
            Link(Btn("MainMenu", nav.transform), menu),
        };
    }

    static void MakePlayer(Transform root, Vector3 spawn)
    {
        // The root is at the origin, so the local spawn coordinates are also world coordinates.
        var go = Obj("Player", root, spawn.x, spawn.y);
        go.tag = "Player";
        go.layer = PlayerLayer;
        var rb = go.AddComponent<Rigidbody2D>();
        var body = go.AddComponent<BoxCollider2D>();
        body.size = new Vector2(0.8f, 1.6f);
        // The offset of 0.8 puts the body's bottom on the transform's y, spanning 0..1.6; the head
        // circle at 1.4 with radius 0.3 reaches 1.7.
        body.offset = new Vector2(0, 0.8f);
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        Audio(go);
        go.AddComponent<PlayerInput>();

        var ground = go.AddComponent<GroundChecker>();
        ground.bodyCol = body;
        ground.groundLayer = 1 << GroundLayer;
        var ladder = go.AddComponent<LadderChecker>();
        ladder.bodyCol = body;
        // A narrower 0.4-wide trigger forwards to the LadderChecker and uses the mask for layer 8,
        // which is 256.
        var relay = Add<TriggerEnterRelay>("LadderSensor", go.transform);
        var sensor = relay.gameObject.AddComponent<BoxCollider2D>();
        sensor.isTrigger = true;
        sensor.size = new Vector2(0.4f, 1.6f);
        sensor.offset = new Vector2(0, 0.8f);
        Set(relay, "_acceptor", ladder);
        relay.layer = 1 << LadderLayer;

        var death = go.AddComponent<DeathChecker>();
        // 1 << 7 = 128, which matches the spikes' layer.
        death.hazardLayer = 1 << HazardLayer;
        death.knockbackDist = 1f;
        death.animDur = 0.3f;
        death.transitionSpeed = 40f;

        var dash = go.AddComponent<PlayerDash>();
        dash.overchargeIndicator = Add<SpriteRenderer>("Overcharge", go.transform);
        dash.overchargeMask = Add<SpriteRenderer>("OverchargeMask", go.transform);
        dash.maskMax = 1f;
        dash.groundLayer = 1 << GroundLayer;
        go.AddComponent<PlayerToggle>();

        var trail = go.AddComponent<GhostTrail>();
        trail.ghostPrefab = Host.BuildPrefab(() => Add<PooledItem>("Ghost").gameObject.AddComponent<SpriteRenderer>().gameObject).GetComponent<PooledItem>();
        var feet = go.AddComponent<FeetPic>();
        feet.ps = Add<ParticleSystem>("Feet", go.transform);

        var sfx = go.AddComponent<PlayerSFX>();
        // One card is shared by all nine sound fields.
        sfx.walk = sfx.climb = sfx.cling = sfx.jump = sfx.land = sfx.dash = sfx.death = sfx.toggle = sfx.toggleActive = Card();
        sfx.footstepInterval = 0.3f;
        sfx.climbInterval = 0.3f;

        var player = go.AddComponent<Player>();
        // Player is added last and is handed the body collider and the overcharge indicator
        // already made for PlayerDash.
        player.bodyCol = body;
        player.headCol = Add<CircleCollider2D>("Head", go.transform, 0, 1.4f);
        player.headCol.radius = 0.3f;
        player.headCol.isTrigger = true;
        player.overchargeIndicator = dash.overchargeIndicator;
        player.momentumTrail = Add<TrailRenderer>("Momentum", go.transform);
    }
}
