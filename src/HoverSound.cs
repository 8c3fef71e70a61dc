/*
 * Takes any AudioSource found in the scene, pauses it and sets its volume from the saved
 * MusicVolume decibels; clicking the button plays this object's clip on that source.
 */
using UnityEngine;

public class HoverSound : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip clip;

    private void Start()
    {
        audioSource = GameObject.FindAnyObjectByType<AudioSource>();
        audioSource.Pause();
        audioSource.volume = Mathf.Pow(10f, PlayerPrefs.GetFloat("MusicVolume") / 20f);
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(PreviewSong);
    }

    public void PreviewSong()
    {
        audioSource.clip = clip;
        audioSource.Play();
    }
}
