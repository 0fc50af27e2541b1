using System;
using System.Collections.Generic;
using System.Linq;
using MUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part for this game: builds the scene that the engine would load, wired as the
/// scripts read it; Commands plays it. Missing art is blank.
/// </summary>
public static class Scene
{
    public static GameManager game;
    public static UiManager ui;
    public static PlayerController player;
    public static Camera cam;

    public static void Load()
    {
        buttons.Clear();
        EngineHost.LoadScene(Build);
    }

    /// <summary>Each panel's buttons by name, for the click command.</summary>
    public static readonly Dictionary<MBaseView, Dictionary<string, Button>> buttons = new Dictionary<MBaseView, Dictionary<string, Button>>();

    static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (parent == null) go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float z = 0) where T : Component =>
        Make(name, parent, x, z).AddComponent<T>();

    static void Build()
    {
        game = Add<GameManager>("GameManager");
        game.anim = game.gameObject.AddComponent<Animator>();
        Add<AdManager>("AdManager");
        Add<SocialManager>("SocialManager");

        cam = Add<Camera>("Main Camera");
        cam.transform.position = new Vector3(0, 20, 15.5f);
        var follow = cam.gameObject.AddComponent<CameraController>();
        cam.gameObject.AddComponent<ScreenShoot>();
        var colors = Add<ColorManager>("ColorManager");
        colors.cam = cam;
        colors.grad = Add<SpriteRenderer>("Gradient", cam.transform);
        colors.themes = new List<Theme>
        {
            new Theme { cameraColor = new Color(0.2f, 0.4f, 0.8f), gradientColor = new Color(0.1f, 0.2f, 0.5f) },
            new Theme { cameraColor = new Color(0.9f, 0.5f, 0.2f), gradientColor = new Color(0.6f, 0.2f, 0.1f) },
            new Theme { cameraColor = new Color(0.3f, 0.8f, 0.4f), gradientColor = new Color(0.1f, 0.5f, 0.2f) },
        };

        player = Add<SphereCollider>("Player", null, 0, 25).gameObject.AddComponent<PlayerController>();
        player.transform.eulerAngles = new Vector3(0, -150, 0);
        player.enabled = false;
        player.gravityPivot = Make("GravityPivot", player.transform).transform;
        player.line = Add<LineRenderer>("Line", player.transform);
        player.avatar = Make("Avatar", player.transform);
        player.destroyPrefab = EngineHost.Prefab(new GameObject("Debris"));
        player.cameraController = follow;
        follow.target = player.transform;
        game.player = player;

        // Three fixed points beside the runner's straight path, so a hold on the way catches one.
        var obstacles = Add<ObstacleManager>("ObstacleManager");
        obstacles.player = player.transform;
        obstacles.constObstacles = new[] { 4f, -4f, 4f }.Select((x, i) => Battery(x, 45 + 25 * i, 18)).ToList();
        obstacles.obstacles = Enumerable.Range(0, 4).Select(i => Battery(0, -80, 14)).ToList();
        game.obstacleManager = obstacles;

        ui = Add<UiManager>("Canvas");
        var menu = Panel<UiPanel_Menu>("Menu");
        menu.higscoreLabel = Add<Text>("HighScore", menu.transform);
        menu.soundStatusSprites = new[] { new Sprite { name = "SoundOff" }, new Sprite { name = "SoundOn" } };
        Button("Start", menu, menu.OnButtonStart);
        Button("Leaderboard", menu, menu.OnButtonLeaderboard);
        menu.muteImage = Button("Mute", menu, menu.OnButtonMute).gameObject.AddComponent<Image>();
        var inGame = Panel<UiPanel_InGame>("InGame");
        inGame.scoreLabel = Add<Text>("Score", inGame.transform);
        Button("Pause", inGame, inGame.OnButtonPause);
        var gameOver = Panel<UiPanel_GameOver>("GameOver");
        gameOver.finalScoreLabel = Add<Text>("FinalScore", gameOver.transform);
        gameOver.highscoreObj = Make("NewHighScore", gameOver.transform);
        Button("Cancel", gameOver, gameOver.OnButtonCancel);
        var pause = Panel<UiPanel_Pause>("Pause");
        Button("Resume", pause, pause.OnButtonResume);
        Button("Cancel", pause, pause.OnButtonCancel);
        Panel<UiPanel_Empty>("Empty");
        ui.ViewReferences = buttons.Keys.ToArray();
        game.ui = player.ui = ui;

        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        var tap = Add<SfxSingle>("Tap", sound.transform);
        tap.sfxType = E_SFX_Single.Tap;
        tap.minPith = tap.maxPith = 1;
        tap.audioSource = tap.gameObject.AddComponent<AudioSource>();
        tap.audioSource.clip = AudioClip.Create("Tap", 4410, 1, 44100, false);
        sound.sfxSinleSounds.Add(tap);
        EngineHost.Resource("Prefabs/SoundManager", sound.gameObject);
    }

    static Battery Battery(float x, float z, float area)
    {
        var battery = Add<Battery>("Battery", null, x, z);
        battery.area = Add<SphereCollider>("Area", battery.transform).transform;
        battery.area.gameObject.tag = "Battery";
        battery.area.localScale = new Vector3(area, area, area);
        battery.capacityIndicator = Make("Indicator", battery.transform).transform;
        battery.selector = Add<SpriteRenderer>("Selector", battery.transform);
        battery.selector.enabled = false;
        Add<SphereCollider>("Core", battery.transform).gameObject.tag = "KillZone";
        return battery;
    }

    static T Panel<T>(string name) where T : MBaseView
    {
        var panel = Add<T>(name, ui.transform);
        buttons[panel] = new Dictionary<string, Button>();
        return panel;
    }

    static Button Button(string name, MBaseView panel, Action onClick)
    {
        var button = Add<Button>(name, panel.transform);
        button.onClick.AddListener(onClick);
        button.gameObject.AddComponent<ButtonFx>();
        buttons[panel][name] = button;
        return button;
    }
}
