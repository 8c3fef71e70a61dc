/*
 * Counts totalTime down to zero each frame and shows it as a whole number, then removes its own
 * object after delayTime seconds of scaled time.
 */
using UnityEngine;
using TMPro;

public class CountDownTimer : MonoBehaviour
{
    public TextMeshProUGUI CountdownTimer;
    public float totalTime = 3f;
    public float delayTime = 3f;

    private void Start()
    {
        
        Invoke("DestroyCountdown", delayTime);
    }

    private void DestroyCountdown()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if (totalTime > 0)
        {
            totalTime -= Time.deltaTime;
        }
        CountdownTimer.text = totalTime.ToString("N0");
        
    }
}
