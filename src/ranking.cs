/*
 * Grades the last run from saved hits and misses, as accuracy equal to hits over hits plus misses.
 */
using UnityEngine;
using TMPro;

public class ranking : MonoBehaviour
{
    private float accuracy;
    public TextMeshProUGUI rankText;
    public string totalHit;
    public string totalMiss;


    void Start()
    {
        // With no hits and no misses the divisor is 1, so the accuracy is 0 and the rank F.
        accuracy = PlayerPrefs.GetInt("totalHit", 0) / Mathf.Max(1f, PlayerPrefs.GetInt("totalHit", 0) + PlayerPrefs.GetInt("totalMiss", 0));
        rankText.text = accuracy.ToString();
        // The bands meet at their edges and later checks overwrite earlier ones: 0.55 sets D then
        // C, and 0.78 sets B then A; 7 hits and 3 misses give 0.7, so B.
        if (accuracy >= 0 && accuracy < 0.4)
        {
            rankText.text = "F";
        }
        if (accuracy >= 0.4 && accuracy <= 0.55)
        {
            rankText.text = "D";
        }
        if (accuracy >= 0.55 && accuracy <= 0.65)
        {
            rankText.text = "C";

        }
        else if (accuracy >= 0.65 && accuracy <= 0.78)
        {
            rankText.text = "B";

        }
        if (accuracy >= 0.78 && accuracy <= 0.85)
        {
            rankText.text = "A";
        }
        else if (accuracy >= 0.85 && accuracy <= 1)
        {
            rankText.text = "S";
        }


    }
}
