/*
 * Judges key presses against falling notes: on a press it casts a ray upward from its own
 * position, and the first collider hit is taken as the note. A hit closer than hitdistance counts
 * as a hit, a farther one as a miss; either way the note turns green or red, stops, and is
 * destroyed 0.1 s later. Counters live on the scene's GameManager and are copied into PlayerPrefs
 * for the result screens.
 */
using UnityEngine;
using TMPro;

public class NoteReader : MonoBehaviour
{
    public KeyCode key;
    public float hitdistance = 1f;
    private GameManager gameManagerScript;

    private SpriteRenderer noteRenderer;
    private Movement currentNote;


    public TextMeshProUGUI streakText;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI missedText;
    public TextMeshProUGUI rankText;
    public TextMeshProUGUI totalMissText;
    public TextMeshProUGUI totalHitText;

    public GameObject penguin1;

    // Start is called before the first frame update
    void Start()
    {
        // Each reader zeroes the shared counters and saved totals at scene start, so the best
        // streak saved under "streak" covers only this run.
        gameManagerScript = FindObjectOfType<GameManager>();
        gameManagerScript.score = 0;
        gameManagerScript.streak = 0;
        gameManagerScript.missed = 0;
        gameManagerScript.totalHit = 0;
        gameManagerScript.totalMiss = 0;
        PlayerPrefs.SetInt("score", gameManagerScript.score);
        PlayerPrefs.SetInt("streak", gameManagerScript.streak);
        PlayerPrefs.SetInt("totalHit", gameManagerScript.totalHit);
        PlayerPrefs.SetInt("totalMiss", gameManagerScript.totalMiss);
    }

    // Update is called once per frame
    void Update()
    {
        // While a judged note waits to be removed, a press is ignored, so it isn't judged twice.
        if (Input.GetKeyDown(key) && !IsInvoking("Destroynote"))
        {


            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up);


            // With no collider above the reader the press is ignored, neither hit nor miss.
            if (!hit)
            {
                return;
            }

            noteRenderer = hit.transform.gameObject.GetComponent<SpriteRenderer>();
            currentNote = hit.transform.gameObject.GetComponent<Movement>();

            if (hit.distance < hitdistance)
            {
                gameManagerScript.streak++;
                gameManagerScript.totalHit++;
                // streak is raised first, so the first hit adds 1130 + 10 = 1140 and the third in
                // a row adds 1130 + 30 = 1160.
                gameManagerScript.score += 1130 + 10 * gameManagerScript.streak;
                gameManagerScript.missed = 0;
                gameManagerScript.PenguinAnimator.SetBool("streak", true);
              

                // Raises the best streak to the streak that this hit has just made.
                if (gameManagerScript.streak > PlayerPrefs.GetInt("streak", 0))
                {
                    PlayerPrefs.SetInt("streak", gameManagerScript.streak);
                }
                PlayerPrefs.SetInt("score", gameManagerScript.score);
                PlayerPrefs.SetInt("currentStreak", gameManagerScript.streak);
                PlayerPrefs.SetInt("missed", gameManagerScript.missed);
                PlayerPrefs.SetInt("totalHit", gameManagerScript.totalHit);
                noteRenderer.color = Color.green;

                // Speed 0 holds the note in place while it shows its colour, until Destroynote
                // removes the note still held in currentNote.
                currentNote.speed = 0f;
                Invoke("Destroynote", 0.1f);



            }

            else
            {
                noteRenderer.color = Color.red;
                // A press too far from the note costs 100 points and the streak, and counts toward
                // both missed and totalMiss.
                gameManagerScript.score -= 100;
                gameManagerScript.streak = 0;
                gameManagerScript.PenguinAnimator.SetBool("streak", false);
                gameManagerScript.totalMiss++;
                gameManagerScript.missed++;
                PlayerPrefs.SetInt("score", gameManagerScript.score);
                PlayerPrefs.SetInt("currentStreak", gameManagerScript.streak);
                PlayerPrefs.SetInt("missed", gameManagerScript.missed);
                PlayerPrefs.SetInt("totalMiss", gameManagerScript.totalMiss);
                PlayerPrefs.SetInt("totalHit", gameManagerScript.totalHit);

                currentNote.speed = 0f;
                Invoke("Destroynote", 0.1f);
            }
        }
        // Checked every frame, not just on presses, so misses counted by noteDelete also end the
        // run at 20.
        if (gameManagerScript.totalMiss >= 20)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("you LOSE");
        }
    }
    void Destroynote()
    {
        Destroy(currentNote.gameObject);
    }
}
