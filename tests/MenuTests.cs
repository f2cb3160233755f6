/*
 * Tests for the pause dialog, the settings dialog, the main menu's startup and the Animation Play
 * overload that takes a clip name, a flag and a callback. Each test starts from Host.Fresh and
 * builds only the objects it needs with the Host helpers. It then drives them through Messenger
 * events, direct handler calls and Engine.Run or Engine.Frame. The assertions read Time.timeScale,
 * active state, slider values, audio playback and the data that Host.Saved reads back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Empty behaviour whose only job is to start coroutines in the animation test.
    /// </summary>
    class Runner : MonoBehaviour { }

    /// <summary>
    /// Creates a Music component, gives it its own AudioSource and assigns that source to the
    /// component's "music" field, so tests can check isPlaying on the returned source.
    /// </summary>
    static AudioSource Music()
    {
        var music = Host.Make<Music>("Music");
        var source = music.gameObject.AddComponent<AudioSource>();
        Host.Set(music, ("music", source));
        return source;
    }

    /// <summary>
    /// Builds a PauseDialog, then adds Music and Sound sliders under its "dialog" panel so the
    /// dialog has sliders to fill from the saved settings.
    /// </summary>
    static PauseDialog Pause()
    {
        var pause = Host.Dialog<PauseDialog>();
        var panel = Host.Get<RectTransform>(pause, "dialog").gameObject;
        pause.music = Host.Child(panel, "Music", typeof(RectTransform)).AddComponent<Slider>();
        pause.sound = Host.Child(panel, "Sound", typeof(RectTransform)).AddComponent<Slider>();
        return pause;
    }

    [Fact]
    public void OnPausedStopsTimeShowsTheSavedSettingsSavesTogglesAndResumeHidesAcrossScenes()
    {
        Host.Fresh();
        Host.Manager();
        var music = Music();
        Host.Level();
        Pause();
        // Music is saved as off before pausing, so the sliders should read 0 for music and 1 for
        // sound.
        GameManager.SetMusic(false);

        Messenger.Invoke("OnPaused");
        var pause = PauseDialog.Instance;
        var panel = Host.Get<RectTransform>(pause, "dialog");
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.gameObject.activeSelf);
        Assert.NotNull(pause.transform.parent.GetComponent<Canvas>());
        Assert.Equal(0, pause.music.value);
        Assert.Equal(1, pause.sound.value);
        // The panel's scale reaches 1, to three decimals, within 0.32 seconds while timeScale is
        // still 0.
        Engine.Run(0.32f);
        Assert.Equal(1, panel.localScale.x, 3);

        // Each toggle is checked both on the AudioSource and in the saved data.
        pause.OnMusicChanged(1);
        Assert.True(music.isPlaying);
        Assert.True(Host.Saved().Music);
        pause.OnMusicChanged(0);
        pause.OnSoundChanged(0);
        Assert.False(music.isPlaying);
        Assert.False(Host.Saved().Music || Host.Saved().Sound);

        // Resume restores timeScale at once, but the dialog stays active through a closing phase:
        // still shown at 0.1 seconds and hidden by 0.4 seconds in total.
        pause.OnResume();
        Assert.Equal(1, Time.timeScale);
        Engine.Run(0.1f);
        Assert.True(pause.gameObject.activeSelf);
        Engine.Run(0.3f);
        Assert.False(pause.gameObject.activeSelf);
        // Once hidden, the dialog is detached from the canvas, and after a scene load the same
        // object is still the Instance.
        Assert.Null(pause.transform.parent);
        SceneManager.LoadScene("Levels");
        Assert.True(pause != null && pause == PauseDialog.Instance);
    }

    [Fact]
    public void MusicTurnedOnInALevelsPausePlaysTheMenusMusicWhenTheGameStartedWithItOff()
    {
        Host.Fresh();
        // The save file is written before the manager exists, so the manager starts with music off
        // and the menu stays silent.
        SaveHelper.Save("Data.bin", new Data { Music = false });
        Host.Manager();
        var source = Music();
        Host.Make<MenuHelper>("MenuHelper");
        // One frame lets MenuHelper run its startup.
        Engine.Frame();
        Assert.False(source.isPlaying);

        SceneManager.LoadScene("Level1");
        Host.Level();
        Pause();
        Messenger.Invoke("OnPaused");
        PauseDialog.Instance.OnMusicChanged(1);
        Assert.True(source.isPlaying);
        Assert.True(Host.Saved().Music);
    }

    [Fact]
    public void PauseMenuHidesAtOnceAndLoadsLevelsOrMenuFromTheGenerator()
    {
        Host.Fresh();
        Host.Manager();
        Pause();
        // From Level1 the menu button should lead to Levels, and from Generator it should lead to
        // Menu.
        foreach (var (from, to) in new[] { ("Level1", "Levels"), ("Generator", "Menu") })
        {
            SceneManager.LoadScene(from);
            new GameObject("Canvas").AddComponent<Canvas>();
            // complexity and timeScale are set to values the assertions later see reset to 0 and
            // 1.
            LevelHelper.complexity = 3;
            Time.timeScale = 0;
            PauseDialog.Instance.Show();
            PauseDialog.Instance.OnMenu();
            Assert.Equal(to, SceneManager.GetActiveScene().name);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, LevelHelper.complexity);
            // Unlike OnResume, OnMenu leaves the dialog inactive straight away, with no wait.
            Assert.False(PauseDialog.Instance == null || PauseDialog.Instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void SettingsDialogInTheSceneStopsTimeAndSavesBloodWithAnOnOffLabel()
    {
        Host.Fresh();
        Host.Manager();
        // A SettingsDialog exists before the scene load, yet the Instance checked later is the one
        // built in the scene.
        Host.Make<SettingsDialog>("Settings");
        SceneManager.LoadScene("Menu");
        new GameObject("Canvas").AddComponent<Canvas>();
        var go = new GameObject("Settings", typeof(RectTransform));
        // The object stays inactive until every field is set, so its setup runs with all of them
        // wired when it is activated.
        go.SetActive(false);
        Slider Slider(string name) => Host.Child(go, name, typeof(RectTransform)).AddComponent<Slider>();
        var settings = Host.Set(go.AddComponent<SettingsDialog>(), ("dialog", Host.Child(go, "Panel", typeof(RectTransform)).transform),
            ("music", Slider("Music")), ("sound", Slider("Sound")), ("blood", Slider("Blood")));
        var label = Host.Make<TextSlider>("Label", ("text", new GameObject("Text").AddComponent<Text>()));
        // The label listener is added before OnBloodChanged, so both react to each slider change.
        settings.blood.onValueChanged.AddListener(label.OnValueChanged);
        settings.blood.onValueChanged.AddListener(settings.OnBloodChanged);
        go.SetActive(true);

        SettingsDialog.Instance.Show();
        Assert.Same(settings, SettingsDialog.Instance);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, settings.music.value);
        Assert.Equal("On", label.text.text);

        // 0.5 reads Off and saves false, while 0.6 reads On and saves true, so the cut-off lies
        // between them and 0.5 counts as off.
        settings.blood.value = 0.5f;
        Assert.Equal("Off", label.text.text);
        Assert.False(Host.Saved().Blood);
        settings.blood.value = 0.6f;
        Assert.Equal("On", label.text.text);
        Assert.True(Host.Saved().Blood);
        settings.OnBack();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MainMenuInitialisesAdsStartsAnalyticsAndPlaysMusicOnlyWhenItIsOn()
    {
        foreach (var on in new[] { true, false })
        {
            Host.Fresh();
            // isInitialized is cleared by reflection on each pass, so the first assertion shows
            // that MenuHelper did the initialising.
            typeof(Advertisement).GetProperty("isInitialized").SetValue(null, false);
            Host.Manager();
            GameManager.SetMusic(on);
            var music = Music();
            Host.Make<MenuHelper>("MenuHelper");
            Engine.Frame();
            Assert.True(Advertisement.isInitialized);
            Assert.True(ISSingleton<FlurryAnalytics>.Instance.IsSessionActive());
            Assert.Equal(on, music.isPlaying);
        }
    }

    [Fact]
    public void AnimationPlayRunsAClipWhileTimeIsStoppedAndCallsBackOnceAtItsEnd()
    {
        Host.Fresh();
        var runner = new GameObject("Runner").AddComponent<Runner>();
        var anim = runner.gameObject.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 0.5f }, "Win");
        // With timeScale at 0 and the flag false, the 0.5-second clip still finishes: no callback
        // after 0.4 seconds, exactly one after 1.4 seconds.
        Time.timeScale = 0;
        int calls = 0;
        runner.StartCoroutine(anim.Play("Win", false, () => calls++));
        Assert.True(anim.isPlaying);
        Engine.Run(0.4f);
        Assert.Equal(0, calls);
        Engine.Run(1);
        Assert.Equal(1, calls);

        var scaled = new GameObject("Scaled").AddComponent<Animation>();
        // With the flag true and time still stopped, this clip is still playing after a second and
        // the callback count stays at 1.
        runner.StartCoroutine(scaled.Play("Win", true, () => calls++));
        Engine.Run(1);
        Assert.True(scaled.isPlaying);
        Assert.Equal(1, calls);
    }
}
