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
    private void Start()
    {
        aSource.volume = PlayerPrefs.GetFloat("MusicVolume");
        aSource.Pause();
        if (playableSong == true)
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
    }

    private void Update()
    {
        aSource.volume = PlayerPrefs.GetFloat("MusicVolume");
        // Checked every frame, so the scene load repeats each frame until it takes effect.
        if(aSource.time >= aSource.clip.length)
        {
            print("done");
            SceneManager.LoadScene(10);
        }
    }
}
