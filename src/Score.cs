using UnityEngine;
using TMPro;

/// <summary>
/// Shows the last stored score on the results screen.
/// </summary>
public class Score : MonoBehaviour
{
    private int m_Score;
    public TextMeshProUGUI scoreText;


    // Start is called before the first frame update
    void Start()
    {
        m_Score = PlayerPrefs.GetInt("score", 0);
        scoreText.text = m_Score.ToString();
    }
}
