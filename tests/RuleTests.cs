/*
 * Checks single rules the game depends on, each by setting up one case and reading back state,
 * panels or the log. The rules cover the singleton guard, the strict high score comparison, when
 * charge points are caught and emptied, the two ways a run ends, panel switching edge cases and
 * the ad schedule. Several tests change objects directly between commands, such as setting the
 * score, emptying a point or moving one, to reach cases a normal run would not reach.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the game rests on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void A_singleton_keeps_the_first_instance_until_its_scene_goes()
    {
        Launch();
        var first = AdManager.Instance;
        var extra = new GameObject("Extra").AddComponent<AdManager>();
        Assert.Same(first, AdManager.Instance);
        // The duplicate is destroyed and logs an error, so Unity's overloaded == reports it as
        // null.
        Assert.True(extra == null);
        Assert.Contains("Error: MSingleton: Cant create another instance Extra", Lines);

        // A reloaded scene brings a new instance, so the guard lasts only for the scene's life.
        Scene.Load();
        Assert.True(AdManager.Instance != null);
        Assert.NotSame(first, AdManager.Instance);
    }

    [Fact]
    public void Only_a_strictly_higher_score_is_a_new_high_score()
    {
        Saved("_highscore=3\n");
        Launch("click Start", "wait 0.3");
        // Setting the score equal to the saved 3 tests the equal case directly.
        Scene.game.score = 3;
        Scene.game.GameOver();
        Do("wait 0.5");
        Assert.StartsWith("[GameOver] score 3, high score 3,", Commands.State());
        Assert.False(Panel<UiPanel_GameOver>(UiPanelType.GameOver).highscoreObj.activeSelf);
    }

    [Fact]
    public void A_charge_point_is_caught_only_inside_its_area_and_while_it_has_charge()
    {
        // Holding this early catches nothing. Once the first point is emptied, holding through it
        // scores nothing and keeps x at 0, and the second point becomes current later.
        Launch("click Start", "hold 0.3");
        Assert.Null(Scene.player.currentBattery);
        ObstacleManager.Instance.constObstacles[0].isEmpty = true;
        Do("wait 0.3");
        Assert.Null(Scene.player.currentBattery);
        Do("hold 0.5");
        Assert.Equal((0, 0f), (Scene.game.score, Scene.player.transform.position.x));
        Assert.Equal(0, Count("Haptic: Selection"));
        Do("wait 0.4");
        Assert.Same(ObstacleManager.Instance.constObstacles[1], Scene.player.currentBattery);
        Do("wait 0.4");
        Assert.Null(Scene.player.currentBattery);
    }

    [Fact]
    public void A_refilled_point_is_empty_after_four_scores_and_lets_the_runner_go()
    {
        // The earlier run and reset leave the first point refilled to 0.99. Holding on it 3.5
        // seconds drains it to 0 after four scores, turns its selector off and hands the camera
        // back to the runner.
        Launch(RunAndBackToMenu);
        Do("click Start", "wait 0.6");
        var battery = ObstacleManager.Instance.constObstacles[0];
        EngineHost.Touch(true);
        EngineHost.Run(3.5f);
        Assert.Equal((true, 0f, 4), (battery.isEmpty, battery.capacity, Scene.game.score));
        Assert.False(battery.selector.enabled);
        Assert.Same(Scene.player.transform, Scene.cam.GetComponent<CameraController>().target);
    }

    [Fact]
    public void The_run_ends_behind_the_start_or_in_a_kill_zone()
    {
        Launch("click Start", "wait 0.3");
        // Facing backward sends the runner behind the start. The second case moves the first point
        // to z 45, and the run ends just short of it.
        Scene.player.transform.eulerAngles = new Vector3(0, 180, 0);
        Do("wait 0.6");
        Assert.StartsWith("[Empty]", Commands.State());

        Launch("click Start");
        ObstacleManager.Instance.constObstacles[0].transform.position = new Vector3(0, 0, 45);
        Do("wait 1");
        Assert.StartsWith("[Empty]", Commands.State());
        Assert.InRange(Scene.player.transform.position.z, 43, 45);
    }

    [Fact]
    public void Switching_to_the_panel_on_screen_does_nothing_and_a_switch_midway_opens_only_the_last_panel()
    {
        Launch();
        // Switching to the panel already shown must leave it interactable and out of transition.
        Scene.ui.SwitchPanel(UiPanelType.Menu);
        Assert.True(Scene.ui.CurrentView.GetComponent<CanvasGroup>().interactable);
        Assert.False(Scene.ui.CurrentView.isInTransition);

        // A switch to Pause overtaken one frame later by InGame should leave only InGame active.
        Scene.ui.SwitchPanel(UiPanelType.Pause);
        EngineHost.Frame();
        Scene.ui.SwitchPanel(UiPanelType.InGame);
        EngineHost.Run(1);
        Assert.Equal(new[] { UiPanelType.InGame }, Scene.ui.panels.Where(p => p.gameObject.activeSelf).Select(p => p.Type));
    }

    [Fact]
    public void Ads_follow_three_free_runs_then_every_second_run_across_restarts()
    {
        // Each entry is the running total of shown ads. Calls five, seven and nine show one, and
        // the saved counters carry the pattern across the restart.
        var ads = new List<int>();
        Launch();
        for (int i = 0; i < 7; i++)
        {
            AdManager.Instance.ShowAd();
            ads.Add(Count("Ad shown"));
        }
        EngineHost.Quit();
        Launch();
        for (int i = 0; i < 2; i++)
        {
            AdManager.Instance.ShowAd();
            ads.Add(Count("Ad shown"));
        }
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 2, 2, 3 }, ads);
    }
}
