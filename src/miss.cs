/*
 * Shows the saved missed count, misses since the last hit, and in the scene named "ending scene"
 * resets difficulty to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class miss : MonoBehaviour
{
    private int m_Missed;
    public TextMeshProUGUI missedText;


    void Start()
    {
        m_Missed = PlayerPrefs.GetInt("missed", 0);
        missedText.text = m_Missed.ToString();

        if(SceneManager.GetActiveScene().name == "ending scene")
        {
            PlayerPrefs.SetInt("difficulty", 0);
        }
    }
}
