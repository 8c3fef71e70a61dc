// Does Unity's part: builds the objects that the game's scenes would hold, wired as their fields
// say, then clicks through the menu to a level and plays it with the keys given, frame by frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// One frame at 60 a second; each Engine.Step advances this much, and press times become frame
// counts with it.
const float frame = 1f / 60f;
var presses = new List<(int frame, KeyCode key)>();
// Difficulty 1 to 3 and level 1 to 8 index the buttons clicked below; anything else prints the
// usage and exits with 1.
if (args.Length < 2 || !int.TryParse(args[0], out int difficulty) || difficulty < 1 || difficulty > 3
    || !int.TryParse(args[1], out int level) || level < 1 || level > 8)
{
    return Usage();
}
foreach (var arg in args.Skip(2))
{
    var parts = arg.Split(':');
    // Each further argument is SECONDS:KEY, with the seconds read in the invariant culture so a
    // point is the decimal mark under any locale, and the key a KeyCode name such as D.
    if (parts.Length != 2 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float second)
        || !Enum.TryParse(parts[1], out KeyCode key))
    {
        return Usage();
    }
    // Rounded to the nearest frame: 2.5:D gives 2.5 / (1/60) = 150, so D is pressed before frame
    // 150 of play.
    presses.Add(((int)Math.Round(second / frame), key));
}

// Blank placeholder audio: a clip is only its length.
var menuClip = new AudioClip { length = 60f };
var songs = Enumerable.Range(1, 8).Select(i => new AudioClip { length = 30f }).ToArray();
var difficultyButtons = new Button[3];
var levelButtons = new Button[8];
Button playButton = null;
// Filled by the scene builders at load time, so these stay null until their scenes load.
TextMeshProUGUI[] hud = null, results = null;

// Scenes register by name, and the order fixes their build indices: Menu 0, LevelSelect 1,
// GameScene1 to 8 at 2 to 9, Results 10.
Engine.AddScene("Menu", () =>
{
    var music = new GameObject("MusicPlayer");
    music.AddComponent<AudioSource>().clip = menuClip;
    // A serialized private field, set as the inspector sets it.
    typeof(MusicPlayer).GetField("audioMixer", BindingFlags.Instance | BindingFlags.NonPublic)
        .SetValue(music.AddComponent<MusicPlayer>(), new AudioMixer());
    for (int i = 0; i < 3; i++)
    {
        var button = new GameObject("Difficulty" + (i + 1));
        difficultyButtons[i] = button.AddComponent<Button>();
        var select = button.AddComponent<LevelSelect>();
        select.LevelNumber = i + 1;
        select.sceneName = "LevelSelect";
    }
});

Engine.AddScene("LevelSelect", () =>
{
    var backgrounds = Enumerable.Range(1, 8).Select(i => new GameObject("Background" + i)).ToArray();
    var play = new GameObject("Play");
    playButton = play.AddComponent<Button>();
    var sceneChange = play.AddComponent<SceneChange>();
    sceneChange.backgrounds = backgrounds;
    play.SetActive(false);
    for (int i = 0; i < 8; i++)
    {
        var button = new GameObject("Level" + (i + 1));
        levelButtons[i] = button.AddComponent<Button>();
        var select = button.AddComponent<LevelSelect>();
        select.sceneName = "GameScene" + (i + 1);
        select.background = backgrounds[i];
        select.playButton = play;
        select.sceneChange = sceneChange;
        button.AddComponent<HoverSound>().clip = songs[i];
    }
});

for (int i = 0; i < 8; i++)
{
    // The clip is copied out because the lambda runs later, at load time; a lambda capturing i
    // would see its final value 8 and index past the array.
    var song = songs[i];
    Engine.AddScene("GameScene" + (i + 1), () => BuildLevel(song));
}
foreach (var name in new[] { "Results", "you LOSE", "ending scene" })
{
    Engine.AddScene(name, BuildResults);
}

// As a user would: the menu, a difficulty, a level and play, one frame apart.
SceneManager.LoadScene("Menu");
Engine.Step(frame);
Engine.Step(frame);
// A click's load takes effect only at the end of a frame, so each Step here is what builds the
// scene whose buttons are clicked next.
difficultyButtons[difficulty - 1].onClick.Invoke();
Engine.Step(frame);
Engine.Step(frame);
levelButtons[level - 1].onClick.Invoke();
Engine.Step(frame);
playButton.onClick.Invoke();
Engine.Step(frame);
Console.WriteLine($"{SceneManager.GetActiveScene().name} at difficulty {difficulty}");

int last = presses.Select(p => p.frame).DefaultIfEmpty(0).Max();
// Plays while a level is active; once Time.timeScale is 0 the level stands still, so the loop then
// ends after the frame of the last scheduled press.
for (int n = 0; SceneManager.GetActiveScene().name.StartsWith("GameScene") && (Time.timeScale > 0f || n <= last); n++)
{
    // Presses for frame n go in before its Step, so keys given the same time land in one frame.
    presses.Where(p => p.frame == n).ToList().ForEach(p => Engine.Press(p.key));
    Engine.Step(frame);
    // Every 60 frames, one second; hud[0] compares equal to null once its object is destroyed,
    // which skips the line.
    if ((n + 1) % 60 == 0 && hud[0] != null)
    {
        Console.WriteLine($"{(n + 1) / 60,3} s  " + string.Join("  ", hud.Select(t => $"{t.gameObject.name} {t.text}")));
    }
}
Engine.Step(frame);
Console.WriteLine(SceneManager.GetActiveScene().name);
// The end scene's texts if one was built, else the level's counters.
foreach (var text in results ?? hud)
{
    Console.WriteLine($"  {text.gameObject.name}: {text.text}");
}
return 0;

int Usage()
{
    Console.Error.WriteLine("usage: dotnet run --project example -- DIFFICULTY LEVEL [SECONDS:KEY ...]");
    return 1;
}

TextMeshProUGUI Text(string name) => new GameObject(name).AddComponent<TextMeshProUGUI>();

// Everything here is added while the scene loads, so components wake only once the whole level
// exists and every field below is set.
void BuildLevel(AudioClip song)
{
    var songObject = new GameObject("Song");
    var source = songObject.AddComponent<AudioSource>();
    source.clip = song;
    var audioManager = songObject.AddComponent<AudioManager>();
    audioManager.aSource = source;
    audioManager.playableSong = true;

    // This one note object is also the keyparent of the spawners, the GameManager and the
    // PauseManager.
    var note = new GameObject("Note") { tag = "Key" };
    note.AddComponent<SpriteRenderer>();
    note.AddComponent<Collider2D>();
    note.AddComponent<Movement>().speed = 5f;
    Engine.Prefab(note);

    new GameObject("Countdown").AddComponent<CountDownTimer>().CountdownTimer = Text("CountdownText");
    var pausePanel = new GameObject("PausePanel");
    pausePanel.SetActive(false);
    var pauseManager = new GameObject("PauseManager").AddComponent<PauseManager>();
    pauseManager.key = KeyCode.Escape;
    pauseManager.key1 = KeyCode.Return;
    pauseManager.aSource = source;
    pauseManager.keyparent = note;
    pauseManager.pause = pausePanel;

    // Four lanes: a starting position at the top, a spawner below it and a reader at the hit line.
    var starts = new Transform[4];
    var spawners = new NoteSpawner[4];
    var keys = new[] { KeyCode.D, KeyCode.F, KeyCode.J, KeyCode.K };
    for (int i = 0; i < 4; i++)
    {
        starts[i] = new GameObject("StartingPosition" + (i + 1)).transform;
        // Lanes lie at x = 2i - 3, so -3, -1, 1 and 3; starts at y 10, spawners at 8, readers at
        // -4.
        starts[i].position = new Vector3(2f * i - 3f, 10f, 0f);
        spawners[i] = new GameObject("NoteSpawner" + (i + 1)).AddComponent<NoteSpawner>();
        spawners[i].transform.position = new Vector3(2f * i - 3f, 8f, 0f);
        spawners[i].keyparent = note;
        var reader = new GameObject("NoteReader" + (i + 1)).AddComponent<NoteReader>();
        reader.transform.position = new Vector3(2f * i - 3f, -4f, 0f);
        // Lanes 1 to 4 answer to D, F, J and K.
        reader.key = keys[i];
    }

    var game = new GameObject("GameManager").AddComponent<GameManager>();
    hud = new[] { game.scoreText = Text("score"), game.streakText = Text("streak"), game.missedText = Text("missed"),
        game.totalHitText = Text("hits"), game.totalMissText = Text("misses") };
    game.keyparent = note;
    game.firstStartingPosition = starts[0];
    game.secondStartingPosition = starts[1];
    game.thirdStartingPosition = starts[2];
    game.fourthStartingPosition = starts[3];
    game.NoteSpawner1 = spawners[0];
    game.NoteSpawner2 = spawners[1];
    game.NoteSpawner3 = spawners[2];
    game.NoteSpawner4 = spawners[3];
    game.PenguinAnimator = new GameObject("Penguin").AddComponent<Animator>();

    // The checkpoint below the hit line, across all four lanes.
    var checkpoint = new GameObject("Checkpoint");
    checkpoint.transform.position = new Vector3(0f, -6f, 0f);
    // The 10 by 1 box spans x -5 to 5 and y -6.5 to -5.5, across every lane below the readers.
    checkpoint.AddComponent<Collider2D>().size = new Vector2(10f, 1f);
    checkpoint.AddComponent<noteDelete>().streakText = game.streakText;
}

void BuildResults()
{
    results = new[] { Text("Score"), Text("Best streak"), Text("Missed"), Text("Rank") };
    results[0].gameObject.AddComponent<Score>().scoreText = results[0];
    results[1].gameObject.AddComponent<streak>().streakText = results[1];
    results[2].gameObject.AddComponent<miss>().missedText = results[2];
    results[3].gameObject.AddComponent<ranking>().rankText = results[3];
}
