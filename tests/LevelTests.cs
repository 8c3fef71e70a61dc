/*
 * xUnit checks of the level scripts: each test loads a scene built by a lambda, advances game time
 * with Run and Press, and asserts on note positions, counters, texts, saved PlayerPrefs and the
 * active scene. Scenes that a script may switch to are registered with Engine.AddScene first, so
 * the switch has a target.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : Scenes
{
    [Fact]
    public void GameScene1StartsAfterThreeSecondsWithNotesAndShowsTheCounters()
    {
        GameManager game = null;
        var spawners = new NoteSpawner[4];
        Load("GameScene1", () =>
        {
            var prefab = Note(0f, 0f);
            Engine.Prefab(prefab);
            game = Game();
            game.keyparent = prefab;
            var starts = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                starts[i] = new GameObject("Start").transform;
                starts[i].position = new Vector3(2f * i, 10f, 0f);
                spawners[i] = new GameObject("Spawner").AddComponent<NoteSpawner>();
                spawners[i].transform.position = new Vector3(2f * i + 1f, 10f, 0f);
                spawners[i].keyparent = prefab;
            }
            (game.firstStartingPosition, game.secondStartingPosition, game.thirdStartingPosition, game.fourthStartingPosition) = (starts[0], starts[1], starts[2], starts[3]);
            (game.NoteSpawner1, game.NoteSpawner2, game.NoteSpawner3, game.NoteSpawner4) = (spawners[0], spawners[1], spawners[2], spawners[3]);
        });

        // Notes first appear at 3 s: none at 2.9 s, and by 3.1 s notes at start height 10 in the
        // lanes at x 0 and 4 only.
        Run(2.9f);
        Assert.Null(Above(0f, 0f));
        Run(0.2f);
        Assert.Equal(10f, Above(0f, 0f).position.y);
        Assert.Null(Above(2f, 0f));
        Assert.Equal(10f, Above(4f, 0f).position.y);
        Assert.Null(Above(6f, 0f));
        Assert.True(game.PenguinAnimator.GetBool("streak"));
        Assert.Contains(spawners, s => s.lastSpawnTime > 3f);

        (game.score, game.streak, game.missed, game.totalHit, game.totalMiss) = (2280, 2, 0, 5, 1);
        // Counters set directly show up as text after one frame, in the order score, streak,
        // missed, hits, misses.
        Engine.Step(Frame);
        Assert.Equal(new[] { "2280", "2", "0", "5", "1" },
            new[] { game.scoreText, game.streakText, game.missedText, game.totalHitText, game.totalMissText }.Select(t => t.text));
    }

    /// <summary>
    /// Difficulty 0 to 3 sets the fall speed, 5 to 16 units a second, whatever speed the note was
    /// made with.
    /// </summary>
    [Theory]
    [InlineData(0, 5f)]
    [InlineData(1, 9f)]
    [InlineData(2, 12f)]
    [InlineData(3, 16f)]
    public void NotesFallAtTheDifficultysSpeedAndRemoveKeysTheyTouch(int difficulty, float speed)
    {
        PlayerPrefs.SetInt("difficulty", difficulty);
        GameObject note = null, key = null, wall = null;
        Load("Level", () =>
        {
            note = Note(0f, 40f, 5f);
            key = new GameObject("Key") { tag = "Key" };
            key.AddComponent<Collider2D>();
            key.transform.position = new Vector3(0f, 20f, 0f);
            wall = new GameObject("Wall");
            wall.AddComponent<Collider2D>();
            wall.transform.position = new Vector3(0.5f, 15f, 0f);
        });
        float y = note.transform.position.y;
        Run(1f);
        // A note from y 40 drops by the speed in one second, checked to 3 decimals.
        Assert.Equal(y - speed, note.transform.position.y, 3);
        // By 5 s every note has passed y 20 (even at speed 5, 20 units take 4 s), so the
        // Key-tagged box is gone, while the untagged wall at y 15 stays.
        Run(4f);
        Assert.True(key == null);
        Assert.False(wall == null);
    }

    [Fact]
    public void ASpawnerMakesANoteAtItsPositionAtMostOnceInOneAndAHalfSeconds()
    {
        NoteSpawner spawner = null;
        Load("Level", () =>
        {
            var prefab = new GameObject("Note") { tag = "Key" };
            prefab.AddComponent<Collider2D>();
            Engine.Prefab(prefab);
            spawner = new GameObject("Spawner").AddComponent<NoteSpawner>();
            spawner.keyparent = prefab;
            spawner.transform.position = new Vector3(0f, 5f, 0f);
        });
        // A spawn is refused at 1.4 s and made at 1.6 s; the next is refused 1.4 s after that and
        // made 1.6 s after, at the spawner's new height 2.
        Run(1.4f);
        spawner.TrySpawnNote();
        Assert.Null(Above(0f, 0f));
        Run(0.2f);
        spawner.TrySpawnNote();
        Assert.Equal(5f, Above(0f, 0f).position.y);
        spawner.transform.position = new Vector3(0f, 2f, 0f);
        Run(1.4f);
        spawner.TrySpawnNote();
        Assert.Equal(5f, Above(0f, 0f).position.y);
        Run(0.2f);
        spawner.TrySpawnNote();
        Assert.Equal(2f, Above(0f, 0f).position.y);
    }

    [Fact]
    public void ALaneKeyJudgesTheNoteAboveAsAHitOrAMiss()
    {
        GameManager game = null;
        Engine.AddScene("you LOSE");
        Load("Level", () =>
        {
            game = Game();
            new GameObject("Reader").AddComponent<NoteReader>().key = KeyCode.D;
        });
        // A lane key with no note above the reader changes nothing.
        Press(KeyCode.D);
        Assert.Equal((0, 0, 0, 0), (game.score, game.streak, game.totalHit, game.totalMiss));

        game.missed = 2;
        // A note at y 1.2 is a hit: score 1140, streak 1, missed cleared from 2 to 0, one hit; it
        // turns green and stops.
        var hit = Note(0f, 1.2f, 5f);
        Press(KeyCode.D);
        Assert.Equal((1140, 1, 0, 1), (game.score, game.streak, game.missed, game.totalHit));
        Assert.Equal(Color.green, hit.GetComponent<SpriteRenderer>().color);
        Assert.Equal(0f, hit.GetComponent<Movement>().speed);
        Assert.True(game.PenguinAnimator.GetBool("streak"));
        // Pressing again on the stopped note counts nothing more.
        Press(KeyCode.D);
        Assert.Equal((1140, 1, 1), (game.score, game.streak, game.totalHit));
        // The hit note is removed between 0.05 s and 0.15 s after the hit.
        Run(0.05f);
        Assert.False(hit == null);
        Run(0.1f);
        Assert.True(hit == null);
        // A second hit adds 1150, bringing the score to 2290.
        Note(0f, 0.5f);
        Press(KeyCode.D);
        Assert.Equal((2290, 2), (game.score, game.streak));
        Run(0.2f);

        // A note at y 2 is a miss: 100 off the score, the streak and its animator flag cleared,
        // one miss, a red note, and the score and totals saved.
        var miss = Note(0f, 2f);
        Press(KeyCode.D);
        Assert.Equal((2190, 0, 1, 1), (game.score, game.streak, game.missed, game.totalMiss));
        Assert.Equal(Color.red, miss.GetComponent<SpriteRenderer>().color);
        Assert.False(game.PenguinAnimator.GetBool("streak"));
        Assert.Equal((2190, 2, 1), (PlayerPrefs.GetInt("score"), PlayerPrefs.GetInt("totalHit"), PlayerPrefs.GetInt("totalMiss")));
        Run(0.2f);

        // With 19 misses already, the 20th loads the you LOSE scene.
        game.totalMiss = 19;
        Note(0f, 3f);
        Press(KeyCode.D);
        Assert.Equal("you LOSE", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ANotePassingTheHitLineIsRemovedAndCountsAMiss()
    {
        GameManager game = null;
        Load("Level", () =>
        {
            game = Game();
            var checkpoint = new GameObject("Checkpoint");
            checkpoint.AddComponent<Collider2D>().size = new Vector2(10f, 1f);
            checkpoint.AddComponent<noteDelete>().streakText = game.streakText;
        });
        (game.score, game.streak) = (500, 3);
        // At speed 12 the note moves 6 units in 0.5 s, from 3 past the checkpoint at 0, and counts
        // as a miss: 100 off, the streak cleared and the score saved.
        var note = Note(0f, 3f, 12f);
        Run(0.5f);
        Assert.True(note == null);
        Assert.Equal((400, 0, 1, 1), (game.score, game.streak, game.missed, game.totalMiss));
        Assert.Equal(400, PlayerPrefs.GetInt("score"));
    }

    [Fact]
    public void TheResultsShowTheRunsBestStreakAndItsPassedNotes()
    {
        TextMeshProUGUI[] texts = null;
        Engine.AddScene("Results", () => texts = Results());
        Load("Level", () =>
        {
            Game();
            new GameObject("Reader").AddComponent<NoteReader>().key = KeyCode.D;
            var checkpoint = new GameObject("Checkpoint");
            checkpoint.transform.position = new Vector3(0f, -3f, 0f);
            checkpoint.AddComponent<Collider2D>().size = new Vector2(20f, 1f);
            checkpoint.AddComponent<noteDelete>().streakText = Text();
        });
        // Five hits in a row show a best streak of 5.
        Hit(5);
        Open("Results");
        Assert.Equal("5", texts[1].text);

        Open("Level");
        // A fresh run with one hit shows 1, not the earlier 5, and the ten notes set on the
        // checkpoint, x -9 to 9 inside its 20-wide box, count as 10 passed.
        Hit(1);
        for (int i = 0; i < 10; i++)
        {
            Note(2f * i - 9f, -3f);
        }
        Run(0.2f);
        Open("Results");
        Assert.Equal(new[] { "1", "10", "F" }, texts.Skip(1).Select(t => t.text));
    }

    /// <summary>
    /// Each hit is a note at y 0.5 above the reader at the origin, the key, then 0.2 s for the note
    /// to clear.
    /// </summary>
    static void Hit(int notes)
    {
        for (int i = 0; i < notes; i++)
        {
            Note(0f, 0.5f);
            Press(KeyCode.D);
            Run(0.2f);
        }
    }

    [Fact]
    public void TheLevelSongPlaysAndLeavesForSceneTenAtItsEnd()
    {
        // A stored music volume of -20 must come out as a source volume of 0.1.
        PlayerPrefs.SetFloat("MusicVolume", -20f);
        AudioSource now = null, later = null;
        for (int i = 0; i < 10; i++)
        {
            Engine.AddScene("Scene" + i);
        }
        Engine.AddScene("Results");
        Load("GameScene1", () =>
        {
            now = Song(false, 4f);
            later = Song(true, 30f);
        });
        // The non-playable song plays from load; the playable one waits until between 2.9 s and
        // 3.1 s.
        Assert.True(now.isPlaying);
        Assert.Equal(0.1f, now.volume, 5);
        Run(2.9f);
        Assert.False(later.isPlaying);
        Run(0.2f);
        Assert.True(later.isPlaying);
        // At 4.1 s the 4-second clip has ended and Results, registered at build index 10 after
        // Scene0 to Scene9, is active.
        Run(1f);
        Assert.Equal("Results", SceneManager.GetActiveScene().name);
    }

    static AudioSource Song(bool playable, float length)
    {
        var song = new GameObject("Song");
        var source = song.AddComponent<AudioSource>();
        source.clip = new AudioClip { length = length };
        var manager = song.AddComponent<AudioManager>();
        manager.aSource = source;
        manager.playableSong = playable;
        return source;
    }

    [Fact]
    public void TheCountdownCountsFromThreeAndGoesAfterItsDelay()
    {
        CountDownTimer timer = null;
        Load("Level", () => (timer = new GameObject("Countdown").AddComponent<CountDownTimer>()).CountdownTimer = Text());
        var text = timer.CountdownTimer;
        // The countdown reads 3, 2 and 1 at 0, 1 and 2 s, and its object is destroyed between 2.9
        // s and 3.1 s.
        Assert.Equal("3", text.text);
        Run(1f);
        Assert.Equal("2", text.text);
        Run(1f);
        Assert.Equal("1", text.text);
        Run(0.9f);
        Assert.False(timer == null);
        Run(0.2f);
        Assert.True(timer == null);
    }

    [Fact]
    public void PauseShowsThePanelAndHoldsTheLevelUntilResumed()
    {
        PauseManager pause = null;
        GameObject note = null;
        CountDownTimer timer = null;
        Load("Level", () =>
        {
            pause = new GameObject("PauseManager").AddComponent<PauseManager>();
            (pause.key, pause.key1) = (KeyCode.Escape, KeyCode.Return);
            pause.aSource = new GameObject("Song").AddComponent<AudioSource>();
            pause.aSource.clip = new AudioClip { length = 30f };
            pause.pause = new GameObject("PausePanel");
            pause.pause.SetActive(false);
            note = Note(0f, 50f, 6f);
            (timer = new GameObject("Countdown").AddComponent<CountDownTimer>()).CountdownTimer = Text();
        });
        Run(1f);
        // Paused at 1 s, five seconds pass with the panel shown, the song paused, the note and
        // song time unmoved, and the countdown, due at 3 s, still there.
        Press(KeyCode.Escape);
        var (y, time) = (note.transform.position.y, pause.aSource.time);
        Run(5f);
        Assert.True(pause.pause.activeSelf);
        Assert.False(pause.aSource.isPlaying);
        Assert.Equal((y, time), (note.transform.position.y, pause.aSource.time));
        Assert.False(timer == null);

        // Return resumes: the panel is hidden and the song plays, and 2.5 s more, 3.5 s of play in
        // all, moves the note and ends the countdown.
        Press(KeyCode.Return);
        Assert.False(pause.pause.activeSelf);
        Assert.True(pause.aSource.isPlaying);
        Run(2.5f);
        Assert.True(note.transform.position.y < y);
        Assert.True(timer == null);
    }
}
