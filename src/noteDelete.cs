using UnityEngine;
using TMPro;

/// <summary>
/// Checkpoint below the hit line that counts a note reaching it as a miss.
/// </summary>
public class noteDelete : MonoBehaviour
{
    private GameManager gameManagerScript;
    public int streak;
    public TextMeshProUGUI streakText;
    public TextMeshProUGUI totalMissText;
    public TextMeshProUGUI totalHitText;


    void Start()
    {
        gameManagerScript = FindObjectOfType<GameManager>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        //if the Checkpoint has collided with any object tagged key it will destroy that object and take away points for missing that note
        if (collision.gameObject.CompareTag("Key"))
        {
            Destroy(collision.gameObject);
            gameManagerScript.streak = 0;
            // Score can go negative; every miss costs 100 points.
            gameManagerScript.score -= 100;
            gameManagerScript.missed++;
            gameManagerScript.totalMiss++;
            // Stored right away so the results screen reads the latest score and misses even if
            // the scene changes next frame.
            PlayerPrefs.SetInt("score", gameManagerScript.score);
            PlayerPrefs.SetInt("missed", gameManagerScript.missed);
            PlayerPrefs.SetInt("totalMiss", gameManagerScript.totalMiss);
            streakText.text = gameManagerScript.streak.ToString();
        }

    }
}
