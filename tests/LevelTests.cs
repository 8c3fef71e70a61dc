using System.Linq;
using UnityEngine;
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
        Engine.Step(Frame);
        Assert.Equal(new[] { "2280", "2", "0", "5", "1" },
            new[] { game.scoreText, game.streakText, game.missedText, game.totalHitText, game.totalMissText }.Select(t => t.text));
    }
}
