/*
 * Runs the tutorial scene's HUD. Each frame it sets the instruction text for the current Step and
 * scales the health, food and water bars to the player's current-to-maximum ratios. Step 0
 * advances on W, A, S or D, step 1 advances on a Mouse X reading different from the one taken in
 * Awake, and reaching step 2 starts a coroutine that hides the text after three seconds. The
 * volume, sensitivity and FOV setters push values to mixers, camera components and sliders, and
 * copy them into the shared SettingAssist that Awake finds by tag.
 */
using CustomFunctions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    public RectTransform PlayerHealthBar;
    public RectTransform PlayerFoodBar;
    public RectTransform PlayerWaterBar;

    [Space(10)]
    public GameObject PauseMenu;
    public GameObject MainPauseMenu;
    public GameObject SettingsMenu;
    public GameObject QuitMenu;

    [Space(10)]
    public PlayerTutorial player;
    public GameObject PlayerCamera;

    [Space(10)]
    public GameObject healthBar;
    public GameObject healthBarBackground;
    public GameObject foodBar;
    public GameObject foodBarBackground;
    public GameObject waterBar;
    public GameObject waterBarBackground;

    public Text tutorialText;
    public GameObject textBackground;

    [Space(10)]
    public float mouseAxis;

    public int Step = 0;

    public Image Selranex;

    [Space(10)]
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

    public bool isPaused;

    private void Awake()
    {
        // Baseline for step 1: the step advances once the mouse axis reads anything other than
        // this value.
        mouseAxis = Input.GetAxis("Mouse X");

        // Start reads set.settings, so this scene needs the Settings-tagged object from an earlier
        // scene to already exist.
        if (GameObject.FindGameObjectWithTag("Settings"))
        {
            set = GameObject.FindGameObjectWithTag("Settings").GetComponent<SettingAssist>();
        }
        else
        {
            Debug.LogWarning("Settings object does not exist. Please try starting at the main menu.");
        }
    }

    private void Start()
    {
        EnableUi();

        PauseMenu.SetActive(false);
        CustomCursor.SetCursor(false, CursorLockMode.Locked);
        // Unless the active scene is MainMenu or PlayerScene, SetSettings only stores these values
        // and drives no UI.
        set.SetSettings(set.settings.music, set.settings.sound, set.settings.sensitivity, set.settings.fov);
    }

    void Update()
    {
        EnableUi();
        UpdateUI();

        // The else-if lets only one step advance per frame, so the mouse check begins on the frame
        // after a movement key.
        if ((Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D)) && Step == 0)
        {
            Step++;
        }
        else if (Input.GetAxis("Mouse X") != mouseAxis && Step == 1)
        {
            Step++;
            // The coroutine starts only once because Step moves past 1 on the same frame.
            StartCoroutine(endText());
        }

        // Escape while not paused calls Pause, which loads the MainMenu scene. The other branches
        // step back from the settings or quit panel to the main pause panel.
        if (Input.GetKeyDown(KeyCode.Escape) && !isPaused)
        {
            Pause();
        }else if (Input.GetKeyDown(KeyCode.Escape) && isPaused && SettingsMenu.activeInHierarchy)
        {
            SettingsMenu.SetActive(false);
            MainPauseMenu.SetActive(true);
        }else if (Input.GetKeyDown(KeyCode.Escape) && isPaused && QuitMenu.activeInHierarchy)
        {
            MainPauseMenu.SetActive(true);
            QuitMenu.SetActive(false);
        }
    }

    //Scale Bars to be smaller or larger
    private void UpdateUI()
    {
        // The maxima must be nonzero. For example, Health 50 of MaxHealth 100 sets the bar's x
        // scale to 0.5, while y and z keep their current values.
        float healthPercentage = (player.Health / player.MaxHealth);
        float foodPercentage = (player.Food / player.MaxFood);
        float waterPercentage = (player.Water / player.MaxWater);

        Vector3 healthScale = PlayerHealthBar.transform.localScale;
        Vector3 foodScale = PlayerFoodBar.transform.localScale;
        Vector3 waterScale = PlayerWaterBar.transform.localScale;

        PlayerHealthBar.transform.localScale = new Vector3(healthPercentage, healthScale.y, healthScale.z);
        PlayerFoodBar.transform.localScale = new Vector3(foodPercentage, foodScale.y, foodScale.z);
        PlayerWaterBar.transform.localScale = new Vector3(waterPercentage, waterScale.y, waterScale.z);
    }

    public void SetMusicVolume(float musicVolume)
    {
        MusicAudioMixer.SetFloat("MusicVolume", musicVolume);
        MusicSlider.value = musicVolume;
        // The label treats -80 as 0% and 0 as 100%: for example, -20 gives a percentage of 25,
        // shown as 75%.
        float percentage = Mathf.Round(musicVolume / -80f * 100);

        MusicText.text = "Music: " + (100 - percentage).ToString() + "%";

        // Writing into the shared settings keeps SettingAssist's copy current, so a later
        // SaveSettings stores the new value.
        set.settings.music = musicVolume;
    }

    public void SetSoundVolume(float soundVolume)
    {
        SoundAudioMixer.SetFloat("SoundVolume", soundVolume);
        SoundSlider.value = soundVolume;
        float percentage = Mathf.Round(soundVolume / -80f * 100);

        SoundText.text = "Sound: " + (100 - percentage).ToString() + "%";

        set.settings.sound = soundVolume;
    }

    public void SetSensitivity(float sensitivity)
    {
        // The same value goes to both axes of CameraMove, on the player and on the camera object
        // alike.
        player.GetComponent<CameraMove>().sensitivityX = sensitivity;
        player.GetComponent<CameraMove>().sensitivityY = sensitivity;

        PlayerCamera.GetComponent<CameraMove>().sensitivityX = sensitivity;
        PlayerCamera.GetComponent<CameraMove>().sensitivityY = sensitivity;


        // The label shows one decimal place: 3.14 is shown as 3.1.
        SensitivityText.text = "Sensitivity: " + (Mathf.Round(sensitivity * 10) / 10).ToString();
        SensitivitySlider.value = sensitivity;

        set.settings.sensitivity = sensitivity;
    }

    public void SetFOV(float fov)
    {
        PlayerCamera.GetComponent<Camera>().fieldOfView = fov;

        FOVText.text = "Field of View: " + (Mathf.Round(fov * 10) / 10).ToString();
        FOVSlider.value = fov;

        set.settings.fov = fov;
    }

    //Pause buttons
    public void Pause()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void Settings()
    {
        SettingsMenu.SetActive(true);
        MainPauseMenu.SetActive(false);
    }

    public void Quit()
    {
        MainPauseMenu.SetActive(false);
        QuitMenu.SetActive(true);
    }

    /// <summary>
    /// Resets the time scale to 1 and calls Save on the player's Player component before MainMenu
    /// loads.
    /// </summary>
    public void QuitYes()
    {
        Time.timeScale = 1;
        player.GetComponent<Player>().Save();
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitNo()
    {
        MainPauseMenu.SetActive(true);
        QuitMenu.SetActive(false);
    }

    /// <summary>
    /// The text is rewritten every frame from Step; any step above 2 leaves the last text in place.
    /// </summary>
    public void EnableUi()
    {
        if (Step == 0)
        {
            tutorialText.text = "Welcome to the tutorial. To begin try moving around using the w, a, s, and d keys";
        } 

        if (Step == 1)
        {
            tutorialText.text = "Try moving the camera! (Move the mouse to look around)";
        }

        if (Step == 2)
        {
            tutorialText.text = "Well done! thats it for the tutorial. Any questions? Contact Selranex (AKA me).";
        }
    }

    /// <summary>
    /// Three seconds after step 2 is reached, hides the text background, the text and the Selranex
    /// image.
    /// </summary>
    public IEnumerator endText()
    {
        yield return new WaitForSeconds(3);
        textBackground.SetActive(false);
        tutorialText.enabled = false;
        Selranex.enabled = false;
    }
}
