/*
 * Plays the game end to end through Play's Launch and Do. These load the scene, run one engine
 * second, then feed text commands such as click, wait, hold and key. Each test then checks the
 * Commands.State line, panel widgets, scene objects, saved preferences and counted log lines.
 * Saved writes preferences before Launch, so the loaded game reads them. Log counts match whole
 * lines and include every earlier command in the same test. Runs repeat exactly because Play seeds
 * the random generator with 7 and gives each test a fresh prefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game played as a player would, through the example's scene and commands.</summary>
public class GameTests : Play
{
    [Fact]
    public void Launch_shows_the_menu_with_the_saved_high_score_applies_a_theme_and_signs_in()
    {
        // The high score of 7 has to be on file before Launch because it is read when the scene
        // loads.
        Saved("_highscore=7\n");
        Launch();
        Assert.StartsWith("[Menu] score 0, high score 7,", Commands.State());
        Assert.Equal("7", Panel<UiPanel_Menu>(UiPanelType.Menu).higscoreLabel.text);
        Assert.All(Scene.ui.panels.Where(p => p.Type != UiPanelType.Menu), p => Assert.False(p.gameObject.activeSelf));
        // Any theme's camera colour is accepted, so the check holds whichever theme the seeded
        // start picks; fog must follow the camera.
        Assert.Contains(Scene.cam.backgroundColor, ColorManager.Instance.themes.Select(t => t.cameraColor));
        Assert.Equal(Scene.cam.backgroundColor, RenderSettings.fogColor);
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void Start_shows_the_game_panel_and_the_runner_moves()
    {
        // A reset runner sits at z 25, as the pause test shows, so after 0.3 seconds of play it is
        // expected past z 30.
        Launch("click Start", "wait 0.3");
        Assert.StartsWith("[InGame]", Commands.State());
        Assert.True(Scene.player.transform.position.z > 30);
        Assert.True(Scene.game.anim.GetBool("InGame"));
    }

    [Fact]
    public void Holding_inside_a_charge_point_orbits_it_drains_it_and_scores()
    {
        // Holding starts 0.6 seconds into the run, when the runner is inside the first constant
        // point's area.
        Launch("click Start", "wait 0.6");
        var battery = ObstacleManager.Instance.constObstacles[0];
        var follow = Scene.cam.GetComponent<CameraController>();
        EngineHost.Touch(true);
        EngineHost.Run(2);
        Assert.Same(battery.transform, follow.target);
        Assert.Equal(3, Scene.game.score);
        Assert.Equal("3", Panel<UiPanel_InGame>(UiPanelType.InGame).scoreLabel.text);
        Assert.True(battery.capacity < 0.5f);
        // A nonzero x proves the runner left the centre line by orbiting; an uncaught runner keeps
        // x at 0.
        Assert.NotEqual(0, Scene.player.transform.position.x);
        Assert.Equal(1, Count("Haptic: Selection"));
        Assert.Equal(2, Count("Sound: Tap"));

        // The release needs one frame to take effect, so the sampled step runs from the second
        // frame on.
        EngineHost.Touch(false);
        EngineHost.Frame();
        var from = Scene.player.transform.position;
        EngineHost.Frame();
        Assert.Same(Scene.player.transform, follow.target);
        // Subtracting 0.5 along the runner's facing should leave almost nothing, meaning the
        // runner now moves straight ahead 0.5 per frame and no longer orbits.
        var off = Scene.player.transform.position - from - Scene.player.transform.forward * 0.5f;
        Assert.True(System.Math.Abs(off.x) + System.Math.Abs(off.z) < 0.01f);
        Assert.Equal(3, Scene.game.score);
    }

    [Fact]
    public void Every_20_units_past_z_30_the_oldest_pooled_point_moves_ahead()
    {
        Launch("click Start", "wait 1");
        // After one second the pool holds two points parked at z -80 and two ahead at 100 and 120,
        // 20 apart. Every pooled point goes back to -80 on a reset.
        Assert.Equal(new[] { -80f, -80f, 100f, 120f }, ObstacleManager.Instance.obstacles.Select(b => b.transform.position.z));
    }

    [Fact]
    public void Leaving_the_strip_ends_the_run_and_shows_the_final_score_and_a_new_high_score()
    {
        Saved("_highscore=2\n");
        // Holding 2 seconds from 0.6 scores 3, then the runner flies off the strip; Empty comes
        // first and the game over panel only after 3 more seconds.
        Launch("click Start", "wait 0.6", "hold 2", "wait 1");
        Assert.StartsWith("[Empty] score 3", Commands.State());
        Assert.False(Scene.player.avatar.activeSelf);
        Assert.Equal(1, Count("Haptic: Notification Error"));

        Do("wait 3");
        Assert.StartsWith("[GameOver] score 3, high score 3,", Commands.State());
        var gameOver = Panel<UiPanel_GameOver>(UiPanelType.GameOver);
        Assert.Equal("3", gameOver.finalScoreLabel.text);
        Assert.True(gameOver.highscoreObj.activeSelf);
        // The new high score of 3 beats the saved 2 and is written back under the key it was read
        // from.
        Assert.Equal(3, PlayerPrefs.GetInt("_highscore", 0));
        Assert.Equal(1, Count("Push Score: success=True"));
    }

    [Fact]
    public void Pause_freezes_the_run_resume_goes_on_and_cancel_returns_to_the_menu()
    {
        // z is read once the pause has had 0.3 seconds to apply, so an unchanged z a second later
        // shows the run is frozen.
        Launch("click Start", "wait 0.3", "click Pause", "wait 0.3");
        float z = Scene.player.transform.position.z;
        Do("wait 1");
        Assert.StartsWith("[Pause]", Commands.State());
        Assert.Equal(z, Scene.player.transform.position.z);

        Do("click Resume", "wait 0.3");
        Assert.StartsWith("[InGame]", Commands.State());
        Assert.True(Scene.player.transform.position.z > z);

        Do("click Pause", "wait 0.3", "click Cancel", "wait 0.3");
        // Cancel from pause resets the score and puts the runner back at x 0, z 25 with a time
        // scale of 1.
        Assert.StartsWith("[Menu] score 0, high score 0, player x 0.0 z 25.0", Commands.State());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Cancel_on_game_over_resets_runner_points_and_score_and_shows_an_ad_when_due()
    {
        // The saved ad counters are chosen so that the one run played here ends with exactly one
        // ad on Cancel.
        Saved("AdManager_totalRuns=3\nAdManager_localRuns=1\n");
        Launch(RunAndBackToMenu);
        Assert.StartsWith("[Menu] score 0, high score 3, player x 0.0 z 25.0", Commands.State());
        Assert.False(Scene.game.anim.GetBool("InGame"));
        Assert.Equal("0", Panel<UiPanel_InGame>(UiPanelType.InGame).scoreLabel.text);
        // Every constant point is refilled to 0.99 and marked not empty.
        Assert.All(ObstacleManager.Instance.constObstacles, b => Assert.Equal((false, 0.99f), (b.isEmpty, b.capacity)));
        Assert.All(ObstacleManager.Instance.obstacles, b => Assert.Equal(-80, b.transform.position.z));
        Assert.Equal(1, Count("Ad shown"));
    }

    [Fact]
    public void Mute_is_saved_and_restored_when_the_sound_manager_first_loads_after_a_restart()
    {
        // The mute click is stored as soundPause 1, and its own tap sound is already logged as
        // muted.
        Launch("click Mute");
        var menu = Panel<UiPanel_Menu>(UiPanelType.Menu);
        Assert.Equal("SoundOff", menu.muteImage.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("soundPause", 0));
        Assert.Equal(1, Count("Sound: Tap (muted)"));

        // After a restart the saved mute is not applied at launch; the leaderboard click first
        // reaches the sound manager and restores the pause.
        EngineHost.Quit();
        Launch();
        Assert.False(AudioListener.pause);
        Do("click Leaderboard");
        Assert.True(AudioListener.pause);
        Assert.Equal(2, Count("Sound: Tap (muted)"));

        Do("click Mute");
        Assert.Equal("SoundOn", Panel<UiPanel_Menu>(UiPanelType.Menu).muteImage.sprite.name);
        EngineHost.Quit();
        // After unmuting and restarting, the listener is unpaused and its volume climbs from 0 to
        // 1 within 0.8 seconds.
        Launch("click Leaderboard");
        Assert.False(AudioListener.pause);
        Assert.Equal(0, AudioListener.volume);
        Do("wait 0.8");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void Leaderboard_button_shows_the_reported_score()
    {
        Launch(RunAndBackToMenu);
        Do("click Leaderboard");
        Assert.Contains("Leaderboard: " + GPGSIds.leaderboard_top_players + " 3", Lines);
    }

    [Fact]
    public void A_new_colour_theme_fades_in_every_10_seconds()
    {
        // Launch already ran 1 second, so samples fall at 9.5, 9.9, 11.9 and 13.9 seconds: the
        // first two match, the third is mid-fade, the last is a new theme.
        Launch("wait 8.5");
        var first = Scene.cam.backgroundColor;
        Do("wait 0.4");
        Assert.Equal(first, Scene.cam.backgroundColor);
        Do("wait 2");
        var fading = Scene.cam.backgroundColor;
        Do("wait 2");
        var theme = ColorManager.Instance.themes.Single(t => Near(t.cameraColor, Scene.cam.backgroundColor));
        Assert.False(Near(first, theme.cameraColor));
        Assert.False(Near(fading, theme.cameraColor));
        Assert.True(Near(theme.gradientColor, ColorManager.Instance.grad.color));
        Assert.Equal(Scene.cam.backgroundColor, RenderSettings.fogColor);
    }

    /// <summary>
    /// Colours count as equal when the summed red, green and blue differences are under 0.02; alpha
    /// is ignored.
    /// </summary>
    static bool Near(Color a, Color b) => System.Math.Abs(a.r - b.r) + System.Math.Abs(a.g - b.g) + System.Math.Abs(a.b - b.b) < 0.02f;

    [Fact]
    public void Key_S_takes_a_screenshot()
    {
        Launch("key S");
        // The name carries a date and time, so it is matched by pattern.
        Assert.Single(Lines, l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^Screenshot: Screenshot__\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png, 5400x9600$"));
    }

    [Fact]
    public void Every_button_plays_the_tap_sound_and_a_light_haptic()
    {
        // Each of the four clicks adds one tap and one light haptic; waits add neither.
        Launch("click Leaderboard", "click Start", "wait 0.3", "click Pause", "wait 0.3", "click Resume");
        Assert.Equal(4, Count("Sound: Tap"));
        Assert.Equal(4, Count("Haptic: Impact Light"));
    }
}
