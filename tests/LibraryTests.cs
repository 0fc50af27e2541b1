/*
 * Calls the sound library, the MUI panel library and the plugin's status helper directly, using
 * objects built in code rather than taken from the scene. SubController and SubView are minimal
 * MController and MView subclasses, and the view reports type 1 so it can be the controller's
 * default panel. Source adds an AudioSource with a generated 0.1 second clip (4410 samples at
 * 44100 Hz), giving the sound calls something to play and name in the log.
 */
using System.Linq;
using GooglePlayGames.BasicApi;
using MUI;
using UnityEngine;
using Xunit;

/// <summary>The sound library, the MUI library and the plugin's status helper, through their calls.</summary>
public class LibraryTests : Play
{
    public class SubController : MController<int> { }

    public class SubView : MView<int>
    {
        public override int Type => 1;
    }

    static AudioSource Source(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(clip, 4410, 1, 44100, false);
        return source;
    }

    [Fact]
    public void Sound_library_plays_single_sequence_and_random_effects_and_fades_the_master_volume()
    {
        Launch();
        var sound = SoundManager.Instance;
        // At time scale 0 the 0.5 second delay still runs out: the tap appears between 0.4 and 0.6
        // seconds.
        Time.timeScale = 0;
        sound.PlaySingleSfx(E_SFX_Single.Tap, 0.5f);
        EngineHost.Run(0.4f);
        Assert.Equal(0, Count("Sound: Tap"));
        EngineHost.Run(0.2f);
        Assert.Equal(1, Count("Sound: Tap"));
        sound.PauseSingleFx(E_SFX_Single.Tap);
        Assert.Equal(1, Count("Sound paused: Tap"));
        Time.timeScale = 1;

        // Calls 0.1 seconds apart step through the two clips and wrap around. The 0.6 second gap
        // before the fourth call, longer than the 0.5 passed in, starts the sequence over at
        // Step1.
        var sequence = sound.gameObject.AddComponent<SfxSeqence>();
        sequence.seqenceType = E_SFX_Seqence.Run;
        sequence.audioSource = Source(sound.gameObject, "Step");
        sequence.seqenceClips = new[] { AudioClip.Create("Step1", 1, 1, 10, false), AudioClip.Create("Step2", 1, 1, 10, false) };
        sound.sfxSeqences.Add(sequence);
        for (int i = 0; i < 4; i++)
        {
            sound.PlaySfxSeqence(E_SFX_Seqence.Run, 0.5f);
            EngineHost.Run(i == 2 ? 0.6f : 0.1f);
        }
        Assert.Equal(new[] { "Sound: Step1", "Sound: Step2", "Sound: Step1", "Sound: Step1" }, Lines.Where(l => l.StartsWith("Sound: Step")));

        // With one clip, each play logs Eat; an immediate second call plays nothing, but one 0.2
        // seconds later plays again.
        var random = sound.gameObject.AddComponent<SfxRandom>();
        random.sfxRandomType = E_SfxRandomType.Eat;
        random.audioSource = Source(sound.gameObject, "Eat");
        random.clips = new[] { random.audioSource.clip };
        sound.sfxRandomSounds.Add(random);
        sound.PlayRandomSfx(E_SfxRandomType.Eat);
        sound.PlayRandomSfx(E_SfxRandomType.Eat);
        Assert.Equal(1, Count("Sound: Eat"));
        EngineHost.Run(0.2f);
        sound.PlayRandomSfx(E_SfxRandomType.Eat);
        Assert.Equal(2, Count("Sound: Eat"));

        // The fade to 0 is about halfway at 0.35 seconds and complete by 0.75.
        EngineHost.Run(1);
        sound.SetMasterVolume(0);
        EngineHost.Run(0.35f);
        Assert.InRange(AudioListener.volume, 0.45f, 0.55f);
        EngineHost.Run(0.4f);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void MUI_switches_panels_with_fades_then_extra_transitions_then_the_sub_panel()
    {
        Launch();
        var pause = Panel<UiPanel_Pause>(UiPanelType.Pause);
        // Show and Hide each last 0.5 seconds and call OnTransitionDone at their end, so the pause
        // panel stays in transition until that call.
        var effect = new GameObject("Effect");
        var animator = effect.AddComponent<Animator>();
        animator.AddState("Show", 0.5f, "OnTransitionDone");
        animator.AddState("Hide", 0.5f, "OnTransitionDone");
        pause.additionalTransitions.Add(effect.AddComponent<MTransition>());
        // Unity runs the new controller's Awake only when the inactive holder is activated, so the
        // view list and default panel are already set by then.
        var holder = new GameObject("Sub");
        holder.SetActive(false);
        var sub = holder.AddComponent<SubController>();
        var subView = new GameObject("SubView").AddComponent<SubView>();
        sub.ViewReferences = new MBaseView[] { subView };
        sub.defaultPanel = 1;
        sub.showDefaultPanel = true;
        holder.SetActive(true);
        pause.subController = sub;

        // By 0.15 seconds the menu is off and the pause fade is partway. At 0.35 the extra
        // transition still runs and no sub view shows. By 0.85 the default sub view is open.
        Scene.ui.SwitchPanel(UiPanelType.Pause);
        EngineHost.Run(0.15f);
        Assert.False(Panel<UiPanel_Menu>(UiPanelType.Menu).gameObject.activeSelf);
        Assert.InRange(pause.GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
        EngineHost.Run(0.2f);
        Assert.True(pause.isInTransition);
        Assert.Null(sub.CurrentView);
        EngineHost.Run(0.5f);
        Assert.False(pause.isInTransition);
        Assert.Same(subView, sub.CurrentView);
        Assert.True(subView.gameObject.activeSelf);

        // Leaving closes the sub view first, and the pause panel stays active until its fade and
        // Hide transition end, within 0.9 seconds.
        Scene.ui.SwitchPanel(UiPanelType.Menu);
        EngineHost.Run(0.3f);
        Assert.Null(sub.CurrentView);
        Assert.False(subView.gameObject.activeSelf);
        Assert.True(pause.gameObject.activeSelf);
        EngineHost.Run(0.6f);
        Assert.False(pause.gameObject.activeSelf);
        Assert.StartsWith("[Menu]", Commands.State());

        // GetPanel returns a panel only when the requested type matches it, so asking for the
        // pause slot as a menu panel gives null.
        Assert.Same(pause, Scene.ui.GetPanel<UiPanel_Pause>(UiPanelType.Pause));
        Assert.Null(Scene.ui.GetPanel<UiPanel_Menu>(UiPanelType.Pause));
    }

    [Fact]
    public void Only_a_positive_status_is_a_success()
    {
        // 1 counts as success, while 0 and -1 do not.
        Assert.True(CommonTypesUtil.StatusIsSuccess((ResponseStatus)1));
        Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)0));
        Assert.False(CommonTypesUtil.StatusIsSuccess((ResponseStatus)(-1)));
    }
}
