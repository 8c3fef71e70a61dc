using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Ties a slider to one AudioMixer parameter, saving each change in PlayerPrefs under the
/// parameter's name.
/// </summary>
public class VolumeSlider : MonoBehaviour
{
    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private string mixerParameter;

    void Start()
    {
        if(PlayerPrefs.HasKey(mixerParameter))
        {
            audioMixer.SetFloat(mixerParameter, PlayerPrefs.GetFloat(mixerParameter));
        }
        // The slider is filled from the mixer before the listener is added, so this first value
        // isn't saved back.
        audioMixer.GetFloat(mixerParameter, out float value);
        GetComponent<UnityEngine.UI.Slider>().value = value;

        GetComponent<UnityEngine.UI.Slider>().onValueChanged.AddListener(UpdateVolume);
    }

    private void UpdateVolume(float volume)
    {
        audioMixer.SetFloat(mixerParameter, volume);
        PlayerPrefs.SetFloat(mixerParameter, volume);
    }
}
