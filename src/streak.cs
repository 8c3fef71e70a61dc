/*
 * Shows the best streak of the last run, saved under "streak" by NoteReader.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;


public class streak : MonoBehaviour
{
    private int m_Streak;
    public TextMeshProUGUI streakText;

    void Start()
    {
        m_Streak = PlayerPrefs.GetInt("streak", 0);
        streakText.text = m_Streak.ToString();
    }
}
