/*
 * Holds the credits still for scrollDelay seconds, then moves them up by scrollSpeed units per
 * second, and loads sceneName after 9 s however far they have moved.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class CreditsScroll : MonoBehaviour
{
    [SerializeField] private float scrollSpeed;
    [SerializeField] private float scrollDelay;

    private float currentTime;
    private RectTransform rectTransform;


    public string sceneName;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        currentTime = 0;
        // Invoke uses scaled time, so a timeScale of 0 would hold back the scene change.
        Invoke("stopScrolling", 9f);
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        if(currentTime < scrollDelay)
        {
            return;
        }
        rectTransform.localPosition += Vector3.up * scrollSpeed * Time.deltaTime;
    }

    public void stopScrolling()
    {
        SceneManager.LoadScene(sceneName);
    }
}
