/*
 * Shows and applies settings on the main menu. Each setter moves its slider, rewrites its label
 * and stores the value in the shared SettingAssist; the two volume setters also send the value to
 * an audio mixer parameter. SettingAssist.SetSettings calls all four while the MainMenu scene is
 * active.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


public class SettingsUI : MonoBehaviour
{
    public Text MusicText;
    public Text SoundText;
    public Text SensitivityText;
    public Text FOVText;

    [Space(10)]
    public Slider MusicSlider;
    public Slider SoundSlider;
    public Slider SensitivitySlider;
    public Slider FOVSlider;

    public AudioMixer MusicAudioMixer;
    public AudioMixer SoundAudioMixer;

    public SettingAssist set;

    
    public void SetMusicVolume(float musicVolume)
    {
        MusicAudioMixer.SetFloat("MusicVolume", musicVolume);
        MusicSlider.value = musicVolume;
        // Here -40 reads as 0% and 0 as 100%, so -10 gives a percentage of 25, shown as 75%.
        float percentage = Mathf.Round(musicVolume / -40f * 100);

        MusicText.text = "Music: " + (100 - percentage).ToString() + "%";
        set.settings.music = musicVolume;
    }

    public void SetSoundVolume(float soundVolume)
    {
        SoundAudioMixer.SetFloat("SoundVolume", soundVolume);
        SoundSlider.value = soundVolume;
        float percentage = Mathf.Round(soundVolume / -40f * 100);

        SoundText.text = "Sound: " + (100 - percentage).ToString() + "%";
        set.settings.sound = soundVolume;
    }

    public void SetSensitivity(float sensitivity)
    {
        // Sensitivity and FOV only update the slider, the label and the stored value here; no
        // camera is changed.
        SensitivitySlider.value = sensitivity;

        SensitivityText.text = "Sensitivity: " + (Mathf.Round(sensitivity * 10) / 10).ToString();
        set.settings.sensitivity = sensitivity;
    }

    public void SetFOV(float fov)
    {
        FOVSlider.value = fov;

        FOVText.text = "Field of View: " + (Mathf.Round(fov * 10) / 10).ToString();
        set.settings.fov = fov;
    }

}
