/*
 * Keeps one persistent settings holder across scenes. Awake keeps the first instance and destroys
 * later copies. Settings are stored as JSON in a file under the persistent data path, and
 * SetSettings copies values into the Settings object and then pushes them to whichever UI
 * component the active scene provides. While PlayerScene is active, it also copies the difficulty
 * multiplier onto the Player-tagged object every frame.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class SettingAssist : MonoBehaviour
{
    public Settings settings;

    /// <summary>
    /// Holds the first instance to wake; being static, it lets later copies detect it and destroy
    /// themselves.
    /// </summary>
    private static SettingAssist settingInstance;

    public float multiplier;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (settingInstance == null)
        {
            settingInstance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        
    }

    private void Update()
    {
        
        if (SceneManager.GetActiveScene().name == "PlayerScene")
        {
            // Looked up by tag every frame, so PlayerScene must contain a Player-tagged object
            // that has a Player component.
            Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            player.multiplier = multiplier;
        }
        
    }

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "PlayerScene")
        {
            // In PlayerScene, the current values are pushed to the UI before LoadSettings replaces
            // them with the stored or default values.
            SceneUpdate();
        }

        LoadSettings();   
    }

    private void SceneUpdate()
    {
        // UI is fetched from this same GameObject here, whereas SetSettings finds it through the
        // UI tag.
        GetComponent<UI>().SetMusicVolume(settings.music);
        GetComponent<UI>().SetSoundVolume(settings.sound);
        GetComponent<UI>().SetSensitivity(settings.sensitivity);
        GetComponent<UI>().SetFOV(settings.fov);
    }

    public void SaveSettings()
    {
        // Only the four Settings fields go into the file; the difficulty multiplier lives on
        // SettingAssist and is not saved.
        Settings newSettings = new Settings();

        newSettings.music = settings.music;
        newSettings.sound = settings.sound;
        newSettings.sensitivity = settings.sensitivity;
        newSettings.fov = settings.fov;

        File.WriteAllText(Application.persistentDataPath + "/settings.secret", JsonUtility.ToJson(newSettings));
    }

    public void LoadSettings()
    {
        if (File.Exists(Application.persistentDataPath + "/settings.secret"))
        {
            Settings newSettings = null;

            try
            {
                // Text that is not valid JSON makes FromJson throw ArgumentException, which falls
                // back to the defaults just like a missing file.
                newSettings = JsonUtility.FromJson<Settings>(File.ReadAllText(Application.persistentDataPath + "/settings.secret"));
            }
            catch (System.ArgumentException)
            {
                newSettings = null;
            }

            if (newSettings != null)
            {
                SetSettings(newSettings.music, newSettings.sound, newSettings.sensitivity, newSettings.fov);
            }
            else
            {
                // Defaults: music and sound -10, sensitivity 3, FOV 60.
                SetSettings(-10, -10, 3, 60);
            }
        }
        else
        {
            SetSettings(-10, -10, 3, 60);
        }
    }

    public void SetSettings(float inputMusic, float inputSound, float inputSensitivity, float inputFOV)
    {
        settings.music = inputMusic;
        settings.sound = inputSound;
        settings.sensitivity = inputSensitivity;
        settings.fov = inputFOV;

        // The scene name picks the UI type: SettingsUI in MainMenu, UI in PlayerScene. Each needs
        // an object tagged UI that carries that component.
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            SettingsUI ui = GameObject.FindGameObjectWithTag("UI").GetComponent<SettingsUI>();
            ui.SetMusicVolume(inputMusic);
            ui.SetSoundVolume(inputSound);
            ui.SetSensitivity(inputSensitivity);
            ui.SetFOV(inputFOV);
        }
        else if (SceneManager.GetActiveScene().name == "PlayerScene")
        {
            UI ui = GameObject.FindGameObjectWithTag("UI").GetComponent<UI>();
            ui.SetMusicVolume(inputMusic);
            ui.SetSoundVolume(inputSound);
            ui.SetSensitivity(inputSensitivity);
            ui.SetFOV(inputFOV);
        }
        
        
    }



}


/// <summary>
/// Plain data read and written by JsonUtility. The field names are the JSON keys, so renaming a
/// field makes existing files load that value as 0.
/// </summary>
[System.Serializable]
public class Settings
{
    public float music;
    public float sound;
    public float sensitivity;
    public float fov;
}
