/*
 * Keeps one music object alive across scene loads until a scene named GameScene1 to GameScene8
 * loads, then removes it. Awake keeps the first instance and destroys later copies before they
 * subscribe to sceneLoaded. Start applies saved mixer levels, and Update keeps the source volume
 * in step with MusicVolume. PlayMusic and StopMusic act on the kept instance.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using TMPro;

public class MusicPlayer : MonoBehaviour
{
    private static MusicPlayer instance;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioMixer audioMixer;

    private void Awake()
    {
        // A destroyed instance compares equal to null under Unity's object equality, so after a
        // game scene removes it, the next MusicPlayer to wake takes over.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            instance.audioSource = GetComponent<AudioSource>();
        }
        else if(instance != this)
        {
            Destroy(gameObject);
            return;
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // i runs from 1 to 8, matching GameScene1 to GameScene8.
        for(int i=1; i<9; i++)
        {
            if (SceneManager.GetActiveScene().name == "GameScene" + i)
            {
                // Unsubscribes first, so later loads don't call it on the destroyed object.
                SceneManager.sceneLoaded -= OnSceneLoaded;
                Destroy(gameObject);
            }
        }
    }

    void Start()
    {
        if(PlayerPrefs.HasKey("MasterVolume")){
            audioMixer.SetFloat("MasterVolume", PlayerPrefs.GetFloat("MasterVolume"));
        }
        if (PlayerPrefs.HasKey("EffectsVolume")){
            audioMixer.SetFloat("EffectsVolume", PlayerPrefs.GetFloat("EffectsVolume"));
        }
        if (PlayerPrefs.HasKey("MusicVolume")){
            audioMixer.SetFloat("MusicVolume", PlayerPrefs.GetFloat("MusicVolume"));
        }
    }

    private void Update()
    {
        // MusicVolume is the mixer's decibels, written to the mixer in Start too; 0 dB, also when
        // nothing is saved, is the source's full volume.
        instance.audioSource.volume = Mathf.Pow(10f, PlayerPrefs.GetFloat("MusicVolume",0f) / 20f);
    }

    public static void PlayMusic()
    {
        // Returning while already playing keeps a repeated call from restarting the track.
        if (instance.audioSource.isPlaying) return;
        instance.audioSource.Play();
    }
    public static void StopMusic() 
    {
        instance.audioSource.Stop();
    }

}
