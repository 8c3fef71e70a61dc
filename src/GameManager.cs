/*
 * Keeps the run's counters and schedules note spawning. Three seconds after the scene starts,
 * StartGame checks the scene name, places two key objects and sets four repeating timers, each
 * calling one blockRepeat method. Each blockRepeat draws a number from 0 to 9 and asks exactly one
 * of the four NoteSpawners for a note, weighted differently per method, and the spawner may refuse
 * while its cooldown runs. NoteReader and noteDelete change the public counters, and Update shows
 * them.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// NoteReader and noteDelete change these; missed counts misses since the last hit, because a
    /// hit sets it back to 0.
    /// </summary>
    public int score;
    public int streak;
    public int missed;
    public int totalHit;
    public int totalMiss;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI streakText;
    public TextMeshProUGUI missedText;
    public TextMeshProUGUI totalHitText;
    public TextMeshProUGUI totalMissText;

    public GameObject keyparent;


    public Transform firstStartingPosition;
    public Transform secondStartingPosition;
    public Transform thirdStartingPosition;
    public Transform fourthStartingPosition;

    /// <summary>
    /// blockRepeat1 to blockRepeat4 choose between these by a weighted random draw.
    /// </summary>
    public NoteSpawner NoteSpawner1;
    public NoteSpawner NoteSpawner2;
    public NoteSpawner NoteSpawner3;
    public NoteSpawner NoteSpawner4;

    public Animator PenguinAnimator;


    public float speed;
    private void Start()
    {
        // Waits the same 3 s that AudioManager waits before it plays a playable song.
        Invoke("StartGame",3f);
    }
    void StartGame()
    {
        // Scene names must match exactly; a scene with none of these eight names gets no spawning
        // timers, and only score and streak are reset below.
        if (SceneManager.GetActiveScene().name == "GameScene1")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            var random1 = Random.Range(0, 10);
            // Each start delay is a random whole number of the scene's step; here random1 * 0f is
            // 0, so this timer starts at once and repeats every 0.923 s.
            InvokeRepeating("blockRepeat1", random1 * 0f, 0.9230769f);
            var random2 = Random.Range(0, 10);
            // random2 * 24 is integer math before the float division: random2 = 5 gives 120 / 26f
            // ≈ 4.615 s, five steps of 0.923 s; the 3.692 s repeat is four such steps, so all
            // calls stay on one grid.
            InvokeRepeating("blockRepeat2", random2 * 24 / 26f, 3.6923077f);
            var random3 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat3", random3 * 36 / 39f, 0f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 0f, 4.6153846f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
           
            // Only GameScene1 sets the penguin's streak flag at start; NoteReader sets it on each
            // hit and clears it on each miss.
            PenguinAnimator.SetBool("streak", true);
        }
        if (SceneManager.GetActiveScene().name == "GameScene2")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            // This scene draws wider ranges: random1 = 13 gives 13 * 12 = 156, then 156 / 26f =
            // 6.0 s, thirteen steps of 0.4615 s.
            var random1 = Random.Range(0, 20);
            InvokeRepeating("blockRepeat1", random1 * 12 / 26f, 0.46153846f);
            var random2 = Random.Range(0, 30);
            InvokeRepeating("blockRepeat2", random2 * 0f, 0.46153846f);
            var random3 = Random.Range(0, 20);
            InvokeRepeating("blockRepeat3", random3 * 6 / 13f, 0.46153846f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 18 / 39f, 0f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
            
        }
        if (SceneManager.GetActiveScene().name == "GameScene3")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            var random1 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat1", random1 * 0f, 0.44444445f);
            var random2 = Random.Range(0, 10);
            // 8 / 18, 12 / 27 and 16 / 36 all equal the 0.444 s repeat, so each delay is a whole
            // number of that period.
            InvokeRepeating("blockRepeat2", random2 * 8 / 18f, 0.44444445f);
            var random3 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat3", random3 * 12 / 27f, 0f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 16 / 36f, 0.44444445f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
           
        }
        if (SceneManager.GetActiveScene().name == "GameScene4")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            var random1 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat1", random1 * 5 / 9f, 0.5555556f);
            var random2 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat2", random2 * 0f, 0.5555556f);
            var random3 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat3", random3 * 10 / 18f, 0.5555556f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 15 / 27f, 0.5555556f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
            
        }
        if (SceneManager.GetActiveScene().name == "GameScene5")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            var random1 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat1", random1 * 30 / 41f, 0f);
            var random2 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat2", random2 * 0f, 0.73170733f);
            var random3 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat3", random3 * 90 / 123f, 0.73170733f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 0f, 0.73170733f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
            
        }
        if (SceneManager.GetActiveScene().name == "GameScene6")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            var random1 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat1", random1 * 6 / 13f, 0.46153846f);
            var random2 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat2", random2 * 0f, 0.46153846f);
            var random3 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat3", random3 * 18 / 39f, 0.46153846f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 24 / 52f, 0f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
            
        }
        if (SceneManager.GetActiveScene().name == "GameScene7")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            var random1 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat1", random1 * 60 / 146f, 0f);
            var random2 = Random.Range(0, 10);
            // random2 = 3 gives 360 / 292f ≈ 1.233 s, three steps of 0.411 s; 60 / 146 and 240 /
            // 584 reduce to the same step.
            InvokeRepeating("blockRepeat2", random2 * 120 / 292f, 0.41095892f);
            var random3 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat3", random3 * 0f, 0.41095892f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 240 / 584f, 0f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
            
        }
        if (SceneManager.GetActiveScene().name == "GameScene8")
        {
            Instantiate(keyparent, firstStartingPosition.position, Quaternion.identity);
            var random1 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat1", random1 * 60 / 77f, 0f);
            var random2 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat2", random2 * 120 / 154f, 0.77922076f);
            var random3 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat3", random3 * 0f, 0.77922076f);
            var random4 = Random.Range(0, 10);
            InvokeRepeating("blockRepeat4", random4 * 180 / 231f, 0.77922076f);
            Instantiate(keyparent, thirdStartingPosition.position, Quaternion.identity);
            
        }
        // Only score and streak are cleared here, three seconds in; NoteReader.Start zeroes all
        // five counters when the scene loads.
        score = 0;
        streak = 0;
    }
    /// <summary>
    /// Draws 0 to 9: 0 to 4 picks spawner 1 (half the calls), 5 to 6 spawner 2, 7 to 8 spawner 3
    /// and 9 spawner 4; the ranges don't overlap, so one spawner is asked per call.
    /// </summary>
    void blockRepeat1()
    {
        int randNum1 = Random.Range(0, 10);
        if (randNum1 <= 4)
        {
            NoteSpawner1.TrySpawnNote();
        }
        if (randNum1 > 4 && randNum1 <= 6)
        {
            NoteSpawner2.TrySpawnNote();
        }
        if (randNum1 > 6 && randNum1 <= 8)
        {
            NoteSpawner3.TrySpawnNote();
        }
        if (randNum1 > 8)
        {
            NoteSpawner4.TrySpawnNote();
        }

    }
    /// <summary>
    /// Draws 0 to 9: 0 to 3 picks spawner 1 (four in ten), 4 to 5 spawner 2, 6 to 7 spawner 3, 8 to
    /// 9 spawner 4.
    /// </summary>
    void blockRepeat2()
    {
        int randNum2 = Random.Range(0, 10);
        if (randNum2 <= 3)
        {
            NoteSpawner1.TrySpawnNote();
        }
        if (randNum2 > 3 && randNum2 <= 5)
        {
            NoteSpawner2.TrySpawnNote();
        }
        if (randNum2 > 5 && randNum2 <= 7)
        {
            NoteSpawner3.TrySpawnNote();
        }
        // Random.Range with int bounds excludes its maximum, so randNum2 is at most 9 and only 8
        // and 9 reach here.
        if (randNum2 > 7 && randNum2 <= 10)
        {
            NoteSpawner4.TrySpawnNote();
        }
    }
    /// <summary>
    /// Weights three, one, three and three in ten: 0 to 2 spawner 1, 3 spawner 2, 4 to 6 spawner 3,
    /// 7 to 9 spawner 4.
    /// </summary>
    void blockRepeat3()
    {
        int randNum3 = Random.Range(0, 10);
        if (randNum3 <= 2)
        {
            NoteSpawner1.TrySpawnNote();
        }
        if (randNum3 > 2 && randNum3 <= 3)
        {
            NoteSpawner2.TrySpawnNote();
        }
        if (randNum3 > 3 && randNum3 <= 6)
        {
            NoteSpawner3.TrySpawnNote();
        }
        if (randNum3 > 6)
        {
            NoteSpawner4.TrySpawnNote();
        }
    }
    /// <summary>
    /// Weights two, three, three and two in ten: 0 to 1, 2 to 4, 5 to 7 and 8 to 9 go to spawners 1
    /// to 4.
    /// </summary>
    void blockRepeat4()
    {
        int randNum4 = Random.Range(0, 10);
        if (randNum4 <= 1)
        {
            NoteSpawner1.TrySpawnNote();
        }
        if (randNum4 > 1 && randNum4 <= 4)
        {
            NoteSpawner2.TrySpawnNote();
        }
        if (randNum4 > 4 && randNum4 <= 7)
        {
            NoteSpawner3.TrySpawnNote();
        }
        if (randNum4 > 7)
        {
            NoteSpawner4.TrySpawnNote();
        }
    }
    /// <summary>
    /// Rewrites all five texts every frame, so changes made by NoteReader and noteDelete show
    /// without any call here.
    /// </summary>
    private void Update()
    {
        scoreText.text = score.ToString();
        streakText.text = streak.ToString();
        missedText.text = missed.ToString();
        totalHitText.text = totalHit.ToString();
        totalMissText.text = totalMiss.ToString();
    }
}
