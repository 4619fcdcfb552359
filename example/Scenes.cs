using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The host's scenes, built in code: the main menu, the two cutscenes and the three levels.
/// </summary>
public static class Scenes
{
    public static readonly string[] LevelNames = { "Alpha_Tutorial", "Alpha_Asian_Diff", "Alpha_Sandbox" };
    public const float LevelSpacing = 200f;

    public static void Register()
    {
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("StartCutscene", () => Cutscene<StartCutscene>("Start"));
        Host.RegisterScene("EndCutscene UNLOAD", () => Cutscene<EndCutscene>("End").endText = Text("EndText", null, "The end."));
        for (int i = 0; i < LevelNames.Length; i++)
        {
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
        audio.music = Audio(Obj("Music", go.transform));
        audio.sfx = Audio(Obj("Sfx", go.transform));
        audio.buttonPress = Card();
    }

    static Camera MakeCamera(Transform parent, float x, float y)
    {
        var cam = Add<Camera>("Main Camera", parent, x, y);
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
        var cam = MakeCamera(null, 0, 0);
        var camMove = cam.gameObject.AddComponent<MenuCamMovement>();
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
        credits.pageLinksInspector = new SerialKeyValuePair<Button, UISubmodule>[0];
        Slides(credits.transform);
        var quit = Exit(canvas.transform, "Quit");

        var root = Add<MenuNavigation>("Root", canvas.transform);
        menu.navigation = root;
        root.quit = quit;
        root.volume = Obj("Volume", canvas.transform);
        root.scoreboard = Text("Scoreboard", root.transform);
        root.play = Btn("Play", root.transform);
        root.firstSelected = root.play.gameObject;

        root.pageLinksInspector = new[]
        {
            Link(Btn("LevelSelect", root.transform), levelSelect),
            Link(Btn("Settings", root.transform), settings),
            Link(Btn("Credits", root.transform), credits),
            Link(Btn("Quit", root.transform), root.quit),
        };

        // The alpha level buttons, wired as the inspector would.
        var levels = Add<Levels>("Levels", root.transform);
        Btn("Tutorial", levels.transform).onClick.AddListener(levels.tutorial);
        Btn("Asian", levels.transform).onClick.AddListener(levels.asian);
        Btn("Sandbox", levels.transform).onClick.AddListener(levels.sandbox);

        // Scenery
        var parallax = Add<ParallaxMenu>("Parallax", canvas.transform);
        parallax.layers = new[] { Rect("Back", parallax.transform, 1920, 1080), Rect("Middle", parallax.transform, 2120, 1180), Rect("Front", parallax.transform, 2320, 1280) };
        var look = Add<CursorFollowMenu>("Face", canvas.transform);
        look.bounds = Rect("EyeBounds", look.transform, 200, 100);
        look.eyes = Rect("Eyes", look.bounds, 80, 40);
    }

    static LevelSelectScreen LevelSelect(Transform parent, string prefix)
    {
        var page = Add<LevelSelectScreen>(prefix + "LevelSelectPage", parent);
        page.back = Btn(prefix + "LevelSelectBack", page.transform);
        Add<GridLayoutGroup>("Grid", page.transform);
        page.firstSelected = page.back.gameObject;
        page.pageLinksInspector = new SerialKeyValuePair<Button, UISubmodule>[0];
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
        page.pageLinksInspector = new[] { Link(page.keyboardConfig, keymap) };
        return page;
    }

    static InputSlider Slider(string name, Transform parent)
    {
        var s = Add<InputSlider>(name, parent);
        s.valueTxt = Text(name + "Value", s.transform);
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
        Managers();
        MakeCamera(null, 0, 0);
        var go = Obj(name + "Cutscene");
        go.AddComponent<Animator>();
        var cut = go.AddComponent<T>();
        cut.slideSound = Audio(go);
        cut.persistSound = Audio(Obj("Persist", go.transform));
        cut.totalSlides = 3;
        return cut;
    }

    // LEVELS
    static void Level(int id)
    {
        float ox = id * LevelSpacing;
        Managers();
        var lm = Add<LevelManager>("LevelManager");
        lm.spawnPoint = Obj("Spawn", lm.transform, ox + 2, 0).transform;
        lm.cameraStartPoint = Obj("CamStart", lm.transform, ox + 0, 4).transform;
        lm.cameraEndPoint = Obj("CamEnd", lm.transform, ox + 60, 20).transform;
        PlayObjects(lm.spawnPoint.position);

        var geo = Obj("Level").transform;
        Box("Ground", geo, ox + 30, -0.5f, 80, 1);
        var end = Trigger("EndPoint", geo, ox + 55, 1, 1, 2);
        end.gameObject.AddComponent<EndPoint>();
        var signal = end.gameObject.AddComponent<EndSignalEffects>();
        signal.endSound = Audio(end.gameObject);
        signal.ps = end.gameObject.AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// The objects kept for play under one SingletonPersister root: EventSystem, player, camera, UI,
    /// RippleEnabler and ResourceManager.
    /// </summary>
    static void PlayObjects(Vector3 spawn)
    {
        var root = Add<SingletonPersister>("Persist").transform;
        Add<EventSystem>("EventSystem", root);
        Add<ResourceManager>("Resources", root);
        var ripple = Add<RippleEnabler>("Ripple", root);
        ripple.ripple = Add<SpriteRenderer>("RippleSprite", ripple.transform);
        MakePlayer(root, spawn);

        var dolly = Add<DollyCam>("Dolly", root, spawn.x, spawn.y);
        dolly.cam = MakeCamera(dolly.transform, spawn.x, spawn.y);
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

        var pause = Add<PauseScreen>("PauseScreen", ui.transform);
        ui.pauseScreen = pause;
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
        var go = Obj("Player", root, spawn.x, spawn.y);
        go.tag = "Player";
        go.layer = PlayerLayer;
        var rb = go.AddComponent<Rigidbody2D>();
        var body = go.AddComponent<BoxCollider2D>();
        body.size = new Vector2(0.8f, 1.6f);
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
        var relay = Add<TriggerEnterRelay>("LadderSensor", go.transform);
        var sensor = relay.gameObject.AddComponent<BoxCollider2D>();
        sensor.isTrigger = true;
        sensor.size = new Vector2(0.4f, 1.6f);
        sensor.offset = new Vector2(0, 0.8f);
        Set(relay, "_acceptor", ladder);
        relay.layer = 1 << LadderLayer;

        var death = go.AddComponent<DeathChecker>();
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
        sfx.walk = sfx.climb = sfx.cling = sfx.jump = sfx.land = sfx.dash = sfx.death = sfx.toggle = sfx.toggleActive = Card();
        sfx.footstepInterval = 0.3f;
        sfx.climbInterval = 0.3f;

        var player = go.AddComponent<Player>();
        player.bodyCol = body;
        player.headCol = Add<CircleCollider2D>("Head", go.transform, spawn.x, spawn.y + 1.4f);
        player.headCol.radius = 0.3f;
        player.headCol.isTrigger = true;
        player.overchargeIndicator = dash.overchargeIndicator;
        player.momentumTrail = Add<TrailRenderer>("Momentum", go.transform);
    }
}
