/*
 * Checks the menu, level-select, results, audio and credits scripts by building their objects
 * inside the build callback that Load registers, then stepping frames and asserting on the active
 * scene, PlayerPrefs, Time.timeScale and audio state. The Scenes constructor resets the engine
 * before each test. Because Open reloads a scene by rerunning its build callback, variables
 * captured by that callback are reassigned on every reload. A scene change only shows in Active
 * after at least one Engine.Step.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scenes
{
    static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Every row saves difficulty 2, and only the ending scene expects 0, so loading that scene
    /// must clear the stored difficulty while Results leaves it. The rank depends on hits and
    /// misses: for example, 0 and 0 give F and 4 and 1 give A.
    /// </summary>
    [Theory]
    [InlineData("Results", 0, 0, "F", 2)]
    [InlineData("Results", 7, 13, "F", 2)]
    [InlineData("Results", 2, 3, "D", 2)]
    [InlineData("Results", 13, 7, "C", 2)]
    [InlineData("Results", 7, 3, "B", 2)]
    [InlineData("Results", 4, 1, "A", 2)]
    [InlineData("ending scene", 9, 1, "S", 0)]
    public void TheResultsShowTheStoredRunAndItsRank(string scene, int hits, int misses, string rank, int difficulty)
    {
        (string key, int value)[] saved = { ("score", 4520), ("streak", 4), ("missed", 2), ("totalHit", hits), ("totalMiss", misses), ("difficulty", 2) };
        // These are written before Load so the values exist when the result scripts start during
        // Open's frames.
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        // This stays null until the build callback runs inside Load.
        TextMeshProUGUI[] texts = null;
        Load(scene, () => texts = Results());
        // The expected order is score, streak, missed, rank, which matches the order of the texts
        // returned by Results.
        Assert.Equal(new[] { "4520", "4", "2", rank }, texts.Select(t => t.text));
        Assert.Equal(difficulty, PlayerPrefs.GetInt("difficulty"));
    }

    [Fact]
    public void ALevelButtonOnTheSelectScreenHandsItsSceneToPlay()
    {
        Button level = null, play = null;
        GameObject[] backgrounds = null;
        // The scene is only registered, not opened, so SceneManager.LoadScene can find it when
        // Play is clicked.
        Engine.AddScene("GameScene2");
        Load("LevelSelect", () =>
        {
            backgrounds = new[] { new GameObject("Background1"), new GameObject("Background2") };
            var playButton = new GameObject("Play");
            play = playButton.AddComponent<Button>();
            var sceneChange = playButton.AddComponent<SceneChange>();
            sceneChange.backgrounds = backgrounds;
            // Play starts inactive, so the assert below shows that the level click activated it.
            playButton.SetActive(false);
            var select = LevelButton(0, "GameScene2");
            (select.background, select.playButton, select.sceneChange) = (backgrounds[1], playButton, sceneChange);
            level = select.GetComponent<Button>();
        });
        level.onClick.Invoke();
        Assert.True(play.gameObject.activeSelf);
        // Only the background wired to the selected level is expected to be active.
        Assert.Equal(new[] { false, true }, backgrounds.Select(b => b.activeSelf));
        Engine.Step(Frame);
        play.onClick.Invoke();
        // The load requested by Play only takes effect after this step.
        Engine.Step(Frame);
        Assert.Equal("GameScene2", Active);
    }

    [Fact]
    public void ALevelButtonElsewhereStoresItsNumberAsTheDifficultyAndLoadsItsScene()
    {
        Button numbered = null, plain = null;
        Engine.AddScene("LevelSelect");
        Engine.AddScene("Credits");
        Load("Menu", () =>
        {
            numbered = LevelButton(3, "LevelSelect").GetComponent<Button>();
            plain = LevelButton(0, "Credits").GetComponent<Button>();
        });
        // Zero is set first so the assert shows the button restored the time scale to 1 when it
        // changed scene.
        Time.timeScale = 0f;
        plain.onClick.Invoke();
        Engine.Step(Frame);
        Assert.Equal(("Credits", 1f), (Active, Time.timeScale));
        // Level number 0 is expected to leave the difficulty key unset.
        Assert.False(PlayerPrefs.HasKey("difficulty"));

        // Reopening reruns the build callback, so numbered and plain now refer to fresh buttons in
        // the new scene.
        Open("Menu");
        Time.timeScale = 0f;
        numbered.onClick.Invoke();
        Engine.Step(Frame);
        Assert.Equal(("LevelSelect", 3, 1f), (Active, PlayerPrefs.GetInt("difficulty"), Time.timeScale));
    }

    /// <summary>
    /// Builds a Button carrying a LevelSelect and sets its public level number and target scene.
    /// </summary>
    static LevelSelect LevelButton(int number, string scene)
    {
        var button = new GameObject("Level");
        button.AddComponent<Button>();
        var select = button.AddComponent<LevelSelect>();
        (select.LevelNumber, select.sceneName) = (number, scene);
        return select;
    }

    [Fact]
    public void ALevelButtonPreviewsItsSongOnTheScenesFirstAudioSource()
    {
        // HoverSound is given only this clip, so playing it must go through an AudioSource it
        // finds in the scene.
        var song = new AudioClip { length = 30f };
        AudioSource music = null;
        Button button = null;
        Load("LevelSelect", () =>
        {
            music = new GameObject("Music").AddComponent<AudioSource>();
            music.clip = new AudioClip { length = 60f };
            button = new GameObject("Level1").AddComponent<Button>();
            button.gameObject.AddComponent<HoverSound>().clip = song;
        });
        Assert.False(music.isPlaying);
        Assert.Equal(1f, music.volume);
        Run(1f);
        button.onClick.Invoke();
        Assert.Same(song, music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal(0f, music.time);
    }

    [Fact]
    public void MenuMusicSurvivesMenuLoadsAndEndsWithAGameScene()
    {
        var players = new List<MusicPlayer>();
        Engine.AddScene("GameScene1");
        // Each Menu load adds a new player. The duplicate created by a reload is expected to be
        // destroyed, which leaves a null entry, while the first player survives.
        Load("Menu", () => players.Add(MenuMusic(new AudioMixer())));
        Open("Menu");
        Assert.Equal(new[] { false, true }, players.Select(p => p == null));
        Assert.True(players[0].GetComponent<AudioSource>().isPlaying);

        Open("GameScene1");
        Assert.True(players[0] == null);
        Open("Menu");
        // This is the player from the third Menu load. It survives because the previous one was
        // destroyed by the game scene.
        Assert.False(players[2] == null);
        MusicPlayer.StopMusic();
        Assert.False(players[2].GetComponent<AudioSource>().isPlaying);
        Open("GameScene1");
        Assert.True(players[2] == null);
    }

    [Fact]
    public void MenuMusicSetsTheSavedVolumesAndFollowsMusicVolume()
    {
        PlayerPrefs.SetFloat("MasterVolume", -10f);
        PlayerPrefs.SetFloat("MusicVolume", -20f);
        var mixer = new AudioMixer();
        AudioSource source = null;
        Load("Menu", () => source = MenuMusic(mixer).GetComponent<AudioSource>());
        Assert.True(mixer.GetFloat("MasterVolume", out float master));
        Assert.True(mixer.GetFloat("MusicVolume", out float music));
        // The source volume follows the decibel value as 10^(dB/20): -20 gives 0.1, and 0 gives 1
        // after the next frame.
        Assert.Equal((-10f, -20f, 0.1f), (master, music, source.volume));
        // No EffectsVolume value was saved, so the mixer is expected to have no value for it.
        Assert.False(mixer.GetFloat("EffectsVolume", out _));
        PlayerPrefs.SetFloat("MusicVolume", 0f);
        Engine.Step(Frame);
        Assert.Equal(1f, source.volume);

        Run(1f);
        MusicPlayer.PlayMusic();
        // PlayMusic on a source that is already playing keeps its position instead of restarting.
        Assert.True(source.time > 1f);
        MusicPlayer.StopMusic();
        Assert.False(source.isPlaying);
        MusicPlayer.PlayMusic();
        Assert.True(source.isPlaying);
        // After StopMusic, PlayMusic starts again from the beginning.
        Assert.Equal(0f, source.time);
    }

    static MusicPlayer MenuMusic(AudioMixer mixer)
    {
        var music = new GameObject("MusicPlayer");
        music.AddComponent<AudioSource>().clip = new AudioClip { length = 60f };
        var player = music.AddComponent<MusicPlayer>();
        // Sets the private serialized mixer field before the scene's scripts start.
        Inspect(player, "audioMixer", mixer);
        return player;
    }

    [Fact]
    public void AVolumeSliderShowsTheMixerOrSavedValueAndSavesAMove()
    {
        var mixer = new AudioMixer();
        mixer.SetFloat("MasterVolume", -5f);
        PlayerPrefs.SetFloat("MusicVolume", -30f);
        Slider master = null, music = null;
        Load("Settings", () =>
        {
            master = VolumeSlider(mixer, "MasterVolume");
            music = VolumeSlider(mixer, "MusicVolume");
        });
        // Master takes the value already set on the mixer, and music, which the mixer lacks, takes
        // the saved pref.
        Assert.Equal((-5f, -30f), (master.value, music.value));
        // Setting the value raises the slider's change event, which is expected to write both the
        // mixer and PlayerPrefs.
        master.value = -12f;
        Assert.True(mixer.GetFloat("MasterVolume", out float volume));
        Assert.Equal((-12f, -12f), (volume, PlayerPrefs.GetFloat("MasterVolume")));
    }

    static Slider VolumeSlider(AudioMixer mixer, string parameter)
    {
        var slider = new GameObject(parameter).AddComponent<Slider>();
        var volume = slider.gameObject.AddComponent<VolumeSlider>();
        Inspect(volume, "audioMixer", mixer);
        Inspect(volume, "mixerParameter", parameter);
        return slider;
    }

    [Fact]
    public void TheCreditsScrollUpAfterTheirDelayAndLeaveAfterNineSeconds()
    {
        RectTransform credits = null;
        Engine.AddScene("Menu");
        Load("Credits", () =>
        {
            var text = new GameObject("Credits");
            credits = text.AddComponent<RectTransform>();
            var scroll = text.AddComponent<CreditsScroll>();
            scroll.sceneName = "Menu";
            Inspect(scroll, "scrollSpeed", 50f);
            Inspect(scroll, "scrollDelay", 2f);
        });
        // At 1.5 s the 2 s delay has not passed, so the text has not moved.
        Run(1.5f);
        Assert.Equal(0f, credits.localPosition.y);
        Run(1.5f);
        // By 3 s about one second of scrolling at 50 units per second gives roughly 50. The range
        // allows for rounding in the frame steps.
        Assert.InRange(credits.localPosition.y, 45f, 55f);
        Run(5.9f);
        Assert.Equal("Credits", Active);
        // The scene switch is expected between 8.9 s and 9.1 s after start.
        Run(0.2f);
        Assert.Equal("Menu", Active);
    }
}
