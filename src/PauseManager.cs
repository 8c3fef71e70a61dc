/*
 * Pressing key shows the pause panel, pauses the music and sets timeScale to 0, which halts
 * deltaTime movement and Invoke timers; key1 reverses all three.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour

{
    public KeyCode key;
    public KeyCode key1;
    public AudioSource aSource;
    public GameObject keyparent;
    public GameObject pause;

    private void Update()
    {
        // key is checked first, so if both keys are pressed in one frame the game pauses.
        if (Input.GetKeyDown(key))
        {
            Pause();
        }
        else if (Input.GetKeyDown(key1))
        {
            Resume();
        }
    }

    void Pause()
    {
        pause.SetActive(true);
        aSource.Pause();
        Time.timeScale = 0f;
        
    }

    void Resume()
    {
        pause.SetActive(false);
        aSource.UnPause();
        Time.timeScale = 1f;
    }
}
