using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the level song and leaves for scene index 10 once the clip has played to its end.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource aSource;
    private string sceneName;
    public bool playableSong;
    private bool started;
    private void Start()
    {
        aSource.volume = Mathf.Pow(10f, PlayerPrefs.GetFloat("MusicVolume") / 20f);
        aSource.Pause();
        if (playableSong)
        {
            // On playable songs the music waits 3 seconds, matching the 3-second countdown and the
            // GameManager start delay.
            Invoke("StartMusic", 3f);
        }
        else
        {
            StartMusic();
        }
    }

    void StartMusic()
    {
        aSource.Play();
        started = true;
    }

    private void Update()
    {
        aSource.volume = Mathf.Pow(10f, PlayerPrefs.GetFloat("MusicVolume") / 20f);
        // Checked every frame, so the scene load repeats each frame until it takes effect. A clip
        // that ends goes back to time 0, so a started song that stops while not paused has ended.
        if(aSource.time >= aSource.clip.length || started && !aSource.isPlaying && Time.timeScale > 0f)
        {
            print("done");
            SceneManager.LoadScene(10);
        }
    }
}
