using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the few objects that a test's scene holds and steps its frames, as the tests' base.
/// </summary>
public abstract class Scenes
{
    protected const float Frame = 1f / 60f;

    protected Scenes() => Engine.Reset();

    /// <summary>
    /// Adds a scene to the build list and opens it.
    /// </summary>
    protected static void Load(string name, Action build = null)
    {
        Engine.AddScene(name, build);
        Open(name);
    }

    /// <summary>
    /// Loads a scene of the build list and runs the frame in which its scripts start.
    /// </summary>
    protected static void Open(string name)
    {
        SceneManager.LoadScene(name);
        Run(2 * Frame);
    }

    protected static void Run(float seconds)
    {
        for (int n = (int)Math.Round(seconds / Frame); n > 0; n--)
        {
            Engine.Step(Frame);
        }
    }

    protected static void Press(KeyCode key)
    {
        Engine.Press(key);
        Engine.Step(Frame);
    }

    protected static TextMeshProUGUI Text() => new GameObject("Text").AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// A note as the game's prefab is: tagged Key, with a SpriteRenderer, a Collider2D and a Movement.
    /// </summary>
    protected static GameObject Note(float x, float y, float speed = 0f)
    {
        var note = new GameObject("Note") { tag = "Key" };
        note.transform.position = new Vector3(x, y, 0f);
        note.AddComponent<SpriteRenderer>();
        note.AddComponent<Collider2D>();
        note.AddComponent<Movement>().speed = speed;
        return note;
    }

    protected static GameManager Game()
    {
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.scoreText = Text();
        game.streakText = Text();
        game.missedText = Text();
        game.totalHitText = Text();
        game.totalMissText = Text();
        game.PenguinAnimator = new GameObject("Penguin").AddComponent<Animator>();
        return game;
    }

    /// <summary>
    /// The results screen: Score, streak, miss and ranking, each with its text.
    /// </summary>
    protected static TextMeshProUGUI[] Results()
    {
        var texts = new[] { Text(), Text(), Text(), Text() };
        texts[0].gameObject.AddComponent<Score>().scoreText = texts[0];
        texts[1].gameObject.AddComponent<streak>().streakText = texts[1];
        texts[2].gameObject.AddComponent<miss>().missedText = texts[2];
        texts[3].gameObject.AddComponent<ranking>().rankText = texts[3];
        return texts;
    }

    /// <summary>
    /// Sets a serialized private field, as Unity's inspector does.
    /// </summary>
    protected static void Inspect(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// The nearest note straight above the point, or null.
    /// </summary>
    protected static Transform Above(float x, float y) => Physics2D.Raycast(new Vector2(x, y), Vector2.up).transform;
}
